/*
 * Runs a test screen for a rewarded video ad, with Fetch and Show buttons drawn by the
 * immediate-mode GUI and results reported through the ad manager's static events. Handlers
 * subscribe in OnEnable and unsubscribe in OnDisable, so events only reach this component while it
 * is active. The shared flag isAdReady is set by the fetched event, cleared by the shown event,
 * and read by OnGUI to enable Show.
 */
using UnityEngine;

public class RewardedScene : MonoBehaviour
{
    private GUIStyle buttonStyle;
    private GUIStyle labelStyle;
    /// <summary>
    /// Gates the Show button; a fetch error leaves it unchanged.
    /// </summary>
    private bool isAdReady;

    private void Start()
    {
        isAdReady = false;
    }

    private void Update()
    {
        // On Android, Unity reports the back key as Escape, so back also leaves this scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("AdinCubeExample");
        }
    }

    private void OnEnable()
    {
        AdinCubeRewardedEventManager.OnAdCompleted += new AdinCubeRewardedEventManager.OnAdCompletedDelegate(OnAdCompleted);
        AdinCubeRewardedEventManager.OnAdFetched += new AdinCubeRewardedEventManager.OnAdFetchedDelegate(OnAdFetched);
        AdinCubeRewardedEventManager.OnFetchError += new AdinCubeRewardedEventManager.OnFetchErrorDelegate(OnFetchError);
        AdinCubeRewardedEventManager.OnAdShown += new AdinCubeRewardedEventManager.OnAdShownDelegate(OnAdShown);
        AdinCubeRewardedEventManager.OnError += new AdinCubeRewardedEventManager.OnErrorDelegate(OnError);
        AdinCubeRewardedEventManager.OnAdClicked += new AdinCubeRewardedEventManager.OnAdClickedDelegate(OnAdClicked);
        AdinCubeRewardedEventManager.OnAdHidden += new AdinCubeRewardedEventManager.OnAdHiddenDelegate(OnAdHidden);
    }

    private void OnDisable()
    {
        // Removing a new delegate for the same method removes the earlier subscription, because
        // delegate equality compares target and method. Without this, the static events would keep
        // calling into a disabled or destroyed component.
        AdinCubeRewardedEventManager.OnAdCompleted -= new AdinCubeRewardedEventManager.OnAdCompletedDelegate(OnAdCompleted);
        AdinCubeRewardedEventManager.OnAdFetched -= new AdinCubeRewardedEventManager.OnAdFetchedDelegate(OnAdFetched);
        AdinCubeRewardedEventManager.OnFetchError -= new AdinCubeRewardedEventManager.OnFetchErrorDelegate(OnFetchError);
        AdinCubeRewardedEventManager.OnAdShown -= new AdinCubeRewardedEventManager.OnAdShownDelegate(OnAdShown);
        AdinCubeRewardedEventManager.OnError -= new AdinCubeRewardedEventManager.OnErrorDelegate(OnError);
        AdinCubeRewardedEventManager.OnAdClicked -= new AdinCubeRewardedEventManager.OnAdClickedDelegate(OnAdClicked);
        AdinCubeRewardedEventManager.OnAdHidden -= new AdinCubeRewardedEventManager.OnAdHiddenDelegate(OnAdHidden);
    }

    public void CreateStyles()
    {
        // The styles are copies, so the 50-point font doesn't change the shared skin. GUI.skin can
        // only be read during OnGUI, which is why it is called from there.
        buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.fontSize = 50;
        labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = 50;
        labelStyle.normal.textColor = Color.black;
    }

    public void OnGUI()
    {
        CreateStyles();
        // Each control spans the screen width minus two 40-pixel margins, so a 1080-pixel-wide
        // screen gives 1000-pixel controls.
        GUI.Label(new Rect(40, 40, Screen.width - 80, 80), "Rewarded video", labelStyle);
        if (GUI.Button(new Rect(40, 180, Screen.width - 80, 120), "Fetch", buttonStyle))
        {
            AdinCube.Rewarded.Fetch();
        }

        // Greys out Show until an ad is fetched. Enabled is restored afterward, or controls drawn
        // later in the frame would stay disabled.
        GUI.enabled = isAdReady;
        if (GUI.Button(new Rect(40, 340, Screen.width - 80, 120), "Show", buttonStyle))
        {
            AdinCube.Rewarded.Show();
        }

        GUI.enabled = true;
    }

    public void OnAdCompleted()
    {
        AdinCube.NativeLog("OnAdCompleted");
        AdinCube.NativeToast("OnAdCompleted");
    }

    private void OnAdFetched()
    {
        AdinCube.NativeLog("OnAdFetched");
        AdinCube.NativeToast("OnAdFetched");
        isAdReady = true;
    }

    private void OnFetchError(string message)
    {
        AdinCube.NativeLog("OnFetchError: " + message);
        AdinCube.NativeToast("OnFetchError: " + message);
    }

    private void OnAdShown()
    {
        AdinCube.NativeLog("OnAdShown");
        AdinCube.NativeToast("OnAdShown");
        // Cleared so the same ad can't be shown twice without another fetch.
        isAdReady = false;
    }

    private void OnError(string message)
    {
        AdinCube.NativeLog("OnError: " + message);
        AdinCube.NativeToast("OnError: " + message);
    }

    private void OnAdClicked()
    {
        AdinCube.NativeLog("OnAdClicked");
        AdinCube.NativeToast("OnAdClicked");
    }

    private void OnAdHidden()
    {
        AdinCube.NativeLog("OnAdHidden");
        AdinCube.NativeToast("OnAdHidden");
    }
}
