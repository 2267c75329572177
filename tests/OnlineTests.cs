using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    static bool Shown(string path) => GameObject.Find(path) != null;

    static void ToLobby()
    {
        Program.Start("BuildBattleLobby");
        Assert.True(Program.Click("Canvas/NotConnectedScreen/MultiplayerButton"));
        Assert.True(Shown("Canvas/ConnectingToServerScreen"));
        Frames(2);
        Assert.True(Shown("Canvas/ServerScreen") && !Shown("Canvas/ConnectingToServerScreen") && !Shown("Canvas/NotConnectedScreen"));
        Program.Click("Canvas/ServerScreen/LobbyButton");
        Assert.True(Shown("Canvas/ConnectingToLobbyScreen"));
        Frames(2);
        Assert.True(Shown("Canvas/LobbyScreen") && !Shown("Canvas/ConnectingToLobbyScreen") && !Shown("Canvas/ServerScreen"));
    }

    static string CreateRoom()
    {
        Program.Click("Canvas/LobbyScreen/CreateRoomButton");
        string name = Find<InputField>("Canvas/LobbyScreen/CreateRoomPopup/RoomNameInput").text;
        Program.Click("Canvas/LobbyScreen/CreateRoomPopup/CreateButton");
        Frames(2);
        return name;
    }

    [Fact]
    public void LobbyConnectsCreatesListsJoinsAndLeavesWithTheScreensFollowing()
    {
        ToLobby();
        string name = CreateRoom();
        Assert.Matches("^Room[0-9]{6}$", name);
        Assert.Equal(name, PhotonNetwork.CurrentRoom.Name);
        Assert.True(Shown("Canvas/LoadingScreen"));
        Assert.True(MultiplayerManager.Instance);

        Program.Click("Canvas/LoadingScreen/LeaveButton");
        Frames(3);
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.False(MultiplayerManager.Instance);
        Assert.True(Shown("Canvas/ServerScreen") && !Shown("Canvas/LobbyScreen"));

        Program.Click("Canvas/ServerScreen/LobbyButton");
        Frames(2);
        var row = Find<RoomRow>("Canvas/LobbyScreen/Content/RoomRow(Clone)");
        Assert.Equal(name, row.RoomName.text);
        Assert.Equal("0/∞", row.PlayersCount.text);
        Assert.Equal("BigWorld", row.MapName.text);
        Program.Click("Canvas/LobbyScreen/Content/RoomRow(Clone)");
        Frames(2);
        Assert.Equal(name, PhotonNetwork.CurrentRoom.Name);
        Assert.Equal(1, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.True(MultiplayerManager.Instance);
    }

    [Fact]
    public void RoomListShowsOnlyRoomsWhoseMpIsOne()
    {
        ToLobby();
        string name = CreateRoom();
        Program.Click("Canvas/LoadingScreen/LeaveButton");
        Frames(3);
        // Rooms made elsewhere (Build Battle's own) carry no mp=1 for the lobby.
        PhotonNetwork.CreateRoom("battle", new RoomOptions { CustomRoomProperties = new Hashtable { { "mp", 0 }, { "map", "BattleWorld" } }, CustomRoomPropertiesForLobby = new[] { "mp", "map" } });
        Frames(2);
        PhotonNetwork.LeaveRoom();
        Frames(3);
        PhotonNetwork.CreateRoom("plain");
        Frames(2);
        PhotonNetwork.LeaveRoom();
        Frames(3);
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
        Program.Click("Canvas/LoadingScreen/ChatButton");
        var chat = Find<Chat>("Canvas/LoadingScreen/Chat");
        Program.Click("Canvas/LoadingScreen/Chat/SendButton");
        Program.Type("Canvas/LoadingScreen/Chat/InputField", "hello all");
        Program.Click("Canvas/LoadingScreen/Chat/SendButton");
        Assert.Equal(string.Empty, chat.InputField.text);
        Frames(2);
        Assert.Equal("<color=blue><b>ann: </b></color>hello all\n", chat.Messages.text);
        Program.Click("Canvas/LoadingScreen/LeaveButton");
        Frames(3);
        Assert.False(chat.gameObject.activeSelf);
    }

    [Fact]
    public void FriendItemShowsChatStatusAndHealth()
    {
        var go = new GameObject("friend");
        go.SetActive(false);
        var friend = go.AddComponent<FriendItem>();
        friend.NameLabel = go.AddComponent<Text>();
        friend.StatusLabel = new GameObject("status").AddComponent<Text>();
        friend.Health = new GameObject("health").AddComponent<Text>();
        friend.Health.text = "old";
        go.SetActive(true);
        Assert.Equal(string.Empty, friend.Health.text);
        friend.OnFriendStatusUpdate(3, true, new[] { "hp", "75" });
        Assert.Equal("Away", friend.StatusLabel.text);
        Assert.Equal("75%", friend.Health.text);
        friend.OnFriendStatusUpdate(0, false, null);
        Assert.Equal("Offline", friend.StatusLabel.text);
    }
}
