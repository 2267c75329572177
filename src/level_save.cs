using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable top-level save: a version number, the map name, the player's pose, driver-seat
/// state with its camera mode, quick-access integers, a list of dynamic roots and one ground root.
/// </summary>
[System.Serializable]
public class LevelSave
{
    public int Version;
    public string MapName;
    public Vector3 PlayerPosition;
    public Quaternion PlayerRotation;
    public bool InDriverSeat;
    public string DriverSeatGUID;
    public CarUI.CameraMode DriverSeatCameraMode;
    public List<RootSave> DynamicRoots = new List<RootSave>();
    public List<int> QuickAccess;
    public RootSave GroundRoot;
}
