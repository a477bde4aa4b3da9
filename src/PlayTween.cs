/*
 * Plays a TweenPosition forward or backward when this object is clicked. It can switch the tween's
 * object on first and switch it off again once the tween finishes. Awake builds the finish
 * callback and Start subscribes the click handler. ActivateOnClick can drop clicks while the tween
 * component is still enabled. StartTween enables and plays the tween and attaches
 * DisableAfterPlay, which deactivates the object and detaches itself.
 */
using UnityEngine;

public class PlayTween : MonoBehaviour
{
    /// <summary>
    /// Defaults to true and is hidden from the inspector, so both directions reactivate an inactive
    /// tween object unless code changes it.
    /// </summary>
    [HideInInspector] public bool activateObjectIfDisabled = true;

    public enum DIRECTION
    {
        FORWARD,
        BACKWARD,
    }

    public enum EVENT
    {
        ONCLICK,
    }

    public DIRECTION tweenDirection;
    public EVENT onUIEvent;

    public TweenPosition targetTween;
    public bool disableAfterPlay;
    public bool disableIfTweenIsPlaying;

    private GameObject cachedGameObject;
    private EventDelegate tweenDelegate;

    private void Awake()
    {
        cachedGameObject = gameObject;
        // NGUI's EventDelegate finds the method by name, so this string must match
        // DisableAfterPlay exactly.
        tweenDelegate = new EventDelegate(this, "DisableAfterPlay");
    }

    private void Start()
    {
        switch (onUIEvent)
        {
            case EVENT.ONCLICK:
                UIEventListener.Get(gameObject).onClick += ActivateOnClick;
                break;
        }
    }

    private void ActivateOnClick(GameObject go)
    {
        // The tween component's enabled flag serves as the "still playing" signal for this check.
        if (targetTween.enabled && disableIfTweenIsPlaying )
            return;
        StartTween(tweenDirection);
    }

    void StartTween(DIRECTION dir)
    {
        switch (dir)
        {
            case DIRECTION.FORWARD:
                if (targetTween)
                {
                    if (targetTween.gameObject.activeSelf == false && activateObjectIfDisabled )
                        targetTween.gameObject.SetActive(true);

                    targetTween.enabled = true;
                    targetTween.Play(true);

                    if (disableAfterPlay)
                        targetTween.AddOnFinished(tweenDelegate);
                }
                break;

            case DIRECTION.BACKWARD:
                if (targetTween)
                {
                    if (targetTween.gameObject.activeSelf == false && activateObjectIfDisabled )
                        targetTween.gameObject.SetActive(true);

                    targetTween.enabled = true;
                    targetTween.Play(false);

                    // Unlike the forward branch, the finish callback is attached only when the
                    // tween's object ended up active.
                    if (disableAfterPlay && targetTween.gameObject.activeSelf)
                        targetTween.AddOnFinished(tweenDelegate);
                }
                break;
        }
    }

    public void DisableAfterPlay()
    {
        targetTween.gameObject.SetActive(false);
        // The delegate is removed here so a later play does not turn the object off unless
        // StartTween adds it again.
        targetTween.RemoveOnFinished(tweenDelegate);
    }
}
