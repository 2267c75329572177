/*
 * Component that only stores a rotation and a position as public data.
 */
using UnityEngine;

public class InitialRotation : MonoBehaviour
{
	public Quaternion Rotation;

	public Vector3 Position;
}
