/*
 * Looks up the AI component on this object at start.
 */
using UnityEngine;

public class DisableAI : MonoBehaviour
{
    private AI ai;

    void Start()
    {
        ai = GetComponent<AI>();
    }

    void Update()
    {

    }
}
