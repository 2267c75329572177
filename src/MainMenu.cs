/*
 * Runs the main menu: on start it caps the frame rate, applies the saved music setting, and shows
 * the graphics tier. It starts analytics and ads once per process, then shows an interstitial on
 * each later menu entry. After an app signature check, it fetches a house-ad list, picks a random
 * banner, and turns the downloaded image into a clickable link. Button handlers toggle color
 * correction, shadows and music, open external pages, and log an analytics event for most clicks.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Audio;

public class MainMenu : MonoBehaviour
{
    public ColorCorrectionLookup ColorCorrection;
    public Text CCLButtonText;
    public Light Light;
    public Text ShadowButtonText;
    public GameObject LoadingPanel;
    public GameObject LoadOrNewCanvas;
    public Text TierText;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image SoundButtonImage;
    public AudioMixer AudioMixer;
    public Image HouseAdsBanner;

    /// <summary>
    /// Static, so it keeps its value across scene reloads: the first Start initializes analytics
    /// and ads, and later returns to the menu only show an interstitial.
    /// </summary>
    private static bool isInitAds = false;

    public bool CCLEnabled = true;
    public bool ShadowEnabled = true;
    private void Start() => _Start();
    private void _Start()
    {
        Application.targetFrameRate = 60;

        // The stored "Music" value defaults to 1, so on a fresh install music plays and the button
        // shows SoundOn.
        _PlayerPrefsInit();
        
        TierText.text = Graphics.activeTier.ToString();

        if (!isInitAds)
        {
            Debug.Log("init ads");
            AnalyticsLogger.StartAnalyticsSession();
            AdManager.Initialize();
            AdManager.ShowInterstitial();
            isInitAds = true;
        }
        else
        {
            Debug.Log("show inter main menu");
            AdManager.ShowInterstitial();
        }

        // If the check fails, quitting is requested, but the rest of this call still runs and
        // starts the banner request.
        if (!AndroidBridgeChecks.VerifyAppSignatureHash())
        {
            Debug.Log("FALSE");
            Application.Quit();
        }

        StartCoroutine(GetBanners());
    }
    private bool getMusicBool() => PlayerPrefs.GetInt("Music", 1) == 1;

    /// <summary>
    /// MediaUrl is the image to load; url is the page opened when the banner is tapped.
    /// </summary>
    IEnumerator DownloadImage(String MediaUrl, string url)
    {
        var www = new WWW(MediaUrl);
        // Polls once per frame until the download finishes.
        while (!www.isDone)
            yield return null;

        www.texture.filterMode = FilterMode.Bilinear;
        // Uses the whole texture with a centered pivot and 100 pixels per unit.
        var bannerSprite = Sprite.Create(
            www.texture,
            new Rect(0, 0, www.texture.width, www.texture.height),
            new Vector2(0.5f, 0.5f), 100f);

        HouseAdsBanner.sprite = bannerSprite;
        HouseAdsBanner.gameObject.SetActive(true);
        // Adds a Button at runtime so the image itself acts as the link.
        HouseAdsBanner.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Application.OpenURL(url);
        });
    }

    public void OnPlayClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("play clicked from menu");
        LoadOrNewCanvas.SetActive(true);
    }

    public void OnTestButtonClicked()
    {
        CCLEnabled = !CCLEnabled;
        CCLButtonText.text = CCLEnabled ? "ON" : "OFF";
        ColorCorrection.enabled = CCLEnabled;
    }
    public void OnTwitterClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("twitter from menu");
        Application.OpenURL("https://social.example/studio");
    }
    public void OnDiscordClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("discord from menu");
        Application.OpenURL("https://chat.example/invite");
    }
    public void OnYoutubeClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("youtube from menu");
        Application.OpenURL("https://video.example/channel");
    }

    public void OnTelegramClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("telegram from menu");
        Application.OpenURL("https://messenger.example/channel");
    }
    public void OnVkClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("vk from menu");
        Application.OpenURL("https://community.example/group");
    }
    public void OnShareClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("share clicked from menu");
        new NativeShare().SetSubject("Evertech Sandbox").SetTitle("Share").SetText(GameConfig.StoreShareText).Share();
    }

    public void OnRateClicked()
    {
        AnalyticsLogger.LogAnalyticsEvent("rate clicked from menu");
        Application.OpenURL("market://details?id=" + Application.identifier);
    }


    /// <summary>
    /// Reads the stored flag, inverts it, and lets SetMusic persist and reapply it.
    /// </summary>
    public void OnSoundClicked() => SetMusic(!getMusicBool());

    private void SetMusic(bool c)
    {
        PlayerPrefs.SetInt("Music", c ? 1 : 0);
        PlayerPrefs.Save();
        // Reapplies the saved value so the button sprite and the mixer match what was just stored.
        _PlayerPrefsInit();
    }

    private void _PlayerPrefsInit()
    {
        bool soundisOn = getMusicBool();
        SoundButtonImage.sprite = soundisOn ? SoundOn : SoundOff;
        // 0 dB plays music at full level; -80 dB, the mixer's floor, silences it.
        AudioMixer.SetFloat("MusicVolume", soundisOn ? 0 : -80);
    }


    public void OnShadowButtonClicked()
    {
        ShadowEnabled = !ShadowEnabled;
        // Soft shadows when on, none when off; the label follows the same flag.
        Light.shadows = ShadowEnabled ? LightShadows.Soft : LightShadows.None;
        ShadowButtonText.text = ShadowEnabled ? "ON" : "OFF";
    }
    public void OnBuildBattleClicked()
    {
        SceneManager.LoadScene("BuildBattleLobby");
    }

    IEnumerator GetBanners()
    {
        var www = new WWW("https://ads.example/houseads/ads.json");
        // Waits for the request to finish; a null error means success, otherwise the error is
        // logged and no banner is shown.
        yield return www;
        if (www.error == null)
            OnBannerLoadJson(www.text);
        else
            Debug.Log("ERROR: " + www.error); 
    }

    private void OnBannerLoadJson(string rawResult)
    {
        var r  = JsonConvert.DeserializeObject<HouseAds>(rawResult);
        // When the list is disabled, only a log line is written; an empty list shows nothing.
        if (r.enabled)
        {
            if (r.banners.Count > 0)
            {
                // Integer Random.Range excludes the upper bound, so with 3 banners the index is 0,
                // 1 or 2.
                Banner d = r.banners[UnityEngine.Random.Range(0, r.banners.Count)];
                StartCoroutine(DownloadImage(d.banner, d.url));
            }
        }
        else
            Debug.Log("disabled");
            
    }
}
