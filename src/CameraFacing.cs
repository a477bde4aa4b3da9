/*
 * Billboard that turns the object to face the camera each frame, taking its up direction from a
 * chosen camera axis.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
{
	public bool reverseFace = false;
	public enum Axis { up, down, left, right, forward, back }
	public Axis axis = Axis.up;
	private Camera referenceCamera;

	public Vector3 GetAxis (Axis refAxis)
	{
		switch (refAxis)
		{
		case Axis.down:
			return Vector3.down;
		case Axis.forward:
			return Vector3.forward;
		case Axis.back:
			return Vector3.back;
		case Axis.left:
			return Vector3.left;
		case Axis.right:
			return Vector3.right;
		}

		// default is Vector3.up
		return Vector3.up;
	}

	void Awake ()
	{
		if (!referenceCamera)
		{
			referenceCamera = Camera.main;
		}
	}

	void Update ()
	{
		// A point one unit behind the object along the camera's view makes LookAt face the camera;
		// reverseFace turns it away.
		Vector3 targetPos = transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
		Vector3 targetOrientation = referenceCamera.transform.rotation * GetAxis (axis);
		transform.LookAt (targetPos, targetOrientation);
	}
}
