/*
 * Drives the Build Battle matchmaking screen: it restores the nickname, downloads game settings
 * and an optional translation from ServerUrl, and hands both to BuildBattleManager.Instance. The
 * find button is switched on only after settings arrive. FindGame starts matchmaking through the
 * manager and routes its status and error callbacks into the UI. Photon room callbacks rebuild the
 * lobby player list, and several exit paths tear down the shared manager before loading another
 * scene.
 */
using System.Collections;
using Newtonsoft.Json;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MatchMakingPanel : MonoBehaviourPunCallbacks {
    /// <summary>
    /// Base address for settings and language files; the BUILD_BATTLE_URL environment variable
    /// overrides the built-in default.
    /// </summary>
    public static string ServerUrl = System.Environment.GetEnvironmentVariable("BUILD_BATTLE_URL") ?? "http://buildbattle.example/buildbattle";
    public GameObject FindGameButton;
    public Text Status;
    public Text ServerText;
    public Text OnlinePlayers;
    public InputField NicknameField;
    public GameObject CancelButton;
    public GameObject ExitButton;
    public GameObject UpdateButton;
    public GameObject LoadingScreen;
    public GameObject LobbyPlayerPrefab;
    public Transform LobbyPlayersParent;

    void OnDestroy() {
        AdManager.HideBanner();
    }

    private string RandomUsername() {
        // Random.Range with int arguments excludes the upper bound, so names run from User100000
        // to User999998.
        return "User" + Random.Range(100000, 999999);
    }

    void Start() {
        // The random name is only a fallback when no nickname was saved; FindGame stores whatever
        // is in the field.
        string nickname = PlayerPrefs.GetString("nickname", RandomUsername());
        NicknameField.text = nickname;
        // Both downloads run as concurrent coroutines, so settings and translation may arrive in
        // either order.
        StartCoroutine(LoadSettings());
        StartCoroutine(LoadLanguage());
        AnalyticsLogger.LogAnalyticsEvent("Build Battle Main");
        AdManager.ShowInterstitial();
        AdManager.ShowBanner();
    }

    public void LeaveToStore() {
        // After Instance is set to null this guard skips the teardown, so repeated clicks do
        // nothing.
        if (BuildBattleManager.Instance) {
            BuildBattleManager.Instance.Cancel();
            Destroy(BuildBattleManager.Instance.gameObject);
            BuildBattleManager.Instance = null;
            SceneManager.LoadScene("OnPurchaseSuccess");
        }
    }

    public void CancelSession() {
        if (BuildBattleManager.Instance) {
            BuildBattleManager.Instance.Cancel();
            Destroy(BuildBattleManager.Instance.gameObject);
            BuildBattleManager.Instance = null;
            SceneManager.LoadScene("Menu");
        }
    }

    public void Cancel() {
        AnalyticsLogger.LogAnalyticsEvent("bb cancel clicked");
        BuildBattleManager.Instance.Cancel();
    }

    public void OnExitClicked() {
        if (BuildBattleManager.Instance) {
            BuildBattleManager.Instance.Cancel();
            Destroy(BuildBattleManager.Instance.gameObject);
            BuildBattleManager.Instance = null;
            SceneManager.LoadScene("Menu");
        }
    }

    public void FindGame() {
        PlayerPrefs.SetString("nickname", NicknameField.text);
        PlayerPrefs.Save();
        Status.text = "Connecting...";
        ServerText.text = string.Empty;
        FindGameButton.SetActive(false);
        NicknameField.interactable = false;
        CancelButton.SetActive(true);
        ExitButton.SetActive(false);
        AnalyticsLogger.LogAnalyticsEvent("find game clicked");
        // Status messages are sorted by prefix: "server..." and "players..." lines go to their own
        // labels, and anything else becomes the main status. "waiting for players" also refreshes
        // the online count from Photon.
        BuildBattleManager.Instance.FindGameClicked((text) => {
            Debug.Log("status: " + text);
            if (text.StartsWith("server")) {
                ServerText.text = text;
            } else if (text.StartsWith("players")) {
                OnlinePlayers.text = text;
            } else {
                Status.text = text;
                if (text.StartsWith("waiting for players"))
                    OnlinePlayers.text = "players " + PhotonNetwork.CountOfPlayers;
            }
        }, (error) => {
            // The error path restores the idle layout: find button and nickname editing on, cancel
            // hidden, exit shown and lobby list hidden.
            Status.text = error;
            FindGameButton.SetActive(true);
            NicknameField.interactable = true;
            CancelButton.SetActive(false);
            ExitButton.SetActive(true);
            LobbyPlayersParent.gameObject.SetActive(false);
            Debug.Log("error: " + error);
        });
    }

    public override void OnJoinedRoom() {
        LobbyPlayersParent.gameObject.SetActive(true);
        FillLobbyPlayers();
    }

    public override void OnLeftRoom() {
        LobbyPlayersParent.gameObject.SetActive(false);
        // After leaving, CurrentRoom is expected to be null, so this call only clears the list.
        FillLobbyPlayers();
    }

    public override void OnCreatedRoom() {
        LobbyPlayersParent.gameObject.SetActive(true);
        FillLobbyPlayers();
    }

    public override void OnMasterClientSwitched(Player newMasterClient) {
        FillLobbyPlayers();
    }

    public override void OnPlayerEnteredRoom(Player newPlayer) {
        FillLobbyPlayers();
    }

    public override void OnPlayerLeftRoom(Player otherPlayer) {
        FillLobbyPlayers();
    }

    /// <summary>
    /// Each call rebuilds the list from scratch: it clears every child, then adds one prefab per
    /// player in the current room, labelled with their NickName.
    /// </summary>
    private void FillLobbyPlayers() {
        ContentLayout.ClearTransform(LobbyPlayersParent);
        if (PhotonNetwork.CurrentRoom == null)
            return;

        foreach (var pair in PhotonNetwork.CurrentRoom.Players) {
            var obj = Instantiate(LobbyPlayerPrefab, LobbyPlayersParent);
            var text = obj.GetComponent<Text>();
            text.text = pair.Value.NickName;
        }
    }

    private IEnumerator LoadSettings() {
        string url = ServerUrl + "/settings5.json";

        WWW www = new WWW(url);
        yield return www;

        // A failed settings download is treated as fatal: the manager is destroyed and the menu
        // scene is loaded.
        if (www.error == null) {
            ApplySettings(www.text);
        }
        else {
            Debug.Log("ERROR: " + www.error);
            Destroy(BuildBattleManager.Instance.gameObject);
            BuildBattleManager.Instance = null;
            SceneManager.LoadScene("Menu");
        }
    }

    private IEnumerator LoadLanguage() {
        string language = StringSource.GetLanguageCode();
        Debug.Log("language: " + language);
        // English needs no download, so the manager's Translation is left unchanged.
        if (language == "EN") {
            yield break;
        }

        string url = ServerUrl + "/lang/" + language + ".json";

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            Debug.Log(www.text);
            ApplyTranslation(www.text);
        }
        else {
            Debug.Log("no lang: " + www.error);
        }
    }

    private void ApplyTranslation(string json) {
        // Resets the global Json.NET default settings before deserializing, and that reset also
        // affects later JsonConvert calls elsewhere.
        JsonConvert.DefaultSettings = () => new JsonSerializerSettings();
        Language language = JsonConvert.DeserializeObject<Language>(json + " ");
        Debug.Log("lang words: " + language.dictionary.Count);
        BuildBattleManager.Instance.Translation = language.dictionary;
    }

    public void OnUpdateClicked() {
        Application.OpenURL(GameConfig.StoreListingUrl);
    }

    private void ApplySettings(string json) {
        BuildBattleSettings settings = JsonConvert.DeserializeObject<BuildBattleSettings>(json);
        BuildBattleManager.Instance.BuildTime = settings.buildtime;
        BuildBattleManager.Instance.ReviewTime = settings.reviewtime;
        BuildBattleManager.Instance.PlayersToPlay = settings.players;
        BuildBattleManager.Instance.UploadTime = settings.uploadtime;
        BuildBattleManager.Instance.Themes = settings.themes;

        // The update button appears on any mismatch, not only when the server is newer. For
        // example, a server value of 1.3 against an AppVersion of 1.2 shows it, and so does 1.1
        // against 1.2.
        UpdateButton.SetActive(settings.actualVersion != PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion);
        Debug.Log("photon settings version " + PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion);
        // Enabling the find button here means FindGame can only be clicked after the manager has
        // received its timings, player count and themes.
        FindGameButton.SetActive(true);
    }
}
