/// <summary>
/// Serializable record that pairs a connection GUID string with an integer array of tasks.
/// </summary>
[System.Serializable]
public class BearingInfoSave
{
    public string connectionGUID;
    public int[] Tasks;
}
