using System.Collections.Generic;

/// <summary>
/// Serializable connection record for a block: its type, its GUID, a count, and a list of outgoing
/// connections as strings.
/// </summary>
[System.Serializable]
public class ConnectionSave
{
    public BlockType ItemType;
    public string GUID;
    public int ConnectionsCount;
    /// <summary>
    /// Initialized to an empty list when the object is constructed, so it is not null.
    /// </summary>
    public List<string> OutgoingConnections = new List<string>();
}
