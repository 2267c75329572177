/// <summary>
/// Serializable record that holds a driver seat's wheel rotation as a float.
/// </summary>
[System.Serializable]
public class DriverSeatSave
{
    public float WheelRotation;
}
