using System.Collections.Generic;

/// <summary>
/// Serializable controller state: speed, loop, input and on flags, current position, and a list of
/// per-bearing entries.
/// </summary>
[System.Serializable]
public class ControllerSave
{
    public float Speed;
    public bool IsLooped;
    public bool IsInputConnected;
    public bool IsOn;
    public List<BearingInfoSave> Bearings;
    public float CurrentPosition;
}
