using UnityEngine;

/// <summary>
/// Destroys its object timeToRemove seconds after it starts.
/// </summary>
public class TimedObjectRemover : MonoBehaviour
{
	public float timeToRemove = 5.0f;

	void Start()
	{
		Destroy(gameObject, timeToRemove);
	}
}
