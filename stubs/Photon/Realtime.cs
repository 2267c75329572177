// Stand-in for Photon Realtime's types: players, rooms and their lobby listings (only the properties named for the
// lobby), room and event options, client states, disconnect causes and the callback interfaces PhotonNetwork calls.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public enum ReceiverGroup : byte { Others = 0, All = 1, MasterClient = 2 }
    public enum EventCaching : byte { DoNotCache = 0 }
    public enum DisconnectCause { None, ExceptionOnConnect, Exception, ServerTimeout, ClientTimeout, DisconnectByServerLogic, DisconnectByClientLogic }
    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterServer, JoiningLobby, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }

    public class RaiseEventOptions { public ReceiverGroup Receivers; public EventCaching CachingOption; }
    public class TypedLobby { public string Name; public static readonly TypedLobby Default = new TypedLobby(); }

    public class AuthenticationValues
    {
        public string UserId;
        public AuthenticationValues() { }
        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
        public bool IsVisible = true, IsOpen = true;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby;
    }

    public class Player
    {
        public int ActorNumber { get; internal set; } = -1;
        public string NickName = string.Empty;
        public bool IsLocal => this == PhotonNetwork.LocalPlayer;
        public bool IsMasterClient => this == PhotonNetwork.MasterClient;
        public override string ToString() => "#" + ActorNumber + " '" + NickName + "'";
    }

    public class RoomInfo
    {
        public string Name { get; internal set; }
        public int PlayerCount { get; internal set; }
        /// <summary>
        /// On a Room, setting MaxPlayers, IsOpen or IsVisible only changes this object. In Photon
        /// Realtime, these setters on Room also send the change to the server, which passes it to
        /// the other players and the lobby list.
        /// </summary>
        public byte MaxPlayers { get; set; }
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public bool RemovedFromList { get; internal set; }
        public Hashtable CustomProperties { get; internal set; } = new Hashtable();
    }

    public class Room : RoomInfo
    {
        internal int lastActor;
        readonly string[] lobbyProperties;
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();

        internal Room(string name, RoomOptions options)
        {
            Name = name; MaxPlayers = options.MaxPlayers; IsOpen = options.IsOpen; IsVisible = options.IsVisible;
            lobbyProperties = options.CustomRoomPropertiesForLobby ?? new string[0];
            if (options.CustomRoomProperties != null) foreach (var p in options.CustomRoomProperties) CustomProperties[p.Key] = p.Value;
        }

        // What a lobby sees: a snapshot with only the properties named in CustomRoomPropertiesForLobby.
        internal RoomInfo Listing()
        {
            var info = new RoomInfo { Name = Name, PlayerCount = PlayerCount, MaxPlayers = MaxPlayers, IsOpen = IsOpen, IsVisible = IsVisible };
            foreach (string key in lobbyProperties) if (CustomProperties.ContainsKey(key)) info.CustomProperties[key] = CustomProperties[key];
            return info;
        }

        // Applied, and OnRoomPropertiesUpdate called, on a later frame (when the server would answer); a null value removes the key.
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null)
        {
            if (propertiesToSet == null || !PhotonNetwork.Matches(this, expectedProperties)) return false;
            var changed = new Hashtable();
            foreach (var p in propertiesToSet) changed[p.Key] = p.Value;
            PhotonNetwork.Later(() =>
            {
                foreach (var p in changed) if (p.Value == null) CustomProperties.Remove(p.Key); else CustomProperties[p.Key] = p.Value;
                if (PhotonNetwork.CurrentRoom == this) PhotonNetwork.Each<IInRoomCallbacks>(t => t.OnRoomPropertiesUpdate(changed));
            });
            return true;
        }
    }

    public interface IConnectionCallbacks
    {
        void OnConnected();
        void OnConnectedToMaster();
        void OnDisconnected(DisconnectCause cause);
    }

    public interface ILobbyCallbacks
    {
        void OnJoinedLobby();
        void OnLeftLobby();
        void OnRoomListUpdate(List<RoomInfo> roomList);
    }

    public interface IMatchmakingCallbacks
    {
        void OnCreatedRoom();
        void OnCreateRoomFailed(short returnCode, string message);
        void OnJoinedRoom();
        void OnJoinRoomFailed(short returnCode, string message);
        void OnJoinRandomFailed(short returnCode, string message);
        void OnLeftRoom();
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerLeftRoom(Player otherPlayer);
        void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged);
        void OnMasterClientSwitched(Player newMasterClient);
    }

    public interface IOnEventCallback { void OnEvent(EventData photonEvent); }
}
