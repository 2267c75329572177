using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable root body: its multiblocks and bearings, pose, mass, GUID, a joint record, and the
/// GUID string of a multiblock attached to a bearing.
/// </summary>
[System.Serializable]
public class RootSave
{
    public List<MultiblockSave> Multiblocks;
    public List<BearingSave> Bearings = new List<BearingSave>();
    public Vector3 Position;
    public Quaternion Rotation;
    public float Mass;
    public string GUID;
    public JointSave Joint;
    public string MultiblockAttachedToBearingGUID;
}
