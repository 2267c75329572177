/// <summary>
/// Serializable sensor state: a switch-mode flag, an integer ray length, and an on/off flag.
/// </summary>
[System.Serializable]
public class SensorSave
{
    public bool SwitchMode;
    public int RayLength;
    public bool IsOn;
}
