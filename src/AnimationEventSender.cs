/*
 * Forwards a named message to the target object, doing nothing when none is set.
 */
using UnityEngine;

public class AnimationEventSender : MonoBehaviour 
{
	public GameObject targetObject;

	public void DoFuction(string message)
	{
		if(targetObject != null)
		{
			targetObject.SendMessage(message);
		}
	}

}
