/// <summary>
/// Serializable switch state: an on/off flag and an integer index.
/// </summary>
[System.Serializable]
public class SwitchSave
{
    public bool IsOn;
    public int Index;
}
