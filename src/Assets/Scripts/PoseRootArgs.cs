/*
 * Event arguments that carry a Root with its attach point, position and rotation.
 */
using UnityEngine;

public class PoseRootArgs : System.EventArgs
{
    public BlockType AttachPoint;
    public Quaternion Rotation;
    public Vector3 Position;
    public Root Root;
}
