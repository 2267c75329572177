// Stand-in for PUN's PhotonNetwork and PhotonHandler: one local client of an in-process "server" whose rooms are the
// ones this process created. Requests answer through the same callbacks on a later frame, dispatched by the Update
// of a hidden PhotonHandler; RaiseEvent comes back to this client when its receivers include it (All, MasterClient:
// this client is the only one and the master) and is kept in Sent; Instantiate loads the prefab from Resources and makes its views this
// client's. Nothing crosses a network. The handler's destruction (a fresh engine) forgets the client.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public class AppSettings { public string AppIdRealtime, AppIdChat, AppVersion = string.Empty; }
    public class ServerSettings { public AppSettings AppSettings = new AppSettings(); }

    public class PhotonHandler : MonoBehaviour
    {
        void Awake() => DontDestroyOnLoad(gameObject);
        void Update() => PhotonNetwork.Dispatch(this);
        void OnDestroy() => PhotonNetwork.Forget(this);
    }

    public static class PhotonNetwork
    {
        class Client
        {
            public PhotonHandler handler;
            public ClientState state = ClientState.PeerCreated;
            public Room room;
            public bool offline;
            public int lastViewId;
            public readonly Player local = new Player();
            public readonly List<Room> rooms = new List<Room>();
            public readonly List<object> targets = new List<object>();
            public readonly List<EventData> sent = new List<EventData>();
            public readonly List<(int frame, Action act)> queue = new List<(int, Action)>();
        }

        static Client client;
        internal static bool instantiating;
        public static readonly ServerSettings PhotonServerSettings = new ServerSettings();
        public static bool AutomaticallySyncScene, IsMessageQueueRunning = true;
        public static int SendRate = 30, SerializationRate = 10, QuickResends;
        public static AuthenticationValues AuthValues;

        static Client C
        {
            get
            {
                if (client != null) return client;
                var go = new GameObject("PhotonMono") { hideFlags = HideFlags.HideInHierarchy };
                client = new Client();
                client.handler = go.AddComponent<PhotonHandler>();
                return client;
            }
        }

        internal static void Forget(PhotonHandler handler)
        {
            if (client == null || client.handler != handler) return;
            client = null;
            AutomaticallySyncScene = false; IsMessageQueueRunning = true; SendRate = 30; SerializationRate = 10; QuickResends = 0; AuthValues = null;
        }

        // What this client raised, in order (what would go to the server): for tests.
        internal static List<EventData> Sent => C.sent;

        internal static void Later(Action act) => C.queue.Add((Time.frameCount, act));

        internal static void Dispatch(PhotonHandler handler)
        {
            Client c = client;
            while (c != null && c == client && c.handler == handler && IsMessageQueueRunning && c.queue.Count > 0 && c.queue[0].frame < Time.frameCount)
            {
                Action act = c.queue[0].act;
                c.queue.RemoveAt(0);
                act();
            }
        }

        internal static void Each<T>(Action<T> call) where T : class
        {
            foreach (object target in C.targets.ToArray())
                if (target is T t && C.targets.Contains(target))
                    try { call(t); } catch (Exception e) { FrameLoop.Report(e); }
        }

        public static void AddCallbackTarget(object target) { if (!C.targets.Contains(target)) C.targets.Add(target); }
        public static void RemoveCallbackTarget(object target) => client?.targets.Remove(target);

        public static ClientState NetworkClientState => C.state;
        public static bool IsConnected => C.offline || (C.state != ClientState.PeerCreated && C.state != ClientState.Disconnected);
        public static bool IsConnectedAndReady => C.offline || C.state == ClientState.ConnectedToMasterServer || C.state == ClientState.JoinedLobby || C.state == ClientState.Joined;
        public static bool InLobby => C.state == ClientState.JoinedLobby;
        public static bool InRoom => C.state == ClientState.Joined;
        public static Room CurrentRoom => C.room;
        public static Player LocalPlayer => C.local;
        public static Player MasterClient => InRoom ? C.local : null;
        public static bool IsMasterClient => C.offline || InRoom;
        public static Player[] PlayerList => C.room == null ? new Player[0] : new List<Player>(C.room.Players.Values).ToArray();
        public static string NickName { get => C.local.NickName; set => C.local.NickName = value; }
        /// <summary>
        /// This is 1 while connected, not the number of players on the server as in PUN.
        /// </summary>
        public static int CountOfPlayers => IsConnected ? 1 : 0;
        public static string ServerAddress => IsConnected ? "localhost" : string.Empty;

        public static bool OfflineMode
        {
            get => C.offline;
            set
            {
                if (value == C.offline) return;
                if (value && IsConnected) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
                C.offline = value;
                // Going offline answers OnConnectedToMaster on a later frame here, and offline
                // rooms then take the same delayed, listed path as online ones. PUN calls back at
                // once and keeps its offline room apart.
                if (value) ToMaster(false);
                else { Leave(); C.state = ClientState.Disconnected; }
            }
        }

        public static bool ConnectUsingSettings() => Connect();
        public static bool ConnectToMaster(string masterServerAddress, int port, string appID) => Connect();

        /// <summary>
        /// Neither the settings nor the arguments are read, and the state goes straight from
        /// ConnectingToMasterServer to ConnectedToMasterServer. PUN first connects to the name
        /// server and passes through its authenticating states.
        /// </summary>
        static bool Connect()
        {
            if (C.state != ClientState.PeerCreated && C.state != ClientState.Disconnected)
            {
                Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + C.state);
                return false;
            }
            ToMaster(true);
            return true;
        }

        static void ToMaster(bool connecting)
        {
            C.state = ClientState.ConnectingToMasterServer;
            Later(() =>
            {
                if (C.state != ClientState.ConnectingToMasterServer) return;
                C.state = ClientState.ConnectedToMasterServer;
                if (connecting) Each<IConnectionCallbacks>(t => t.OnConnected());
                Each<IConnectionCallbacks>(t => t.OnConnectedToMaster());
            });
        }

        public static void Disconnect()
        {
            if (C.state == ClientState.PeerCreated || C.state == ClientState.Disconnected) return;
            C.state = ClientState.Disconnecting;
            Later(() =>
            {
                if (C.state != ClientState.Disconnecting) return;
                bool wasInRoom = C.room != null;
                Leave();
                C.state = ClientState.Disconnected;
                if (wasInRoom) Each<IMatchmakingCallbacks>(t => t.OnLeftRoom());
                Each<IConnectionCallbacks>(t => t.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
            });
        }

        /// <summary>
        /// typedLobby is ignored, so every visible room of this process is listed; PUN lists only
        /// the rooms of the lobby asked for.
        /// </summary>
        public static bool JoinLobby(TypedLobby typedLobby = null)
        {
            if (C.state != ClientState.ConnectedToMasterServer) { Debug.LogError("JoinLobby() failed. Client is " + C.state + " but must be on the master server."); return false; }
            C.state = ClientState.JoiningLobby;
            Later(() =>
            {
                if (C.state != ClientState.JoiningLobby) return;
                C.state = ClientState.JoinedLobby;
                Each<ILobbyCallbacks>(t => t.OnJoinedLobby());
                List<RoomInfo> list = C.rooms.FindAll(r => r.IsVisible).ConvertAll(r => r.Listing());
                Each<ILobbyCallbacks>(t => t.OnRoomListUpdate(list));
            });
            return true;
        }

        public static bool LeaveLobby()
        {
            if (C.state != ClientState.JoinedLobby) return false;
            C.state = ClientState.ConnectedToMasterServer;
            Later(() => Each<ILobbyCallbacks>(t => t.OnLeftLobby()));
            return true;
        }

        // A matchmaking request: allowed on the master server (in a lobby or not), answered on a later frame.
        static bool Request(string operation, Action answer)
        {
            ClientState before = C.state;
            if (before != ClientState.ConnectedToMasterServer && before != ClientState.JoinedLobby)
            {
                Debug.LogError(operation + " failed. Client is " + before + " but must be on the master server and ready for operations.");
                return false;
            }
            C.state = ClientState.Joining;
            Later(() => { if (C.state != ClientState.Joining) return; C.state = before; answer(); });
            return true;
        }

        /// <summary>
        /// expectedUsers is read by no create or join here, so no slots are reserved for those
        /// users as PUN does.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
            => Request("CreateRoom", () => Create(roomName ?? Guid.NewGuid().ToString(), roomOptions));
        public static bool JoinRoom(string roomName, string[] expectedUsers = null)
            => Request("JoinRoom", () => Join(Find(roomName), false));
        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
            => Request("JoinOrCreateRoom", () => { if (Find(roomName) != null) Join(Find(roomName), false); else Create(roomName, roomOptions); });
        public static bool JoinRandomRoom() => JoinRandomRoom(null, 0);
        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
            => Request("JoinRandomRoom", () => Join(C.rooms.Find(r => r.IsOpen && r.IsVisible && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
                && Matches(r, expectedCustomRoomProperties)), true));

        static Room Find(string name) => C.rooms.Find(r => r.Name == name);

        /// <summary>
        /// This compares against all of the room's custom properties; PUN matches only those the
        /// room lists in CustomRoomPropertiesForLobby.
        /// </summary>
        internal static bool Matches(RoomInfo room, Hashtable expected)
        {
            if (expected != null) foreach (var p in expected) if (!Equals(room.CustomProperties[p.Key], p.Value)) return false;
            return true;
        }

        static void Create(string name, RoomOptions options)
        {
            if (Find(name) != null) { Each<IMatchmakingCallbacks>(t => t.OnCreateRoomFailed(32766, "A game with the specified id already exist.")); return; }
            var room = new Room(name, options ?? new RoomOptions());
            C.rooms.Add(room);
            Enter(room);
            Each<IMatchmakingCallbacks>(t => t.OnCreatedRoom());
            Each<IMatchmakingCallbacks>(t => t.OnJoinedRoom());
        }

        static void Join(Room room, bool random)
        {
            bool full = room != null && room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers;
            if (room == null || !room.IsOpen || full)
            {
                short code = room == null ? (short)(random ? 32760 : 32758) : !room.IsOpen ? (short)32764 : (short)32765;
                string message = room == null ? (random ? "No match found" : "Game does not exist") : !room.IsOpen ? "Game closed" : "Game full";
                if (random) Each<IMatchmakingCallbacks>(t => t.OnJoinRandomFailed(code, message));
                else Each<IMatchmakingCallbacks>(t => t.OnJoinRoomFailed(code, message));
                return;
            }
            Enter(room);
            Each<IMatchmakingCallbacks>(t => t.OnJoinedRoom());
        }

        static void Enter(Room room)
        {
            C.room = room;
            C.state = ClientState.Joined;
            C.local.ActorNumber = ++room.lastActor;
            room.Players[C.local.ActorNumber] = C.local;
            room.PlayerCount = room.Players.Count;
        }

        /// <summary>
        /// The room stays in the list with no players, so it can still be found and joined. PUN
        /// removes a room once its last player leaves, unless its empty-room time-to-live keeps it.
        /// </summary>
        static void Leave()
        {
            if (C.room == null) return;
            C.room.Players.Remove(C.local.ActorNumber);
            C.room.PlayerCount = C.room.Players.Count;
            C.room = null;
            C.local.ActorNumber = -1;
        }

        // OnLeftRoom on a later frame, then back on the master server (OnConnectedToMaster) on the frame after.
        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (C.state != ClientState.Joined) { Debug.LogWarning("PhotonNetwork.LeaveRoom() failed. Not in a room."); return false; }
            C.state = ClientState.Leaving;
            Later(() =>
            {
                if (C.state != ClientState.Leaving) return;
                Leave();
                ToMaster(false);
                Each<IMatchmakingCallbacks>(t => t.OnLeftRoom());
            });
            return true;
        }

        /// <summary>
        /// Only Receivers is read; the target actors, caching and interest groups that PUN honours
        /// make no difference here.
        /// </summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            if (!InRoom) { Debug.LogWarning("RaiseEvent(" + eventCode + ") failed. Your event is not being sent! Check if your are in a Room"); return false; }
            var data = new EventData { Code = eventCode, CustomData = eventContent, Sender = C.local.ActorNumber };
            C.sent.Add(data);
            if (raiseEventOptions == null || raiseEventOptions.Receivers == ReceiverGroup.Others) return true;
            Room room = C.room;
            Later(() => { if (C.room == room) Each<IOnEventCallback>(t => t.OnEvent(data)); });
            return true;
        }

        /// <summary>
        /// group is ignored, nothing goes to other clients, and no OnPhotonInstantiate callback is
        /// made. PUN makes that callback on IPunInstantiateMagicCallback components.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (!InRoom) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + C.state); return null; }
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }
            GameObject go;
            instantiating = true;
            try { go = UnityEngine.Object.Instantiate(prefab, position, rotation); }
            finally { instantiating = false; }
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                view.mine = true;
                view.Owner = C.local;
                view.ViewID = C.local.ActorNumber * 1000 + ++C.lastViewId;
                view.InstantiationData = data;
            }
            return go;
        }

        /// <summary>
        /// This destroys with no check that this client owns the object or is master, and it tells
        /// no one. PUN checks both and sends a destroy event.
        /// </summary>
        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
        public static void Destroy(PhotonView targetView) => UnityEngine.Object.Destroy(targetView.gameObject);
    }
}
