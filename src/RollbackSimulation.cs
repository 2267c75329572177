using System;
using System.Collections.Generic;
using KinematicCharacterController.Walkthrough.NetworkingExample;

/// <summary>
/// Tick based rollback simulation used by both the client and the server role.
/// Keeps a ring buffer of per-tick commands and world snapshots and re-simulates
/// from it when older input or server state arrives.
/// </summary>
public class RollbackSimulation<PC, CMD, WS> : SimulationBase
  where PC : class, ICommandSource<CMD>
  where CMD : struct, ICommand
  where WS : struct, ICodec<WS>
{
    /// <summary>
    /// OnData reads these through MessageKind, so PlayerCommands and GlobalState there must carry
    /// these values. Message ids of zero or more go to the host instead.
    /// </summary>
    private const int PlayerCommandsMessageId = -1000;
    private const int GlobalStateMessageId = -999;

    public OnlineSession Session;

    /// <summary>
    /// Our current local tick.
    /// </summary>
    public int CurrentTick;

    /// <summary>
    /// The tick up to which the history has been re-simulated.
    /// </summary>
    public int ReplayTick;

    /// <summary>
    /// The slot index of the oldest tick held in our local structures.
    /// </summary>
    public int SnapshotIndex;

    /// <summary>
    /// The slot index of the current tick; the index at which entries are inserted.
    /// Wraps around at HistorySize.
    /// </summary>
    public int HeadIndex;

    /// <summary>
    /// The number of ticks currently held in our local time structures
    /// (at most HistorySize).
    /// </summary>
    public int HistoryLength;

    /// <summary>
    /// The tick max size of our history.
    /// </summary>
    public int HistorySize;

    /// <summary>
    /// The actively allocated structure holding, per tick, the commands, the
    /// world state and the entries to step before simulation.
    /// </summary>
    public TickSlot<CMD, WS>[] TickSlots;

    /// <summary>
    /// Dictionary of all known ids --> entities replicated over the network
    /// This includes all types of entities.
    /// </summary>
    public Dictionary<int, PC> Players;

    /// <summary>
    /// List of incoming commands to process, sorted by tick.
    /// </summary>
    public List<TripleKeyedValue<CMD>> PendingInputs;

    /// <summary>
    /// Local id assignment for players; starts at
    /// 1 and monotonically increases as players are added.
    /// </summary>
    private int _LastPlayerId;

    /// <summary>
    /// Local reference to the simulation host that owns the world state.
    /// </summary>
    private ISimulationHost<WS> _State;

    public Dictionary<int, PC> LocalPlayers = new Dictionary<int, PC>();

    /// <summary>
    /// The latest tick of world state received from the server, -1 if none is pending.
    /// </summary>
    private int _LatestServerTickReceived = -1;

    /// <summary>
    /// List of entities to be updated via ApplyCommands.
    /// </summary>
    private List<int> updateSimulatedPlayersList = new List<int>(100);

    /// <summary>
    /// Latest tick simulated per connection, used to send the world state back.
    /// </summary>
    private Dictionary<int, int> processedTickPerConnection = new Dictionary<int, int>();

    /// <summary>
    /// Latest command tick received per player.
    /// </summary>
    private Dictionary<int, int> requestList = new Dictionary<int, int>();

    public override void OnData(int connectionId, int channelId, int receivedSize)
    {
      // Reading starts from the message id, wherever the cursor was left.
      SessionContext.CurrentSession.NetBuffer.Rewind();

      int nmId = SessionContext.CurrentSession.NetBuffer.ReadInt();
      if (nmId >= 0)
      {
        _State.OnData(connectionId, channelId, receivedSize, nmId);
        return;
      }

      switch ((MessageKind)nmId)
      {
        case MessageKind.PlayerCommands:
          if (SessionContext.CurrentSession.IsServer())
          {
            CMD newCommands = new CMD();
            // Reads the tick, then the player id, then the commands. This is the order PackData
            // writes them after the id.
            OnCommandsReceived(Session.NetBuffer, ref newCommands, out int tick, out int playerId);
            // Commands are accepted only for a player registered on the connection they came from;
            // others are dropped.
            if (IsPlayerOnConnection(playerId, connectionId))
            {
              if (requestList.TryGetValue(playerId, out int lastTickReceived))
              {
                if (tick > lastTickReceived)
                {
                  requestList[playerId] = tick;
                  // Only ticks that can still be held in a history buffer are worth requesting.
                  int firstMissingTick = Math.Max(lastTickReceived + 1, tick - (HistorySize - 1));
                  for (int missingTick = firstMissingTick; missingTick < tick; missingTick++)
                  {
                    Position missingRequest = new Position
                    {
                      X = playerId,
                      Y = missingTick
                    };

                    missingRequest.WritePositionBatched(SessionContext.CurrentSession.NetBuffer);
                    SessionContext.CurrentSession.SendBufferToConnection(connectionId, 0);
                  }
                }
              }
              else
              {
                // A player's first commands only set the baseline, and no gap is requested.
                requestList[playerId] = tick;
              }

              if (PendingInputs.Count == 0)
              {
                PendingInputs.Add(new TripleKeyedValue<CMD>(playerId, tick, connectionId, newCommands));
              }
              else
              {
                bool found = false;
                for (int i = 0; i < PendingInputs.Count; i++)
                {
                  // Inserting before the first strictly later tick keeps PendingInputs sorted by
                  // tick. Inputs with equal ticks stay in arrival order.
                  if (tick < PendingInputs[i].Key)
                  {
                    PendingInputs.Insert(i, new TripleKeyedValue<CMD>(playerId, tick, connectionId, newCommands));
                    found = true;
                    break;
                  }
                }
                if (!found)
                {
                  PendingInputs.Add(new TripleKeyedValue<CMD>(playerId, tick, connectionId, newCommands));
                }
              }
            }
          }
          break;
        case MessageKind.GlobalState:
          if (SessionContext.CurrentSession.IsClient())
          {
            // OnPreSnapshot runs before every state read. OnPostSnapshot runs once per frame,
            // after the replay.
            _State.OnPreSnapshot();
            OnGlobalStateReceived(Session.NetBuffer, out int tick);
            // Only the newest server tick is kept, and the replay starts from it on the next
            // frame.
            if (tick > _LatestServerTickReceived)
            {
              _LatestServerTickReceived = tick;
            }
          }
          break;
        case MessageKind.CommandRequest:
          // Answered in any role. The commands this peer recorded for player X at tick Y are sent
          // back as a PlayerCommands message. Ticks outside the history, or players without an
          // entry there, get no reply.
          Position request = new Position();
          request.ReadPositionPacked(SessionContext.CurrentSession.NetBuffer);
          int requestSlot = GetSlotIndex(request.Y);
          if (requestSlot < 0)
          {
            break;
          }
          var usList = TickSlots[requestSlot].Commands.Entries;
          foreach (var us in usList)
          {
            if (us.Index == request.X)
            {
              Session.NetBuffer.Rewind();
              Session.NetBuffer.WriteInt(PlayerCommandsMessageId);
              Session.NetBuffer.WriteInt(request.Y);
              Session.NetBuffer.WriteInt(us.Index);
              us.Value.WriteSnapshotBaseline(Session.NetBuffer, true);
              Session.SendBufferToServer(2);
              break;
            }
          }
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Maps an absolute tick to its slot in the history, or -1 if the tick is not held.
    /// </summary>
    public int GetSlotIndex(int tick)
    {
      if (IsTickInHistoryWindow(tick))
      {
        // With HistorySize 8, HeadIndex 2, CurrentTick 50 and tick 45, the index is 2 − 5 = −3,
        // wrapped to 5. The window check ensures tick ≤ CurrentTick, so the index never reaches
        // HistorySize.
        int index = HeadIndex + (tick - CurrentTick);
        while (index < 0)
        {
          index += HistorySize;
        }
        return index;
      }
      return -1;
    }

    public override void OnConnect(int connectionId)
    {
      _State.OnConnect(connectionId);
    }

    public override void OnDisconnect(int connectionId)
    {
      _State.OnDisconnect(connectionId);
    }

    /// <summary>
    /// Must run before AdvanceTickPeer. worldStateCount sets HistorySize, and
    /// playerInputCommandQueueCount sizes Players and each slot's command list. This also becomes
    /// the session's event handler.
    /// </summary>
    public void Initialize(ISimulationHost<WS> state, OnlineSession session, int playerCount, int playerInputCommandQueueCount, int incomingStatesListCount, int worldStateCount)
    {
      _State = state;
      this.Session = session;

      LocalPlayers = new Dictionary<int, PC>(playerCount);
      Players = new Dictionary<int, PC>(playerInputCommandQueueCount);
      PendingInputs = new List<TripleKeyedValue<CMD>>(incomingStatesListCount);

      Session.NetworkEventHandler = this;

      HistorySize = worldStateCount;
      TickSlots = new TickSlot<CMD, WS>[HistorySize];
      for (int i = 0; i < HistorySize; i++)
      {
        TickSlots[i].TickCallbacks = new List<IStunnable>();
        TickSlots[i].Commands.ReserveEntries01(playerInputCommandQueueCount);
        _State.InitializeSnapshot(ref TickSlots[i].WorldState);
      }

      processedTickPerConnection = new Dictionary<int, int>(playerInputCommandQueueCount);

      // Starts at tick 0 with one tick held.
      ResetTimelineZeroHistory(0);
    }
    
    /// <summary>
    /// Get a unique id (locally) for allocating a new entity being replicated over the network.
    /// </summary>
    public int AddPlayer(PC ps, int connId = -1)
    {
      // Ids start at 1 and are never reused.
      _LastPlayerId++;
      RegisterPlayer(ps, _LastPlayerId, connId);
      return _LastPlayerId;
    }

    /// <summary>
    /// Add a new PlayerCommand instance to our list of replicated entities.
    /// Note that connection determines "localness" - it is local if no id is supplied.
    /// </summary>
    public void RegisterPlayer(PC playerCommand, int key, int connectionId = -1)
    {
      // A negative connection id means the player is local. An existing key is replaced.
      bool local = connectionId < 0 ? true : false;
      playerCommand.SetId(key);
      playerCommand.SetIsLocal(local);
      playerCommand.SetConnectionId(connectionId);
      Players[key] = playerCommand;
      if (local)
      {
        LocalPlayers[key] = playerCommand;
      }
    }

    /// <summary>
    /// Remove a PlayerCommand instance that is replicated on the network.
    /// </summary>
    public void UnregisterPlayer(int key)
    {
      if (Players.ContainsKey(key))
      {
        PC pc = Players[key];
        if (pc.GetIsLocal())
        {
          pc.SetIsLocal(false);
          LocalPlayers.Remove(key);
        }
        pc.SetId(-1);
        Players.Remove(key);
      }
    }
    
    /// <summary>
    /// Called from the main loop to update our network game simulation.
    /// </summary>
    /// <param name="deltaTime"> elapsed time </param>
    public void AdvanceTickPeer(float deltaTime)
    {
      if (Session.Mode != NetworkMode.Offline)
      {
        Session.ReceiveIncomingMessages();
      }

      // The current tick's slot may still hold entries from the tick that used it HistorySize
      // ticks ago. This clears them, and also any entries added for the current tick before this
      // call. The replay below then runs first, so the world is corrected up to CurrentTick before
      // this tick's input is added.
      TickSlots[GetSlotIndex(CurrentTick)].TickCallbacks.Clear();

      // tell our local and replicated players what they should be commanded to do
      ClientSimulationFrame(deltaTime);

      // Sample/record/update locally managed player objects from input.
      foreach (var player in Players.Values)
      {
        // Each player starts from the commands recorded for it at the previous tick, or the
        // default if none is held.
        player.SetCommands(player.GetNewCommands(GetCommands(player.GetId(), CurrentTick - 1)));
      }
      // "local" is IPlayerInput (this is recording our input)
      foreach (var player in LocalPlayers.Values)
      {
        player.UpdateLocalCommands(deltaTime);

        if (Session.IsClient())
        {
          PackData(Session.NetBuffer, player, CurrentTick, false);
          Session.SendBufferToServer(2);
        }
      }

      // "non-local" is PlayerCommand
      foreach (var player in Players.Values)
      {
        player.ApplyCommands(player.GetIsLocal());
      }

      // In this phase we first create the command history for each component, then provide them to our World Simulation
      List<IStunnable> usList = TickSlots[GetSlotIndex(CurrentTick)].TickCallbacks;
      for (int i = 0; i < usList.Count; i++)
      {
        usList[i].StunApplyStoredVelocity1();
      }
      
      // Saved before SimulateStep, so slot N holds the state that tick N steps from, together with
      // the commands that step uses.
      SaveSlotStateForTick(CurrentTick);

      _State.SimulateStep(deltaTime);
      CurrentTick++;
      ReplayTick = CurrentTick;

      // Finalize our tick index, buffer size.
      if (HistoryLength < HistorySize)
      {
        HistoryLength += 1;
      }
      HeadIndex += 1;
      while (HeadIndex >= HistorySize)
      {
        HeadIndex -= HistorySize;
      }
      // With HistorySize 8, HistoryLength 8 and HeadIndex 3, the index is 3 − 7 = −4, wrapped to
      // 4.
      SnapshotIndex = (HeadIndex - (HistoryLength - 1));
      while (SnapshotIndex < 0)
      {
        SnapshotIndex += HistorySize;
      }
    }

    /// <summary>
    /// The main event of our implementation - manages interpersonal time
    /// and synchronizes our locally simulated player workspaces with the
    /// server state.
    /// </summary>
    private void ClientSimulationFrame(float deltaTime)
    {
      bool earlyOut = false;

      if (Session.Mode == NetworkMode.Server)
      {
        updateSimulatedPlayersList.Clear();
        processedTickPerConnection.Clear();
        // Inputs older than the history can no longer be applied: drop them so that they don't hold up the queue.
        while (PendingInputs.Count > 0 && !IsTickInHistoryWindow(PendingInputs[0].Key) && PendingInputs[0].Key < CurrentTick)
        {
          // With CurrentTick 100 and HistoryLength 64, inputs before tick 37 are dropped. Inputs
          // past CurrentTick are kept for later frames.
          PendingInputs.RemoveAt(0);
        }
        if (PendingInputs.Count > 0)
        {
          // Replays from the oldest pending tick. If that tick has not yet passed, the inputs
          // wait.
          ReplayTick = PendingInputs[0].Key;
          // Restores the recorded world at that tick before stepping forward again.
          if (ReplayTick < CurrentTick && ApplySlotIfValid(ReplayTick))
          {
            while (ReplayTick < CurrentTick && !earlyOut)
            {
              if (ApplySlotAndReport(ReplayTick))
              {
                if (ReplayTick > _LatestServerTickReceived)
                {
                  foreach (var player in Players.Values)
                  {
                    if (!player.GetIsLocal())
                    {
                      player.SetCommands(player.GetNewCommands(GetCommands(player.GetId(), ReplayTick - 1)));
                    }
                  }
                }
                // We assume our network data is sorted on receive by tick.                         
                while (PendingInputs.Count > 0 && PendingInputs[0].Key == ReplayTick)
                {
                  // Consumes every pending input for this tick, relying on the sort kept in
                  // OnData.
                  PC e = GetPlayer(PendingInputs[0].Index);
                  if (e != null)
                  {
                    e.SetCommands(PendingInputs[0].Value);
                  }

                  updateSimulatedPlayersList.Add(PendingInputs[0].Index);
                  // Slot holds the connection id, as OnData built the entry. The last tick
                  // replayed per connection is what gets sent back.
                  processedTickPerConnection[PendingInputs[0].Slot] = ReplayTick;
                  PendingInputs.RemoveAt(0);
                }

                // "only update entities relevant to the state manager"
                foreach (var player in Players.Values)
                {
                  // The list is cleared once per frame, not per tick. A player with input at an
                  // earlier replayed tick therefore still counts as updated at the later ones.
                  player.ApplyCommands(updateSimulatedPlayersList.Contains(player.GetId()));
                }

                List<IStunnable> stateList = TickSlots[GetSlotIndex(ReplayTick)].TickCallbacks;
                for (int i = 0; i < stateList.Count; i++)
                {
                  stateList[i].StunApplyStoredVelocity1();
                }

                // Cache updated commands...
                SaveSlotStateForTick(ReplayTick);

                // Simulate game world...
                _State.SimulateStep(deltaTime);

                ReplayTick++;
              }
              else
              {
                earlyOut = true;
              }
            }
          }
          else
          {
            earlyOut = true;
          }
        }

        // Send the simulated results back per connection...
        foreach (var requestPair in processedTickPerConnection)
        {
          // One GlobalState message is sent per connection, for the latest tick replayed with its
          // input. NetBuffer is rewritten for each one.
          PackData(Session.NetBuffer, ref TickSlots[GetSlotIndex(requestPair.Value)], requestPair.Value, false);
          Session.SendBufferToConnection(requestPair.Key, 1);
        }
      }
      else if (Session.Mode == NetworkMode.Client && _LatestServerTickReceived >= 0 && CurrentTick > _LatestServerTickReceived)
      {
        // A client replays only when a server state is pending and lies behind CurrentTick.
        // OnGlobalStateReceived wrote the server's state and commands into this tick's slot, so
        // the restore starts from them.
        ReplayTick = _LatestServerTickReceived;

        if (ApplySlotIfValid(ReplayTick))
        {
          while (ReplayTick < CurrentTick && !earlyOut)
          {
            if (ApplySlotAndReport(ReplayTick))
            {
              // At the server's own tick the server's commands are used. After it, remote players
              // carry over their previous tick's commands.
              if (ReplayTick > _LatestServerTickReceived)
              {
                foreach (var player in Players.Values)
                {
                  if (!player.GetIsLocal())
                  {
                    player.SetCommands(player.GetNewCommands(GetCommands(player.GetId(), ReplayTick - 1)));
                  }
                }
              }

              // Update our state (for networked entities only).
              foreach (var player in Players.Values)
              {
                player.ApplyCommands(false);
              }

              List<IStunnable> stateList = TickSlots[GetSlotIndex(ReplayTick)].TickCallbacks;
              for (int i = 0; i < stateList.Count; i++)
              {
                stateList[i].StunApplyStoredVelocity1();
              }

              // Cache updated commands...
              SaveSlotStateForTick(ReplayTick);

              // Simulate game world...
              _State.SimulateStep(deltaTime);

              ReplayTick++;
            }
            else
            {
              earlyOut = true;  // not ready to predict
            }
          }
        }
        else
        {
          earlyOut = true;
        }

        // The pending state is consumed whether or not the replay ran.
        _LatestServerTickReceived = -1;
        _State.OnPostSnapshot();
      }

      // Cache updated results...
      if (earlyOut || ReplayTick != CurrentTick)
      {
        // _State holds our client predicted state.
        ReplayTick = CurrentTick;
      }
    }
    
    /// <summary>
    /// Get player commands for simulation purposes from the supplied tick value (absolute).
    /// </summary>
    private CMD GetCommands(int playerId, int tick)
    {
      int timeIndex = GetSlotIndex(tick);
      if (timeIndex >= 0)
      {
        foreach (var uc in TickSlots[timeIndex].Commands.Entries)
        {
          if (uc.Index == playerId)
          {
            return uc.Value;
          }
        }
      }
      // local super set of players assumes empty default.
      return default;
    }

    /// <summary>
    /// Records the current commands of all players and the world state into the
    /// slot of the indicated tick. Returns false if the tick is not held.
    /// </summary>
    public bool SaveSlotStateForTick(int tick)
    {
      int timeIndex = GetSlotIndex(tick);
      if (timeIndex >= 0)
      {
        // Every player in Players gets an entry, so a slot keeps no entry for a player removed
        // before the save.
        TickSlots[timeIndex].Commands.Entries.Clear();
        foreach (var player in Players.Values)
        {
          IndexedValue<CMD> clientCommand = new IndexedValue<CMD>(player.GetId(), player.GetCommands());
          TickSlots[timeIndex].Commands.Entries.Add(clientCommand);
        }
        _State.SaveStateToSnapshot(ref TickSlots[timeIndex].WorldState);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Hands the commands recorded in the given slot back to their players.
    /// </summary>
    public void ApplySlotCommands(int timeIndex)
    {
      foreach (var clientCommand in TickSlots[timeIndex].Commands.Entries)
      {
        PC player = GetPlayer(clientCommand.Index);
        if (player != null)
        {
          player.SetCommands(clientCommand.Value);
        }
      }
    }

    /// <summary>
    /// Overwrites world state with data retrieved from our records.
    /// </summary>
    public void RestoreSlotState(int timeIndex)
    {
      _State.RestoreStateFromSnapshot(ref TickSlots[timeIndex].WorldState);
    }

    /// <summary>
    /// Applies the recorded commands of the indicated tick. Returns false if the tick is not held.
    /// </summary>
    public bool ApplySlotAndReport(int tick)
    {
      int timeIndex = GetSlotIndex(tick);
      if (timeIndex >= 0)
      {
        ApplySlotCommands(timeIndex);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Restores the world state of the indicated tick. Returns false if the tick is not held.
    /// </summary>
    public bool ApplySlotIfValid(int tick)
    {
      int timeIndex = GetSlotIndex(tick);
      if (timeIndex >= 0)
      {
        RestoreSlotState(timeIndex);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Layout is message id, tick, player id, then commands. OnCommandsReceived reads the same
    /// after the id.
    /// </summary>
    private static void PackData(NetworkBuffer buffer, PC playerCommand, int commandTick, bool sendToServer)
    {
      buffer.Rewind();
      buffer.WriteInt(PlayerCommandsMessageId);
      buffer.WriteInt(commandTick);
      buffer.WriteInt(playerCommand.GetId());
      playerCommand.GetCommands().WriteSnapshotBaseline(buffer, sendToServer);
    }

    /// <summary>
    /// Layout is message id, tick, entry count, then index and commands per entry, then the world
    /// state. OnGlobalStateReceived reads it in this order.
    /// </summary>
    private static void PackData(NetworkBuffer buffer, ref TickSlot<CMD, WS> frame, int commandTick, bool sendToServer)
    {
      const int msgId = GlobalStateMessageId;
      buffer.Rewind();
      buffer.WriteInt(msgId);
      buffer.WriteInt(commandTick);
      int iciCount = frame.Commands.Entries.Count;
      buffer.WriteInt(iciCount);
      for (int i = 0; i < iciCount; i++)
      {
        buffer.WriteInt(frame.Commands.Entries[i].Index);
        IndexedValue<CMD> cc = frame.Commands.Entries[i];
        cc.Value.WriteSnapshotBaseline(buffer, sendToServer);
      }

      frame.WorldState.WriteFlagged(buffer, sendToServer);
    }

    private void OnGlobalStateReceived(NetworkBuffer reader, out int tick)
    {
      tick = reader.ReadInt();
      int index = GetSlotIndex(tick);
      // A tick outside the history leaves the rest of the message unread, but the tick is still
      // reported to the caller.
      if (index < 0)
      {
        return;
      }
      int count = reader.ReadInt();
      // Theoretically, we just need these for the explicit entities that are actively controlled by owners.
      // In practice, we're going to just do them for everyone outside of the state manager.
      for (int i = 0; i < count; i++)
      {
        int eIndex = reader.ReadInt();
        IndexedValue<CMD> cc = new IndexedValue<CMD>();
        cc.Index = eIndex;
        cc.Value.ReadSnapshotBaseline(reader);
        List<IndexedValue<CMD>> list = TickSlots[index].Commands.Entries;
        for (int j = 0; j < list.Count; j++)
        {
          // Only players already recorded in that slot take the server's commands. Others are read
          // and dropped, which keeps the cursor on the world state.
          if (list[j].Index == eIndex)
          {
            list[j] = cc;
            break;
          }
        }
      }

      TickSlots[index].WorldState.ReadHeader(reader);
    }
    
    private void OnCommandsReceived(NetworkBuffer reader, ref CMD commands, out int tick, out int playerId)
    {
      tick = reader.ReadInt();
      playerId = reader.ReadInt();
      commands.ReadSnapshotBaseline(reader);
    }

    public PC GetPlayer(int playerId)
    {
      return Players.TryGetValue(playerId, out PC pc) ? pc : null;
    }

    /// <summary>
    /// Whether the given player is known and belongs to the given connection.
    /// </summary>
    public bool IsPlayerOnConnection(int playerId, int connectionId)
    {
      return Players.TryGetValue(playerId, out PC pc) && pc.GetConnectionId() == connectionId;
    }
    
    /// <summary>
    /// Reset timing/synchronization data when the simulation is set back to
    /// the given tick.
    /// </summary>
    public void ResetTimelineZeroHistory(int serverTick)
    {
      // The whole history is dropped, and only the new current tick is held.
      CurrentTick = serverTick;
      ReplayTick = CurrentTick;
      SnapshotIndex = 0;
      HeadIndex = 0;
      HistoryLength = 1;
    }
    
    /// <summary>
    /// Register an entry to be stepped before the simulation of the given tick.
    /// </summary>
    public void AddTickCallback(IStunnable entityState, int tick)
    {
      // The tick must be in the history window. Otherwise the index is -1 and this throws.
      TickSlots[GetSlotIndex(tick)].TickCallbacks.Add(entityState);
    }

    public bool IsTickInHistoryWindow(int tick)
    {
      // The window runs from CurrentTick − HistoryLength + 1 through CurrentTick. With CurrentTick
      // 100 and HistoryLength 64, that is ticks 37 to 100.
      if (HistoryLength > 0 && tick <= CurrentTick)
      {
        if (tick > CurrentTick - HistoryLength)
        {
          return true;
        }
      }
      return false;
    }
  }
