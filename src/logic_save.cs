/// <summary>
/// Serializable record that holds one on/off flag for a logic block.
/// </summary>
[System.Serializable]
public class LogicSave
{
    public bool IsOn;
}
