using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable record for one multiblock: its GUID and pose, its connections and colors, its block
/// type and grounded flag, and one sub-record field for each kind of block, such as button, sensor,
/// engine or timer.
/// </summary>
[System.Serializable]
public class MultiblockSave
{
    public string GUID;
    public Vector3 Position;
    public Quaternion Rotation;
    /// <summary>
    /// Both lists are created empty when the object is constructed, so neither starts as null.
    /// </summary>
    public List<ConnectionSave> Connections = new List<ConnectionSave>();
    public List<Color> Colors = new List<Color>();
    public BlockType ItemType;
    public bool IsGrounded;
    public PushButtonSave PushButton;
    public SwitchSave Switch;
    public SensorSave Sensor;
    public ThrusterSave Thruster;
    public DriverSeatSave DriverSeat;
    public ConnectionSave Connection;
    public EngineSave Engine;
    public ControllerSave Controller;
    public FlashLightsSave FlashLights;
    public LogicSave Logic;
    public TimerSave Timer;
    public SignSave Sign;
    public SpeechBlockSave SpeechBlock;
    public HoverEngineSave HoverEngine;
    public SimpleModBlockSave SimpleModBlock;
}
