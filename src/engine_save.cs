/// <summary>
/// Serializable engine state: maximum speed, current speed, and whether input is connected.
/// </summary>
[System.Serializable]
public class EngineSave
{
    public float MaxSpeed;
    public float CurrentSpeed;
    public bool IsInputConnected;
}
