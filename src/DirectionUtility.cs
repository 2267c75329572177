/*
 * Treats two vectors as the same direction when the dot product of their normalized forms exceeds
 * 0.999, which is within about 2.6 degrees.
 */
using UnityEngine;

public static class DirectionUtility
{
	public static bool IsSameDirection(Vector3 a, Vector3 b)
	{
		return Vector3.Dot(a.normalized, b.normalized) > 0.999f;
	}
}
