/*
 * Base for UI windows. It caches every UIBehaviour beneath the window, shows or hides the window
 * through NGUITools, and registers with the NGUIManager active pool while enabled. Subclasses
 * override OnShow and OnHide, which run after registration and removal.
 */
using UnityEngine;
using System;

public class WindowBehaviour : MonoBehaviour
{
    private UIBehaviour[] elements;
    protected virtual void OnStart()
    {
    }

    void Awake()
    {
        // Passing true includes children that are inactive at Awake.
        elements = GetComponentsInChildren<UIBehaviour>(true);
    }

    public void Show(bool show)
    {
        // Returns early when the window is already in the requested state, so nothing changes and
        // no activation calls are made.
        if (gameObject.activeSelf == show)
            return;

        NGUITools.SetActive(gameObject, show);

    }
    
    /// <summary>
    /// Returns the first cached element whose name compares equal, or null if none does.
    /// </summary>
    protected UIBehaviour FindElement(string name)
    {

        if (elements != null)
        {
            foreach (UIBehaviour element in elements)
            {
                if (element.name.CompareTo(name) == 0)
                {
                    return element;
                }

            }
        }

        return null;
    }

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
