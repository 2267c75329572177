/*
 * Runs one online build-battle match over Photon: it connects, joins the lobby, joins or creates a
 * room tagged "bb", and waits until the room is full. It then loads the battle scene and counts
 * down the build time, after which every client uploads its level. Each build is reviewed in turn
 * while the others vote, and the master client finally broadcasts a ranked result list. The master
 * client drives every phase with timer coroutines and raises events to all receivers, itself
 * included. Every client, the master too, applies those events in OnEvent, so _builds, _players
 * and _state hold the same data on each client. If the master leaves, OnMasterClientSwitched
 * restarts the current phase's timer on the new master.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class BuildBattleManager : MonoBehaviourPunCallbacks, IOnEventCallback
{
    /// <summary>
    /// The local phase of the match; OnSceneLoaded, the UploadingBuilds event, UploadTimerPlaying,
    /// OnMasterClientSwitched, UpdateWaitingStatus and OnBattleError each check it before acting.
    /// </summary>
    private enum GameState
    {
        NoGame,
        Connecting,
        JoiningLobby,
        InLobby,
        JoiningRoom,
        CreatingRoom,
        InRoom,
        WaitingForPlayers,
        LoadingMap,
        Building,
        UploadingBuilds,
        Viewing,
        Results,
        Cancel
    }

    /// <summary>
    /// Each member is cast to byte and sent as the Photon event code, so its position fixes the
    /// code on the wire; reordering members changes which OnEvent case every receiver runs.
    /// </summary>
    public enum EventCode
    {
        Timer,
        UploadingBuilds,
        BuildUploaded,
        DownloadingBuilds,
        ReviewBuild,
        Vote,
        Results,
        BeforeNextReview,
        Theme,
        LoadMap,
        Message
    }

    // singleton
    public static BuildBattleManager Instance;

    /// <summary>
    /// Shown only while the "BattleWorld" scene is loaded; OnSceneLoaded toggles it on every scene
    /// load.
    /// </summary>
    public GameObject BattleUI;

    public Text ThemeText;
    public Text TimerText;
    public Text PlayersCountText;
    public Text BigTimerText;
    public Text WinnerText;
    public Text BuiltByPlayer;
    public Text ResultsText;

    public GameObject VoteButtons;
    /// <summary>
    /// Index i is the button for vote index i; HighlightVoteButton colours the matching image, and
    /// OnVoteButtonClicked sends i + 1.
    /// </summary>
    public List<Image> Buttons = new List<Image>();

    public GameObject DisconnectedPanel;

    public GameObject ExitButton;

    public Chat Chat;
    
    public AudioClip StartSound;
    public AudioClip StopSound;
    public AudioClip YouWonSound;
    public AudioClip YouLostSound;

    public AudioClip FirstPlaceSound;
    public AudioClip SecondPlaceSound;
    public AudioClip ThirdPlaceSound;

    public AudioClip WinnerSound;
    public AudioClip LoserSound;

    public AudioClip EndSound;
    
    public AudioClip ChatMessageSound;

    public AudioSource AudioSource;
    
    /// <summary>
    /// On the master this is the countdown that BuildTimerPlaying decrements; on every client each
    /// Timer event overwrites it, so a new master can continue the count from the last value it
    /// received.
    /// </summary>
    public int LeftTime = 0;

    /// <summary>
    /// Durations in seconds; BuildTime seeds LeftTime, UploadTime is one wait, and ReviewTime is
    /// the number of one-second ticks per build.
    /// </summary>
    public int BuildTime = 20;
    public int UploadTime = 20;
    public int ReviewTime = 20;

    /// <summary>
    /// Serves two purposes: index DefaultVote - 1 is highlighted when a review starts, and
    /// ShowResults fills in DefaultVote for any vote a player never cast.
    /// </summary>
    public int DefaultVote = 5;

    /// <summary>
    /// Becomes the room's MaxPlayers and the JoinRandomRoom size filter; the match starts once
    /// PlayerCount reaches it.
    /// </summary>
    public int PlayersToPlay = 1;

    public List<string> Themes = new List<string>{ "Car" };

    /// <summary>
    /// Maps a theme word to its display text; Translate shows words without an entry unchanged.
    /// </summary>
    public Dictionary<string, string> Translation = new Dictionary<string, string>();

    // ui status callbacks
    private System.Action<string> _status = msg => { };
    private System.Action<string> _debug = msg => { };

    /// <summary>
    /// The latest room list from the lobby; JoinOrCreateRoom only checks whether it is empty.
    /// </summary>
    private List<RoomInfo> _rooms = new List<RoomInfo>();

    private GameState _state = GameState.NoGame;

    /// <summary>
    /// The retry budget for OnJoinRoomFailed; the counter is reset in FindGameClicked.
    /// </summary>
    private int _maxConnectTries = 5;
    private int _connectCount = 0;

    /// <summary>
    /// Keyed by the actor number of the player who uploaded; filled on every client from
    /// BuildUploaded events.
    /// </summary>
    private Dictionary<int, PlayerBuild> _builds = new Dictionary<int, PlayerBuild>();

    /// <summary>
    /// A snapshot of the room's players by actor number, taken in LoadMap; nickname lookups for
    /// reviews, results and chat depend on it.
    /// </summary>
    private Dictionary<int, Player> _players = new Dictionary<int, Player>();

    /// <summary>
    /// Actor numbers in final ranking order, appended from the Results event.
    /// </summary>
    private List<int> _results = new List<int>();

    /// <summary>
    /// The actor number whose build is shown now, set by the ReviewBuild event; incoming votes and
    /// AfterReview are attributed to it.
    /// </summary>
    private int _currentReviewPlayerNumber = 0;

    /// <summary>
    /// Holds the upload-deadline coroutine so the BuildUploaded handler can stop it once every
    /// player's build has arrived.
    /// </summary>
    private Coroutine _reviewRoutine;
    private Coroutine _nextReviewRoutine;

    private class PlayerBuild
    {
        public int PlayerID;
        public string Url;
        /// <summary>
        /// Set by AfterReview once this build's review slot ends; NextOrResults picks the first
        /// build still false.
        /// </summary>
        public bool AllReviewsIn;
        /// <summary>
        /// Points accumulated in ShowResults on the master; the Results event sets it to the
        /// broadcast value on every client.
        /// </summary>
        public int TotalReview;
        /// <summary>
        /// Votes cast by this build's owner, keyed by the actor number of the build they voted on,
        /// not votes received.
        /// </summary>
        public Dictionary<int, int> Reviews = new Dictionary<int, int>();
    }

    /// <summary>
    /// A pairing of a voted-on player and the vote given, built in ShowResults only to sort one
    /// voter's votes.
    /// </summary>
    public class VoteScore
    {
        public int PlayerID;
        public int Vote;
    }

    /// <summary>
    /// The first instance becomes Instance and survives scene loads; any later copy destroys its
    /// own GameObject, so one manager persists.
    /// </summary>
    private void Awake()
    {
        Debug.Log("battle manager awake");
        
        if (Instance)
        {
            Debug.Log("destroy battle manager");
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public override void OnEnable()
    {
        // MonoBehaviourPunCallbacks registers for Photon callbacks in its OnEnable, so the base
        // call must stay.
        base.OnEnable();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Entering "BattleWorld" while LoadingMap is the single transition into Building; other scene
    /// loads only toggle the battle UI.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log(loadSceneMode);
        
        BattleUI.SetActive(scene.name == "BattleWorld");

        if (scene.name == "BattleWorld" && _state == GameState.LoadingMap)
        {
            _state = GameState.Building;

            SetCustomCallbacks();

            // Resumes the queue paused in JoinBattleRoom, so events held during the scene load are
            // delivered only now that the battle UI exists.
            PhotonNetwork.IsMessageQueueRunning = true;

            if (PhotonNetwork.IsMasterClient)
            {
                // Closes and hides the room so no player can join once building has started.
                PhotonNetwork.CurrentRoom.IsOpen = false;
                PhotonNetwork.CurrentRoom.IsVisible = false;

                LeftTime = BuildTime;

                ThemeEvent();

                // Clears any earlier timer so only one build countdown runs on the master.
                StopAllCoroutines();
                StartCoroutine(BuildTimerPlaying());
            }
        }
    }

    public void ResetCallbacks()
    {
        _debug = msg => { };
        _status = msg => { };
    }

    private void ThemeEvent()
    {
        // Random.Range with ints excludes the maximum, so the index is 0..Count-1; Themes must
        // hold at least one entry or the index throws.
        string theme = Themes[Random.Range(0, Themes.Count)];
        PhotonNetwork.RaiseEvent( (byte) EventCode.Theme, theme, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }

    /// <summary>
    /// Sent to All so the master's own OnEvent updates its timer UI the same way as everyone
    /// else's.
    /// </summary>
    private void SendTimer(int time)
    {
        PhotonNetwork.RaiseEvent ((byte) EventCode.Timer,
                                time,
                                new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                SendOptions.SendReliable);
    }

    /// <summary>
    /// vote is the zero-based button index and is sent as vote + 1, e.g. button 4 sends 5, which is
    /// the value DefaultVote 5 stands for when highlighted at index 4.
    /// </summary>
    public void OnVoteButtonClicked(int vote)
    {
        HighlightVoteButton(vote);

        PhotonNetwork.RaiseEvent ((byte) EventCode.Vote,
                                (byte)(vote + 1),
                                new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                SendOptions.SendReliable);
    }

    public void OnExitClicked()
    {
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("BuildBattleLobby");
    }

    /// <summary>
    /// Only the button whose index equals vote turns green; an index outside the list leaves every
    /// button white.
    /// </summary>
    private void HighlightVoteButton(int vote)
    {
        for (int i = 0; i < Buttons.Count; i++)
        {
            Image button = Buttons[i];
            button.color = i == vote ? Color.green : Color.white;
        }
    }

    /// <summary>
    /// The master ticks once per second, broadcasting the remaining time; with BuildTime 20 it
    /// sends 19 down to 1, then 0 after twenty seconds together with UploadingBuilds, and then
    /// starts the upload deadline. The loop ends if this client is no longer master, and the new
    /// master restarts it from its own LeftTime.
    /// </summary>
    private IEnumerator BuildTimerPlaying()
    {
        Debug.Log("start build timer");
        // Waits one frame before the first one-second wait begins.
        yield return null;

        do
        {
            yield return new WaitForSeconds(1);

            LeftTime--;
            if (LeftTime > 0)
            {
                Debug.Log("on timer");
                SendTimer(LeftTime);
            }
            else if (LeftTime == 0)
            {
                SendTimer(LeftTime);
                Debug.Log("building time over");

                PhotonNetwork.RaiseEvent ((byte) EventCode.UploadingBuilds,
                                        null,
                                        new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                        SendOptions.SendReliable);
                _reviewRoutine = StartCoroutine(UploadTimerPlaying());
                yield break;
            }
        }
        while (PhotonNetwork.IsMasterClient);
    }

    /// <summary>
    /// The upload deadline: reviewing starts with whatever builds have arrived, unless the
    /// ReviewBuild event has already moved _state on because every build arrived early.
    /// </summary>
    private IEnumerator UploadTimerPlaying()
    {
        yield return new WaitForSeconds(UploadTime);
        Debug.Log("upload time over");
        if (PhotonNetwork.IsMasterClient)
        {
            if (_state == GameState.UploadingBuilds)
            {
                Debug.Log("upload time over and nextreview");
                StartReviewing();
            }
        }
    }

    /// <summary>
    /// Sends ReviewTime - 1 straight away and counts down to 0; with ReviewTime 20, 0 is sent after
    /// nineteen seconds, then one more second passes before AfterReview. A client that stops being
    /// master quits without advancing.
    /// </summary>
    private IEnumerator ReviewTimerPlaying()
    {
        for (int i = 0; i < ReviewTime; i++)
        {
            SendTimer(ReviewTime - i - 1);
            yield return new WaitForSeconds(1);

            if (!PhotonNetwork.IsMasterClient)
            {
                yield break;
            }
        }

        Debug.Log("review time over");
        StartCoroutine(AfterReview());
    }

    /// <summary>
    /// Everyone is shown the build's author for five seconds; after that the master marks the build
    /// done and picks the next one or the results.
    /// </summary>
    private IEnumerator AfterReview()
    {
        PhotonNetwork.RaiseEvent ((byte) EventCode.BeforeNextReview,
                                null,
                                new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                SendOptions.SendReliable);
        yield return new WaitForSeconds(5);

        if (PhotonNetwork.IsMasterClient)
        {
            _builds[_currentReviewPlayerNumber].AllReviewsIn = true;
            NextOrResults();
        }
    }

    /// <summary>
    /// Gives the results five seconds on screen before the interstitial.
    /// </summary>
    private IEnumerator ShowResultsAd()
    {
        // show results for 5 seconds
        yield return new WaitForSeconds(5);

        AnalyticsLogger.LogAnalyticsEvent("build battle results ad");
        AdManager.ShowInterstitial();
    }

    /// <summary>
    /// Needs _currentReviewPlayerNumber to be in _players, which LoadMap filled.
    /// </summary>
    private void ShowBuiltBy()
    {
        BuiltByPlayer.text = Localize("Built by ") + _players[_currentReviewPlayerNumber].NickName;
        BuiltByPlayer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Every client runs every case, the sender included, because each event in this class is
    /// raised with ReceiverGroup.All.
    /// </summary>
    public void OnEvent(EventData photonEvent)
    {
        switch (photonEvent.Code)
        {
                case (byte) EventCode.Timer:
                                LeftTime = (int) photonEvent.CustomData;
                                TimerText.text = "Time Left: " + TimeFormatter.FormatSeconds(LeftTime);
                                BigTimerText.text = LeftTime.ToString();
                                if (LeftTime == 0)
                                {
                                    BigTimerText.text = "Time is up";
                                }

                                // The big timer is visible only for values below 10, so from 9
                                // down to "Time is up".
                                BigTimerText.gameObject.SetActive(LeftTime < 10);

                                if (LeftTime == 0)
                                {
                                    PlaySounds(StopSound, EndSound);
                                }
                                break;

                case (byte) EventCode.UploadingBuilds:
                                // The Building check limits each client to one save and upload;
                                // success raises BuildUploaded with the returned URL, and failure
                                // disconnects through OnUploadError.
                                if (_state == GameState.Building)
                                {
                                    _state = GameState.UploadingBuilds;
                                    string path = LevelSaver.Instance.SaveLegacyLevel();
                                    
                                    StartCoroutine(NetworkCoroutines.UploadFile(path, OnBuildUploaded, OnUploadError));
                                }
                                break;

                case (byte) EventCode.BuildUploaded:
                                PlayerBuild data = new PlayerBuild
                                {
                                    PlayerID = photonEvent.Sender,
                                    Url = (string) photonEvent.CustomData,
                                    AllReviewsIn = false
                                };
                                // A second upload from the same sender replaces the first entry
                                // rather than adding one.
                                _builds[photonEvent.Sender] = data;

                                Debug.Log($"build uploaded: {data.Url}");

                                if (PhotonNetwork.IsMasterClient)
                                {
                                    Debug.Log($"builds count: {_builds.Count}");
                                    Debug.Log($"current state: {_state}");
                                    // Once as many builds as the players snapshot from LoadMap
                                    // have arrived, the deadline is cancelled and reviewing starts
                                    // early.
                                    if (_builds.Count == _players.Count && _state == GameState.UploadingBuilds)
                                    {
                                        StopCoroutine(_reviewRoutine);
                                        Debug.Log("start reviewing");
                                        StartReviewing();
                                    }
                                }
                                else
                                {
                                    Debug.Log("not master");
                                }
                                break;

                case (byte) EventCode.ReviewBuild:
                    
                                _state = GameState.Viewing;
                                BuiltByPlayer.gameObject.SetActive(false);
                                VoteButtons.SetActive(true);
                                // Button indices are zero-based while sent votes are shifted by
                                // one, hence DefaultVote - 1.
                                HighlightVoteButton(DefaultVote - 1);

                                _currentReviewPlayerNumber = (int) photonEvent.CustomData;

                                string turl = _builds[_currentReviewPlayerNumber].Url;
                    
                                // The author gets no vote buttons and sees a "(you)" label
                                // instead.
                                if (PhotonNetwork.LocalPlayer.ActorNumber == _currentReviewPlayerNumber)
                                {
                                    VoteButtons.SetActive(false);
                                    ShowBuiltBy();
                                    
                                    BuiltByPlayer.text += " (you)";
                                }

                                Debug.Log($"load save {turl}");
                                LevelSaver.Instance.LoadLevelCoroutineAlt(turl, this);
                                break;

                case (byte) EventCode.Vote:
                                var vote = (byte) photonEvent.CustomData;
                                int player = photonEvent.Sender;
                                // The vote goes into the voter's own build entry under the build
                                // now under review, so the voter must already have a build in
                                // _builds; a repeated vote overwrites.
                                _builds[player].Reviews[_currentReviewPlayerNumber] = vote;
                                break;

                // show results
                case (byte) EventCode.Results:
                                _state = GameState.Results;
                                BigTimerText.gameObject.SetActive(false);

                                ExitButton.SetActive(true);
                                VoteButtons.SetActive(false);

                                // A flat array of [actor, score, actor, score, ...] sorted by
                                // score, highest first, so indexes 0, 2 and 4 are first, second
                                // and third place.
                                var results = (int[]) photonEvent.CustomData;
                                for (int i = 0; i < results.Length; i += 2)
                                {
                                    _results.Add(results[i]);
                                    _builds[results[i]].TotalReview = results[i + 1];

                                    ResultsText.text += $"{_players[results[i]].NickName} - {results[i + 1]}\n";
                                }

                                Debug.Log($"winner: {_builds[results[0]].TotalReview} url: {_builds[results[0]].Url}");
                                WinnerText.text = Localize("winner is ") + _players[results[0]].NickName;
                                WinnerText.gameObject.SetActive(true);
                                BuiltByPlayer.gameObject.SetActive(false);

                                if (results[0] == PhotonNetwork.LocalPlayer.ActorNumber)
                                {
                                    // With several clips, PlaySounds picks one of them at random.
                                    PlaySounds(YouWonSound, WinnerSound, FirstPlaceSound);
                                }
                                // second place
                                else if (results.Length > 2 && results[2] == PhotonNetwork.LocalPlayer.ActorNumber)
                                {
                                    PlaySounds(SecondPlaceSound);
                                }
                                // third place
                                else if (results.Length > 4 && results[4] == PhotonNetwork.LocalPlayer.ActorNumber)
                                {
                                    PlaySounds(ThirdPlaceSound);
                                }
                                else
                                {
                                    PlaySounds(YouLostSound, LoserSound);
                                }

                                // Every client ends by loading the winning build.
                                LevelSaver.Instance.LoadLevelCoroutineAlt(_builds[results[0]].Url, this);
                                StartCoroutine(ShowResultsAd());
                                break;

                case (byte) EventCode.BeforeNextReview:
                                ShowBuiltBy();
                                VoteButtons.SetActive(false);
                                break;

                // theme
                case (byte) EventCode.Theme:
                                string theme = (string) photonEvent.CustomData;
                                // Replaces the name set in JoinBattleRoom with theme, actor
                                // number, sanitized nickname and a UTC timestamp, because the
                                // theme is known only now.
                                LevelSaver.Instance.SaveName = $"bb-{theme}{PhotonNetwork.LocalPlayer.ActorNumber}{SanitizeNickname(PhotonNetwork.LocalPlayer.NickName)}{System.DateTime.UtcNow.ToString("yyyyMMddHHmmss")}";

                                ThemeText.text = Localize("theme") + ": " + Translate(theme);
                                PlaySounds(StartSound);
                                break;

                // load map
                case (byte) EventCode.LoadMap:
                                LoadMap();
                                break;

                // chat
                case (byte) EventCode.Message:
                                string msg = (string) photonEvent.CustomData;
                                // The sender must be in the _players snapshot for its nickname
                                // lookup.
                                Chat.OnMessageArrived(_players[photonEvent.Sender].NickName, msg);
                                PlaySounds(ChatMessageSound);
                                break;
        }
    }

    /// <summary>
    /// Snapshots every room member before the scene changes, since reviews and results later look
    /// up nicknames by actor number.
    /// </summary>
    private void LoadMap()
    {
        _state = GameState.LoadingMap;

        var players = PhotonNetwork.CurrentRoom.Players;
        foreach( var p in players )
        {
            _players[p.Value.ActorNumber] = p.Value;
        }
        PlayersCountText.text = $"Players: {PhotonNetwork.CurrentRoom.PlayerCount}";

        JoinBattleRoom();
    }

    private void JoinBattleRoom()
    {
        SceneLoader.SetCurrentWorld("BattleWorld");

        LevelSaver.Instance.SaveName = $"buildbattle{System.DateTime.UtcNow.ToFileTime()}-{PhotonNetwork.LocalPlayer.ActorNumber.ToString()}";

        // Pauses incoming Photon messages so events raised during the scene load wait until
        // OnSceneLoaded resumes the queue.
        PhotonNetwork.IsMessageQueueRunning = false;
        SceneLoader.StartCurrentWorld(this);
    }

    private string SanitizeNickname(string nickname)
    {
        // Every character outside letters, digits, space, apostrophe, period and @ becomes "X",
        // and outer spaces are trimmed; "Bob#1 " becomes "BobX1".
        string sanitizedUserId = Regex.Replace(nickname, "[^a-zA-Z 0-9'.@]", "X").Trim();
        return sanitizedUserId;
    }

    /// <summary>
    /// Returns the text unchanged.
    /// </summary>
    private string Localize(string text)
    {
        return text;
    }

    private string Translate(string word)
    {
        if (Translation.ContainsKey(word))
        {
            return Translation[word];
        }
        return word;
    }

    // upload callbacks

    private void OnBuildUploaded(string url)
    {
        // Upload success callback: broadcasts the URL so every client records this player's build
        // under the sender's actor number.
        Debug.Log(url);
        PhotonNetwork.RaiseEvent ((byte)EventCode.BuildUploaded,
                                url,
                                new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                SendOptions.SendReliable);
    }

    /// <summary>
    /// An upload failure ends the session by disconnecting.
    /// </summary>
    private void OnUploadError(string err)
    {
        PhotonNetwork.Disconnect();
        Debug.Log("something went wrong uploading your build");
    }

    /// <summary>
    /// After SetCustomCallbacks this is _debug, so OnDisconnected lands here; in Results a
    /// disconnect comes from leaving, otherwise the panel is shown and a player still building
    /// keeps a local save.
    /// </summary>
    private void OnBattleError(string err)
    {
        if (_state == GameState.Results)
        {
            Debug.Log("disconnected after exit click?");
        }
        else
        {
            Debug.Log("error: " + err);
            DisconnectedPanel.SetActive(true);
            if (_state == GameState.Building)
            {
                LevelSaver.Instance.SaveLegacyLevel();
            }
        }
    }

    // pun callbacks

    public override void OnConnectedToMaster()
    {
        Debug.Log("connected to master");
        _state = GameState.JoiningLobby;
        _status($"server {PhotonNetwork.ServerAddress}");

        // Joining the lobby is skipped while the client is already disconnecting.
        if (PhotonNetwork.NetworkClientState == ClientState.Disconnecting)
        {
            _debug("state disconnecting");
        }
        else
        {
            PhotonNetwork.JoinLobby();
        }
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("on joined lobby");
        _state = GameState.InLobby;
        _status("connected to lobby");
        _status($"players {PhotonNetwork.CountOfPlayers}");
    }

    /// <summary>
    /// Each room list update tries to join or create a room, as long as the client is not already
    /// in one.
    /// </summary>
    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        Debug.Log("on room list update");
        _rooms = roomList;
        if (PhotonNetwork.CurrentRoom == null)
        {
            JoinOrCreateRoom();
        }
    }

    /// <summary>
    /// Each client keeps _builds, LeftTime and _state from events, which lets the new master resume
    /// the current phase: the build countdown continues from LeftTime, and the upload deadline
    /// starts again in full.
    /// </summary>
    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        Debug.Log("on master client switched");
        switch (_state)
        {
            // Only the master can apply MaxPlayers, so the new master sets it again.
            case GameState.WaitingForPlayers:
                _status($"waiting for players: {PhotonNetwork.CurrentRoom.PlayerCount}/{PlayersToPlay} MC switched");
                if (PhotonNetwork.IsMasterClient)
                {
                    PhotonNetwork.CurrentRoom.MaxPlayers = (byte)PlayersToPlay;
                }
                break;

            case GameState.LoadingMap:
                break;

            case GameState.Building:
                StopAllCoroutines();
                if (PhotonNetwork.IsMasterClient)
                {
                    StartCoroutine(BuildTimerPlaying());
                }
                break;

            case GameState.UploadingBuilds:
                StopAllCoroutines();
                if (PhotonNetwork.IsMasterClient)
                {
                    StartCoroutine(UploadTimerPlaying());
                }
                break;

            case GameState.Viewing:
                StopAllCoroutines();
                // Picks the first build in _builds not yet marked done, which may show the build
                // already under review again with a new timer.
                if (PhotonNetwork.IsMasterClient)
                {
                    NextOrResults();
                }
                break;
        }
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        _debug($"disconnected: {cause.ToString()}");
        // Stops timers locally; the message is routed to OnBattleError once the battle callbacks
        // are set.
        StopAllCoroutines();
    }

    // gui callbacks

    public void FindGameClicked(System.Action<string> status, System.Action<string> debug)
    {
        // Prepares a fresh match: it installs the UI callbacks, clears builds, players, results
        // and texts, hides the battle widgets, then connects or disconnects an existing
        // connection.
        _status = status;
        _debug = debug;

        _state = GameState.Connecting;
        _connectCount = 0;

        // reset play data
        _builds.Clear();
        _players.Clear();
        _results.Clear();
        ResultsText.text = string.Empty;
        TimerText.text = string.Empty;
        BigTimerText.text = string.Empty;
        ThemeText.text = string.Empty;

        VoteButtons.SetActive(false);
        WinnerText.gameObject.SetActive(false);
        BigTimerText.gameObject.SetActive(false);
        BuiltByPlayer.gameObject.SetActive(false);
        ExitButton.SetActive(false);

        DisconnectedPanel.SetActive(false);

        LevelSaver.Instance.HasUnsavedChanges = false;

        PhotonNetwork.NickName = PlayerPrefs.GetString("nickname", string.Empty);

        if (!PhotonNetwork.IsConnectedAndReady)
        {
            PhotonNetwork.QuickResends = 10;
            PhotonNetwork.ConnectUsingSettings();
        }
        else
        {
            PhotonNetwork.Disconnect();
            _debug("reconnect");
        }
    }

    public void Cancel()
    {
        _state = GameState.Cancel;
        PhotonNetwork.Disconnect();
    }

    public void OnDisconnectedOkay()
    {
        SceneManager.LoadScene("BuildBattleLobby");
    }

    /// <summary>
    /// A non-empty room list leads to JoinRandomRoom filtered by bb = 1 and the PlayersToPlay size.
    /// Otherwise a room is created with bb listed in the lobby so that later clients' filter
    /// matches it.
    /// </summary>
    private void JoinOrCreateRoom()
    {
        if (_rooms.Count > 0)
        {
            _state = GameState.JoiningRoom;
            var expectedCustomRoomPropertiesForLobby = new Hashtable { { "bb", 1 } };
            PhotonNetwork.JoinRandomRoom(expectedCustomRoomPropertiesForLobby, (byte)PlayersToPlay);
            _status("joining game");
        }
        else
        {
            _state = GameState.CreatingRoom;
            var options = new RoomOptions { CustomRoomPropertiesForLobby = new string[] { "bb" } };

            options.CustomRoomProperties = new Hashtable { { "bb", 1 } };
            PhotonNetwork.CreateRoom($"battle{System.DateTime.UtcNow}", options);
            _status("creating game");
        }
    }

    /// <summary>
    /// Each failure counts toward _maxConnectTries; with 5, the fifth failure stops retrying and
    /// reports through _debug.
    /// </summary>
    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        Debug.Log($"join room failed: {returnCode} : {message}");
        _status("failed to join a room. Trying again.");
        _connectCount++;

        if (_connectCount < _maxConnectTries)
        {
            JoinOrCreateRoom();
        }
        else
        {
            _debug("failed to join a room");
        }
    }

    /// <summary>
    /// Clearing the room list makes the retry create a room instead of joining again.
    /// </summary>
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        _rooms = new List<RoomInfo>();
        OnJoinRoomFailed(returnCode, message);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("joined room: " + PhotonNetwork.CurrentRoom.Name);
        _state = GameState.WaitingForPlayers;
        UpdateWaitingStatus();

        // The room creator is master and sets the size; with PlayersToPlay 1 CheckReadyToStart
        // starts the match at once.
        if (PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.CurrentRoom.MaxPlayers = (byte)PlayersToPlay;
        }

        if (PhotonNetwork.IsMasterClient)
        {
            CheckReadyToStart();
        }
        
        // clear chat
        Chat.Clear();
        Chat.gameObject.SetActive(false);
    }

    private void UpdateWaitingStatus()
    {
        // Status updates are shown only while waiting.
        if (_state != GameState.WaitingForPlayers)
        {
            return;
        }

        _status($"waiting for players: {PhotonNetwork.CurrentRoom.PlayerCount}/{PlayersToPlay}");
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        UpdateWaitingStatus();

        if (PhotonNetwork.IsMasterClient)
        {
            CheckReadyToStart();
        }

        PlayersCountText.text = $"Players: {PhotonNetwork.CurrentRoom.PlayerCount}";
    }

    public override void OnPlayerLeftRoom(Player leavingPlayer)
    {
        UpdateWaitingStatus();

        if (PhotonNetwork.IsMasterClient)
        {
            CheckReadyToStart();
        }

        PlayersCountText.text = $"Players: {PhotonNetwork.CurrentRoom.PlayerCount}";
    }

    private void StartReviewing()
    {
        NextOrResults();
    }

    /// <summary>
    /// Walks _builds and broadcasts a review for the first build not marked done, starting its
    /// timer; when every build is done it computes and broadcasts the results.
    /// </summary>
    private void NextOrResults()
    {
        foreach( var kvp in _builds )
        {
            if( !kvp.Value.AllReviewsIn )
            {
                ShowReview(kvp.Key);
                _nextReviewRoutine = StartCoroutine(ReviewTimerPlaying());
                return;
            }
        }
        ShowResults();
    }

    private void ShowReview(int playerID)
    {
        PhotonNetwork.RaiseEvent ((byte)EventCode.ReviewBuild,
                                playerID,
                                new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                SendOptions.SendReliable);
    }

    private void ShowResults()
    {
        Debug.Log("calculate results");

        // Each player's votes become a ranking: for each build owner, the other players' builds
        // are sorted by the vote given, lowest first, and earn 1, 2, 3 points. If A voted B 7 and
        // C 3, C gains 1 and B gains 2; a vote never cast counts as DefaultVote.
        foreach (var reviewedPlayer in _builds)
        {
            List<VoteScore> voteScores = new List<VoteScore>();
            foreach (var buildData2 in _builds)
            {
                // don't review self
                if (reviewedPlayer.Key == buildData2.Key)
                {
                    continue;
                }

                if (!reviewedPlayer.Value.Reviews.ContainsKey(buildData2.Key))
                {
                    reviewedPlayer.Value.Reviews[buildData2.Key] = DefaultVote;
                }

                VoteScore voteScore = new VoteScore { PlayerID = buildData2.Key, Vote = reviewedPlayer.Value.Reviews[buildData2.Key] };
                voteScores.Add(voteScore);
            }
            // OrderBy is stable, so tied votes keep _builds order and still get different points.
            var sorted = voteScores.OrderBy(r => r.Vote);
            
            int value = 1;
            foreach (var result in sorted)
            {
                _builds[result.PlayerID].TotalReview += value;
                value++;
            }
        }
        var buildData = new List<PlayerBuild>();
        foreach( var kvp in _builds )
        {
            buildData.Add(kvp.Value);
        }
        var orderedBuilds = buildData.OrderByDescending(r => r.TotalReview).ToList();

        // Flattened into actor/score pairs because the event payload is a single int array.
        var targetBuild = new List<int>();
        foreach (var b in orderedBuilds)
        {
            targetBuild.Add(b.PlayerID);
            targetBuild.Add(b.TotalReview);
        }

        PhotonNetwork.RaiseEvent ((byte)EventCode.Results,
                                targetBuild.ToArray(),
                                new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                SendOptions.SendReliable);
    }

    private void CheckReadyToStart()
    {
        // Called on every join or leave, so the map loads the moment the room reaches MaxPlayers.
        if (PhotonNetwork.CurrentRoom.PlayerCount == PhotonNetwork.CurrentRoom.MaxPlayers)
        {
            // start the game for all
            PhotonNetwork.RaiseEvent ((byte)EventCode.LoadMap,
                                    null,
                                    new RaiseEventOptions { Receivers = ReceiverGroup.All },
                                    SendOptions.SendReliable);
        }
    }

    private void SetCustomCallbacks()
    {
        // In the battle, status goes to the log and errors go to OnBattleError instead of the
        // lobby UI.
        _debug = OnBattleError;
        _status = msg => Debug.Log("status: " + msg);
    }

    private void PlaySounds(params AudioClip[] clips)
    {
        // Picks one of the given clips uniformly; at least one clip is required or the index
        // throws.
        var randomIndex = Random.Range(0, clips.Length);
        AudioClip clip = clips[randomIndex];
        PlaySounds(clip);
    }

    private void PlaySounds(AudioClip clip)
    {
        // Replaces whatever clip is playing.
        AudioSource.clip = clip;
        AudioSource.Play();
    }
}
