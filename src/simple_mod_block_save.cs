/// <summary>
/// Serializable record that stores a uuid string and a modname string for a block.
/// </summary>
[System.Serializable]
public class SimpleModBlockSave
{
    public string uuid;
    public string modname;
}
