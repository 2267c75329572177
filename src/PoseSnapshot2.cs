/*
 * Stores one timestamped position and rotation; as a struct, assignment copies it.
 */
using UnityEngine;

public struct PoseSnapshot2
{
	public float Time;
	
	public Vector3 Position;
	
	public Quaternion Rotation;

	public PoseSnapshot2(float time, Vector3 position, Quaternion rotation)
	{
		Time = time;
		Position = position;
		Rotation = rotation;
	}
}
