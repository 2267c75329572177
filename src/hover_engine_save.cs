/// <summary>
/// Serializable hover engine state: a float height and an on/off flag.
/// </summary>
[System.Serializable]
public class HoverEngineSave
{
    public float Height;
    public bool IsOn;
}
