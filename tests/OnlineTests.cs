/*
 * Drives the BuildBattleLobby scene through Photon: connecting, entering the lobby, creating and
 * joining rooms, the filtered room list and in-room chat, checking which screens show after each
 * step. A room's world is LevelCore with the chosen map scene also loaded; leaving returns to the
 * server screen, after which the helpers re-enter the lobby. The last test builds a FriendItem by
 * hand.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// GameObject.Find only finds active objects, so this tells whether a screen is showing.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    static void ToLobby()
    {
        Program.Start("BuildBattleLobby");
        Assert.True(Program.Click("Canvas/NotConnectedScreen/MultiplayerButton"));
        // The connecting screen is up right after the click; two frames later the server screen
        // has replaced it.
        Assert.True(Shown("Canvas/ConnectingToServerScreen"));
        Frames(2);
        Assert.True(Shown("Canvas/ServerScreen") && !Shown("Canvas/ConnectingToServerScreen") && !Shown("Canvas/NotConnectedScreen"));
        Program.Click("Canvas/ServerScreen/LobbyButton");
        Assert.True(Shown("Canvas/ConnectingToLobbyScreen"));
        Frames(2);
        Assert.True(Shown("Canvas/LobbyScreen") && !Shown("Canvas/ConnectingToLobbyScreen") && !Shown("Canvas/ServerScreen"));
    }

    // Creates a room with the map picked in the popup; the lobby shows its loading screen, then the room's world loads.
    static string CreateRoom(int map = 0)
    {
        Program.Click("Canvas/LobbyScreen/CreateRoomButton");
        // The room name is the one prefilled in the popup, read before the room is created.
        string name = Find<InputField>("Canvas/LobbyScreen/CreateRoomPopup/RoomNameInput").text;
        Find<Dropdown>("Canvas/LobbyScreen/CreateRoomPopup/MapDropDown").value = map;
        Program.Click("Canvas/LobbyScreen/CreateRoomPopup/CreateButton");
        Frames(1);
        Assert.Equal(name, PhotonNetwork.CurrentRoom.Name);
        Assert.True(Shown("Canvas/LoadingScreen") && MultiplayerManager.Instance);
        // The network player's clone appears once the room's world has loaded.
        Assert.True(FramesUntil(() => Shown("NetworkPlayer(Clone)")));
        return name;
    }

    static void Leave()
    {
        Program.Click("Canvas/LeaveButton");
        // Three frames to leave the room and drop the MultiplayerManager; the lobby is then
        // re-entered so the next step starts there.
        Frames(3);
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.False(MultiplayerManager.Instance);
        Assert.True(Shown("Canvas/ServerScreen") && !Shown("Canvas/LobbyScreen") && !Shown("Canvas/LoadingScreen"));
        Program.Click("Canvas/ServerScreen/LobbyButton");
        Frames(2);
    }

    static bool WorldLoaded(string map) => SceneManager.GetActiveScene().name == "LevelCore" && SceneManager.GetSceneByName(map).isLoaded;

    // A room created or picked from the list loads "LevelCore" with the room's map, where the network player spawns and
    // a place goes out as event 0; the world's leave button leaves the room and goes back to the lobby.
    [Fact]
    public void JoinedRoomLoadsItsMapOnlineAndLeavingGoesBackToTheLobby()
    {
        ToLobby();
        string name = CreateRoom(1);
        Assert.Matches("^Room[0-9]{6}$", name);
        // Map index 1 is SpaceWorld; the default index 0 gives BigWorld below.
        Assert.True(WorldLoaded("SpaceWorld") && !WorldLoaded("BigWorld"));
        Assert.NotNull(Object.FindObjectOfType<NetworkRootsManager>());
        // Waits, looks down, and taps Place twice through the touch controls.
        foreach (string line in new[] { "wait 10", "look 0 -40", "wait 5", "press TouchControls/Place", "lift TouchControls/Place", "wait 10", "press TouchControls/Place", "lift TouchControls/Place", "wait 5" })
            Program.Execute(line);
        // PhotonNetwork.Sent records raised events; a place must have gone out with code 0.
        Assert.Contains(PhotonNetwork.Sent, e => e.Code == 0);
        Leave();

        CreateRoom();
        Assert.True(WorldLoaded("BigWorld"));
        Leave();
        var content = GameObject.Find("Canvas/LobbyScreen/Content").transform;
        Assert.Equal(2, content.childCount);
        var row = content.GetChild(0).GetComponent<RoomRow>();
        Assert.Equal(name, row.RoomName.text);
        // After both rooms were left the count is 0, and the room has no player limit.
        Assert.Equal("0/∞", row.PlayersCount.text);
        Assert.Equal("SpaceWorld", row.MapName.text);
        // "#0" picks the first row, the SpaceWorld room, to join.
        Program.Click("Canvas/LobbyScreen/Content#0");
        Frames(1);
        Assert.Equal(name, PhotonNetwork.CurrentRoom.Name);
        Assert.Equal(1, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.True(MultiplayerManager.Instance);
        Assert.True(FramesUntil(() => Shown("NetworkPlayer(Clone)")));
        Assert.True(WorldLoaded("SpaceWorld") && !WorldLoaded("BigWorld"));
    }

    [Fact]
    public void RoomListShowsOnlyRoomsWhoseMpIsOne()
    {
        ToLobby();
        string name = CreateRoom();
        Leave();
        // Rooms made elsewhere (Build Battle's own, with the lobby's PhotonController put away) carry no mp=1 for the lobby.
        GameObject photon = GameObject.Find("PhotonController");
        photon.SetActive(false);
        // One room with mp set to 0 and one with no properties at all; neither may reach the lobby
        // list.
        PhotonNetwork.CreateRoom("battle", new RoomOptions { CustomRoomProperties = new Hashtable { { "mp", 0 }, { "map", "BattleWorld" } }, CustomRoomPropertiesForLobby = new[] { "mp", "map" } });
        Frames(2);
        PhotonNetwork.LeaveRoom();
        Frames(3);
        PhotonNetwork.CreateRoom("plain");
        Frames(2);
        PhotonNetwork.LeaveRoom();
        Frames(3);
        photon.SetActive(true);
        Program.Click("Canvas/ServerScreen/LobbyButton");
        Frames(2);
        var content = GameObject.Find("Canvas/LobbyScreen/Content").transform;
        Assert.Equal(1, content.childCount);
        Assert.Equal(name, content.GetChild(0).GetComponent<RoomRow>().RoomName.text);
    }

    [Fact]
    public void ChatLineSentAsEvent10ArrivesAndShows()
    {
        ToLobby();
        PhotonNetwork.NickName = "ann";
        CreateRoom();
        Program.Click("Canvas/ChatButton");
        var chat = Find<Chat>("Canvas/Chat");
        // Sending with an empty input adds nothing, as the single line later found in Messages
        // shows.
        Program.Click("Canvas/Chat/SendButton");
        Program.Type("Canvas/Chat/InputField", "hello all");
        Program.Click("Canvas/Chat/SendButton");
        Assert.Equal(string.Empty, chat.InputField.text);
        Frames(2);
        Assert.Equal("<color=blue><b>ann: </b></color>hello all\n", chat.Messages.text);
        Program.Click("Canvas/LeaveButton");
        Frames(1);
        Assert.False(chat.gameObject.activeSelf);
    }

    [Fact]
    public void FriendItemShowsChatStatusAndHealth()
    {
        var go = new GameObject("friend");
        // Kept inactive while its labels are assigned, so activation finds them; activation clears
        // the old health text.
        go.SetActive(false);
        var friend = go.AddComponent<FriendItem>();
        friend.NameLabel = go.AddComponent<Text>();
        friend.StatusLabel = new GameObject("status").AddComponent<Text>();
        friend.Health = new GameObject("health").AddComponent<Text>();
        friend.Health.text = "old";
        go.SetActive(true);
        Assert.Equal(string.Empty, friend.Health.text);
        // Status 3 shows Away, and the "hp" entry's value shows as a percent.
        friend.OnFriendStatusUpdate(3, true, new[] { "hp", "75" });
        Assert.Equal("Away", friend.StatusLabel.text);
        Assert.Equal("75%", friend.Health.text);
        // Status 0 while offline shows Offline, with null data accepted.
        friend.OnFriendStatusUpdate(0, false, null);
        Assert.Equal("Offline", friend.StatusLabel.text);
    }
}
