/*
 * Declares a component with no members or Unity messages of its own.
 */
using UnityEngine;

public class TimedObjectRemover : MonoBehaviour
{
}
