using UnityEngine;

public static class MathTools
{
	/// <summary>
	/// Length of the arc between two directions from a sphere's centre, on a sphere of the given
	/// radius. For example, directions 90 degrees apart on radius 10 give about 15.7.
	/// </summary>
	public static float DistanceOnSphere(Vector3 dirA, Vector3 dirB, float radius)
	{
		return Vector3.Angle(dirA, dirB) * Mathf.Deg2Rad * radius;
	}
}
