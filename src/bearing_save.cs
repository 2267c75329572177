using UnityEngine;

/// <summary>
/// Serializable snapshot of one bearing: its grid point and pose, its multiplier and index, its
/// side, its neutral and control flags, its connection record, and the GUID strings of six
/// directional joints.
/// </summary>
[System.Serializable]
public class BearingSave
{
    public Point BlockPoint;
    public Vector3 Position;
    public Quaternion Rotation;
    public int Multiplier;
    public int Index;
    public BearingSide Side;
    public bool IsNeutral;
    public bool IsControlledBySeat;
    public bool IsControlledByEngine;
    public ConnectionSave Connection;
    public string BackJointGUID;
    public string ForwardJointGUID;
    public string UpJointGUID;
    public string DownJointGUID;
    public string LeftJointGUID;
    public string RightJointGUID;
}
