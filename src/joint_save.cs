using UnityEngine;

/// <summary>
/// Serializable snapshot of joint settings built from Unity's ConfigurableJointMotion and
/// JointDrive types: the connected body's GUID, anchors and axes, target rotation, the angular
/// motion and drive of each axis, and the initial pose.
/// </summary>
[System.Serializable]
public class JointSave
{
    public string ConnectedBodyGUID;

    public Vector3 Anchor;
    public Vector3 Axis;
    public Vector3 ConnectedAnchor;
    public Vector3 SecondaryAxis;

    public Quaternion TargetRotation;
    public ConfigurableJointMotion AngularXMotion;
    public ConfigurableJointMotion AngularYMotion;
    public ConfigurableJointMotion AngularZMotion;
    public JointDrive AngularXDrive;
    public JointDrive AngularYZDrive;
    public Quaternion InitialRotation;
    public Vector3 InitialPosition;
}
