/// <summary>
/// Serializable push button state: an on/off flag and an integer index.
/// </summary>
[System.Serializable]
public class PushButtonSave
{
    public bool IsOn;
    public int Index;
}
