/*
 * Pose payload whose fields are unset by default. An unset Rotation is the all-zero quaternion,
 * not identity.
 */
using UnityEngine;


public class TransformPoseArgs : System.EventArgs
{
    public Transform Target;
    public BlockType AttachPoint;
    public Vector3 Position;
    public Quaternion Rotation;
    public bool IsLocked;
    public bool IsVisible;
    public bool IsActive;
}
