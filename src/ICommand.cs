/// <summary>
/// A player's commands for one tick, as sent to the server and kept in the history.
/// </summary>
public interface ICommand
{
    void WriteSnapshotBaseline(NetworkBuffer buffer, bool fullSync);
    void ReadSnapshotBaseline(NetworkBuffer buffer);
}

/// <summary>
/// A world state that the server sends whole to its clients.
/// </summary>
public interface ICodec<T> where T : struct
{
    void WriteFlagged(NetworkBuffer buffer, bool flag);
    void ReadHeader(NetworkBuffer buffer);
}

/// <summary>
/// A player that records its commands locally or receives them over the network.
/// </summary>
public interface ICommandSource<CMD> where CMD : struct
{
    void SetId(int id);
    int GetId();
    void SetIsLocal(bool isLocal);
    bool GetIsLocal();
    void SetConnectionId(int id);
    int GetConnectionId();
    void SetCommands(CMD commands);
    CMD GetCommands();
    CMD GetNewCommands(CMD commands);
    void UpdateLocalCommands(float deltaTime);
    void ApplyCommands(bool forceApply);
}

/// <summary>
/// The world that a simulation steps, saves into and restores from its history.
/// </summary>
public interface ISimulationHost<WS> where WS : struct
{
    void OnData(int connectionId, int channelId, int receivedSize, int messageId);
    void OnConnect(int connectionId);
    void OnDisconnect(int connectionId);
    void OnPreSnapshot();
    void OnPostSnapshot();
    /// <summary>
    /// Snapshots are passed by ref, so a large WS struct is filled in place rather than copied.
    /// </summary>
    void InitializeSnapshot(ref WS snapshot);
    void SaveStateToSnapshot(ref WS snapshot);
    void RestoreStateFromSnapshot(ref WS snapshot);
    void SimulateStep(float deltaTime);
}

/// <summary>
/// One tick of the history: the entries to step before it, every player's commands and the world state.
/// </summary>
public struct TickSlot<CMD, WS> where CMD : struct, ICommand where WS : struct
{
    /// <summary>
    /// TickSlot is a struct holding a list reference. A copied slot shares the same TickCallbacks
    /// list, so each slot needs its own new list.
    /// </summary>
    public System.Collections.Generic.List<IStunnable> TickCallbacks;
    public CommandBatch<CMD> Commands;
    public WS WorldState;
}

public enum MessageKind
{
    /// <summary>
    /// The three kinds take consecutive negative values, from -1000 to -998.
    /// </summary>
    PlayerCommands = -1000,
    GlobalState = -999,
    CommandRequest = -998
}

public enum NetworkMode
{
    Offline,
    Server,
    Client
}
