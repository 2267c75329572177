/*
 * Wraps the AdinCube SDK. Interstitial and banner ads show only while GameSettings2 reports ads
 * enabled. The static constructor subscribes once to the SDK's rewarded events and forwards each
 * one to the callbacks stored by the last ShowRewarded. Hiding or an error runs its callback and
 * then clears all three, so any later event with no show pending does nothing.
 */
using System;

public static class AdManager
{
    private static Action onRewarded;
    private static Action onClosed;
    private static Action<string> onFailed;

    static AdManager()
    {
        AdinCubeRewardedEventManager.OnAdCompleted += () => onRewarded?.Invoke();
        AdinCubeRewardedEventManager.OnAdHidden += () => { onClosed?.Invoke(); Clear(); };
        AdinCubeRewardedEventManager.OnError += message => { onFailed?.Invoke(message); Clear(); };
    }

    public static void Initialize()
    {
        AdinCube.Rewarded.Fetch();
    }

    public static void ShowInterstitial()
    {
        if (GameSettings2.Instance.IsAdsEnabled())
            AdinCube.Interstitial.Show();
    }

    public static void ShowBanner()
    {
        if (GameSettings2.Instance.IsAdsEnabled())
            AdinCube.Banner.Show();
    }

    public static void HideBanner()
    {
        AdinCube.Banner.Hide();
    }

    public static void ShowRewarded(Action rewarded, Action closed, Action<string> failed)
    {
        // When no rewarded ad is loaded, this starts a fetch for next time and calls failed at
        // once. The stored callbacks are left as they were.
        if (!AdinCube.Rewarded.IsReady())
        {
            AdinCube.Rewarded.Fetch();
            failed("Ad is not ready yet. Try again later");
            return;
        }
        onRewarded = rewarded;
        onClosed = closed;
        onFailed = failed;
        AdinCube.Rewarded.Show();
    }

    private static void Clear()
    {
        onRewarded = null;
        onClosed = null;
        onFailed = null;
    }
}
