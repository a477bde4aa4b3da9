/*
 * Reloads the currently loaded scene when this object is clicked.
 */
using UnityEngine;

public class RestartLevelButton : MonoBehaviour
{
    void OnClick()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
