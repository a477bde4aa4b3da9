using UnityEngine;
using System;

public class WindowBehaviour : MonoBehaviour
{
    private UIBehaviour[] elements;
    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// Includes inactive children so elements inside hidden sub-objects can still be found.
    /// </summary>
    void Awake()
    {
        elements = GetComponentsInChildren<UIBehaviour>(true);
    }

    public void Show(bool b)
    {
        // Skips redundant toggles so the pool updates and OnShow/OnHide do not run twice.
        if (gameObject.activeSelf == b)
            return;

        NGUITools.SetActive(gameObject, b);

    }
    
    /// <summary>
    /// Uses an exact name match. The first match wins, and null is returned when nothing matches.
    /// </summary>
    protected UIBehaviour FindElement(string name)
    {

        if (elements != null)
        {
            foreach (UIBehaviour o in elements)
            {
                if (o.name.CompareTo(name) == 0)
                {
                    return o;
                }

            }
        }

        return null;
    }

    /// <summary>
    /// Registers with the active pool before the subclass OnShow runs.
    /// </summary>
    void OnEnable()
    {
        NGUIManager.singleton.AddToActivePool(this);
        OnShow();
    }

    void OnDisable()
    {
        NGUIManager.singleton.RemoveFromActivePool(this);
        OnHide();
    }

    public virtual void OnHide()
    {
    }

    public virtual void OnShow()
    {
    }

}
