/*
 * Receives click messages, but its handler performs no action.
 */
using UnityEngine;

public class ShowEveryplay : MonoBehaviour
{
    void OnClick()
    {
    }
}
