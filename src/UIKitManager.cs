/*
 * Keeps one UIKitManager alive across scene loads, destroying later copies, and logs the alert
 * button name its callback receives.
 */
using UnityEngine;

public class UIKitManager : MonoBehaviour
{
    public static UIKitManager instance;

    void Awake()
    {
        if (instance) 
        {
            // A later copy is destroyed at once, so instance keeps the first object.
            DestroyImmediate(gameObject);
        } else 
        {
            gameObject.name = GetType().ToString();
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    private void CallbackAlertButtonPressed(string button)
    {
        Debug.Log("Button pressed was: " + button);
    }
}
