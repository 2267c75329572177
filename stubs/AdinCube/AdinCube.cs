// Stand-in for the AdinCube ads SDK: no ad is ever filled, so none shows and no rewarded view completes, unless a
// test's own call sets Rewarded.Fill or Interstitial.Fill. Events are raised the way the SDK raises them.
using UnityEngine;

public static class AdinCube
{
    public static void NativeLog(string message) => Debug.Log("[AdinCube] " + message);
    public static void NativeToast(string message) => Debug.Log("[AdinCube toast] " + message);

    public static class Rewarded
    {
        public static bool Fill;
        static bool fetched;
        public static bool IsReady() => fetched;
        public static void Fetch()
        {
            fetched = Fill;
            NativeLog(fetched ? "rewarded fetched" : "rewarded: no fill");
            if (fetched) AdinCubeRewardedEventManager.Raise(AdinCubeRewardedEventManager.OnAdFetched);
            else AdinCubeRewardedEventManager.OnFetchError?.Invoke("no fill");
        }
        public static void Show()
        {
            if (!fetched) { AdinCubeRewardedEventManager.OnError?.Invoke("no ad ready"); return; }
            fetched = false;
            AdinCubeRewardedEventManager.Raise(AdinCubeRewardedEventManager.OnAdShown);
            // Shown, completed and hidden all arrive within this one call; the SDK raises them on
            // later frames, as the ad plays and closes.
            AdinCubeRewardedEventManager.Raise(AdinCubeRewardedEventManager.OnAdCompleted);
            AdinCubeRewardedEventManager.Raise(AdinCubeRewardedEventManager.OnAdHidden);
        }
    }

    public static class Interstitial
    {
        public static bool Fill;
        public static int Shown;
        public static void Show()
        {
            if (Fill) Shown++;
            NativeLog(Fill ? "interstitial shown" : "interstitial: no fill");
        }
    }

    public static class Banner
    {
        public static bool Visible, Fill;
        /// <summary>
        /// This only records Visible, and no banner is drawn.
        /// </summary>
        public static void Show() => Visible = Fill;
        public static void Hide() => Visible = false;
    }
}

public static class AdinCubeRewardedEventManager
{
    public delegate void OnAdCompletedDelegate();
    public delegate void OnAdFetchedDelegate();
    public delegate void OnFetchErrorDelegate(string message);
    public delegate void OnAdShownDelegate();
    public delegate void OnErrorDelegate(string message);
    public delegate void OnAdClickedDelegate();
    public delegate void OnAdHiddenDelegate();

    public static OnAdCompletedDelegate OnAdCompleted;
    public static OnAdFetchedDelegate OnAdFetched;
    public static OnFetchErrorDelegate OnFetchError;
    public static OnAdShownDelegate OnAdShown;
    public static OnErrorDelegate OnError;
    public static OnAdClickedDelegate OnAdClicked;
    public static OnAdHiddenDelegate OnAdHidden;

    internal static void Raise(System.Delegate d) => d?.DynamicInvoke();
}
