using System.Collections.Generic;

/// <summary>
/// Serializable timer state: an on/off flag, a list of booleans as a buffer, and a separate integer
/// buffer size.
/// </summary>
[System.Serializable]
public class TimerSave
{
    public bool IsOn;
    public List<bool> Buffer;
    /// <summary>
    /// Stored separately from Buffer, and nothing in this class keeps it equal to Buffer's count.
    /// </summary>
    public int BufferSize;
}
