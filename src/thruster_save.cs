/// <summary>
/// Serializable thruster state: maximum force, an input-connected flag, and an on/off flag.
/// </summary>
[System.Serializable]
public class ThrusterSave
{
    public float MaxForce;
    public bool IsInputConnected;
    public bool IsOn;
}
