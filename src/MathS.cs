using UnityEngine;

/// <summary>
/// Interpolation helpers. t is clamped to 0..1, so a step that runs past 1 lands exactly on b.
/// </summary>
public static class MathS
{
	public static float Lerp(float a, float b, float t)
	{
		return Mathf.Lerp(a, b, t);
	}

	/// <summary>
	/// Eases in and out: slow near a and near b.
	/// </summary>
	public static float SmoothStep(float a, float b, float t)
	{
		return Mathf.SmoothStep(a, b, t);
	}

	public static Vector3 Vector3Lerp(Vector3 a, Vector3 b, float t)
	{
		return Vector3.Lerp(a, b, t);
	}

	public static Color ColorLerp(Color a, Color b, float t)
	{
		return Color.Lerp(a, b, t);
	}
}
