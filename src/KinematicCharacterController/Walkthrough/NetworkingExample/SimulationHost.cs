/*
 * Connects the scene to the rollback loop. Start creates the session and registers each player's
 * and bot's character with the subsystem. It then creates the simulation and starts as server or
 * client. FixedUpdate republishes this host and advances one tick. The simulation calls back into
 * the interface methods, which pass snapshot setup, saving, restoring and stepping to the
 * subsystem. Connection c plays Players[c+1] under id c+2.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    /// <summary>
    /// Starts the session (server or client, on Port of this machine's loopback) and the rollback simulation over it,
    /// and ticks it every fixed step. The world it simulates is the character subsystem's: the players' characters,
    /// the bots' and the moving platforms. Players[0] is the server's player, Players[i] the i-th client's.
    /// </summary>
    public class SimulationHost : MonoBehaviour, ISimulationHost<ForwardingCodec>
    {
        /// <summary>
        /// Assigned by MakeCurrent on Start and on every FixedUpdate.
        /// </summary>
        public static SimulationHost Instance;

        public NetworkMode Mode = NetworkMode.Server;
        public int Port = 7777;
        /// <summary>
        /// Start passes this to Initialize together with four times its value, which is 256 by
        /// default.
        /// </summary>
        public int HistorySize = 64;
        public KinematicCharacterSubsystem Subsystem;
        public MyPlayerController[] Players;
        public MyBotController[] Bots;

        public OnlineSession Session;
        public RollbackSimulation<MyPlayerController, PlayerSnapshot, ForwardingCodec> SimulationSystem;

        private void Start()
        {
            MakeCurrent();
            Session = new OnlineSession();
            // MakeCurrent ran before the session existed, so the context's session is assigned
            // again here.
            SessionContext.CurrentSession = Session;
            Subsystem.Initialize(Players.Length);
            // Ids start at 1, players first and then each bot's characters. Two players and one
            // bot with three characters give ids 1–2 and 3–5.
            int id = 1;
            foreach (MyPlayerController player in Players)
            {
                Subsystem.RegisterCharacterAtId(player.Character, id++, true);
            }
            foreach (MyBotController bot in Bots)
            {
                foreach (MyCharacterController character in bot.Characters)
                {
                    Subsystem.RegisterCharacterAtId(character, id++, true);
                }
            }
            SimulationSystem = new RollbackSimulation<MyPlayerController, PlayerSnapshot, ForwardingCodec>();
            SimulationSystem.Initialize(this, Session, Players.Length, Players.Length, 4 * HistorySize, HistorySize);
            if (Mode == NetworkMode.Client)
            {
                Session.StartClient(Port);
                // InitiateGame asks the server for its current tick, and OnData handles the reply.
                new SyncPacket { Kind = SyncPacket.PacketKind.InitiateGame }.WriteKind01(Session.NetBuffer);
                Session.SendBufferToServer(0);
                // Id 1 is the server's player, registered here with a third argument of 0. Id 2 is
                // this client's own player, which is the id the server's OnConnect gives
                // connection 0.
                SimulationSystem.RegisterPlayer(Players[0], 1, 0);
                SimulationSystem.RegisterPlayer(Players[1], 2);
            }
            else
            {
                Session.StartServer(Port);
                SimulationSystem.RegisterPlayer(Players[0], 1);
            }
            // On a server the logged port is read back from the session, not from the field.
            Debug.Log("SimulationHost: " + Mode + " on 127.0.0.1:" + (Mode == NetworkMode.Client ? Port : Session.Port));
        }

        private void MakeCurrent()
        {
            Instance = this;
            SessionContext.ActiveGameManager = this;
            SessionContext.CurrentSession = Session;
        }

        private void FixedUpdate()
        {
            // Points the static context at this host before the tick runs.
            MakeCurrent();
            SimulationSystem.AdvanceTickPeer(Time.fixedDeltaTime);
        }

        private void OnDestroy()
        {
            Session?.Close();
            // Turns KinematicCharacterSystem's automatic simulation back on.
            KinematicCharacterSystem.AutoSimulation = true;
        }

        public void OnConnect(int connectionId)
        {
            // With 3 players, connections 0 and 1 get Players[1] (id 2) and Players[2] (id 3), and
            // connection 2 gets no player.
            if (Mode == NetworkMode.Server && connectionId + 1 < Players.Length)
            {
                SimulationSystem.RegisterPlayer(Players[connectionId + 1], connectionId + 2, connectionId);
                Debug.Log("SimulationHost: client " + connectionId + " plays player " + (connectionId + 2));
            }
        }

        public void OnDisconnect(int connectionId)
        {
            // Uses the same mapping as OnConnect: connection c is player c+2.
            SimulationSystem.UnregisterPlayer(connectionId + 2);
        }

        // The other messages: a laser shot from the server (who fired, where to, whom it hit); a starting client's
        // InitiateGame, answered with the server's tick (TickSynced), which the client takes on (plus the ticks that
        // the answer took), so that its commands come to the server at the ticks they were made for.
        public void OnData(int connectionId, int channelId, int receivedSize, int messageId)
        {
            if (messageId == 1007)
            {
                SyncSnapshot shot = new SyncSnapshot();
                shot.ReadState02(Session.NetBuffer);
                // Flags is looked up as a character id, and a shot at an unknown id is ignored.
                if (Subsystem.Characters.TryGetValue(shot.Flags, out MyCharacterController hit))
                {
                    hit.OnHitFX();
                }
            }
            else if (messageId == 106)
            {
                SyncPacket packet = new SyncPacket();
                packet.ReadKind02(Session.NetBuffer);
                if (packet.Kind == SyncPacket.PacketKind.InitiateGame)
                {
                    new SyncPacket { Kind = SyncPacket.PacketKind.TickSynced }.WriteKind01(Session.NetBuffer);
                    // The server's tick follows the packet kind in the same message.
                    Session.NetBuffer.WriteInt(SimulationSystem.CurrentTick);
                    Session.SendBufferToConnection(connectionId, 0);
                }
                else if (packet.Kind == SyncPacket.PacketKind.TickSynced)
                {
                    // The server's tick is added to the client's own CurrentTick: a reply of 500
                    // read at client tick 6 restarts the timeline at 506.
                    SimulationSystem.ResetTimelineZeroHistory(Session.NetBuffer.ReadInt() + SimulationSystem.CurrentTick);
                }
            }
        }

        public void OnPreSnapshot()
        {
            Subsystem.HandlePreSnapshotInterpolation();
        }

        public void OnPostSnapshot()
        {
            Subsystem.HandlePostSnapshotInterpolation();
        }

        public void InitializeSnapshot(ref ForwardingCodec snapshot)
        {
            // Sizes the snapshot for Players.Length + Bots.Length entries.
            Subsystem.InitializeSnapshot(ref snapshot.Encoder, Players.Length + Bots.Length);
        }

        public void SaveStateToSnapshot(ref ForwardingCodec snapshot)
        {
            Subsystem.SaveToSnapshot(ref snapshot.Encoder);
        }

        public void RestoreStateFromSnapshot(ref ForwardingCodec snapshot)
        {
            Subsystem.RestoreStateFromSnapshot(ref snapshot.Encoder);
        }

        public void SimulateStep(float deltaTime)
        {
            // Runs the subsystem's pre-tick, then each bot's OnSimulate, then the subsystem's step
            // and post-tick.
            Subsystem.OnPreTick(deltaTime);
            foreach (MyBotController bot in Bots)
            {
                bot.OnSimulate(deltaTime);
            }
            Subsystem.OnSimulateStep(deltaTime);
            Subsystem.OnPostTick(deltaTime);
        }
    }
}
