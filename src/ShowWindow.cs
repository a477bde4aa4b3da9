/*
 * On click, changes elementToShow through the first one it has of a TweenActivator, a
 * WindowBehaviour, or plain activation to the show value. The components are looked up once in
 * Start.
 */
using UnityEngine;

public class ShowWindow : MonoBehaviour
{
    public GameObject elementToShow;
    public bool show;
    WindowBehaviour windowBehaviour;
    TweenActivator tweenActivator;

    void Start()
    {
        if (elementToShow)
        {
            windowBehaviour = elementToShow.GetComponent<WindowBehaviour>();
            tweenActivator = elementToShow.GetComponent<TweenActivator>();
        }
    }

    public void OnClick()
    {
        if (enabled == false)
            return;

        if (tweenActivator)
        {
            // The tween path passes this object and false and ignores the show setting.
            tweenActivator.StartTween(gameObject, false);
        }
        else if (windowBehaviour)
        {
            windowBehaviour.Show(show);
        }
        else if (elementToShow && elementToShow .activeSelf != show)
        {
            // Activation is changed only when it differs from show.
            NGUITools .SetActive (elementToShow, show);
        }
    }
}
