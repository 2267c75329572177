/*
 * Counts rewarded ads watched toward unlocking a world, saves the count in encrypted prefs under a
 * key built from the world name, and shows it on a slider. A click either asks the menu for the
 * reward popup or selects the world once the target is reached. Watching an ad checks the
 * connection first and adds one on reward; each callback closes the menu's loading display.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LockedWorld : MonoBehaviour
{
    public string WorldName = "SpaceWorld";
    public SelectWorldMenu SelectWorldMenu;
    public int AdsToUnlock = 5;

    private int _adsWatched;


    public Slider Progress;

    public int AdsWatched
    {
        get => _adsWatched;
        set
        {
            _adsWatched = value;
            // Clamps the count, so 7 with a target of 5 becomes 5, keeping the slider in range and
            // the equality check below reachable.
            if (_adsWatched > AdsToUnlock) _adsWatched = AdsToUnlock;
            EncryptedPlayerPrefs.SetEncryptedIntValue("Locked" + WorldName + "AdsWatched", _adsWatched);
            EncryptedPlayerPrefs.FlushPlayerPrefs();
            Progress.maxValue = AdsToUnlock;
            Progress.value = AdsWatched;
            if (AdsToUnlock == AdsWatched) Progress.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Assigning through the setter saves the clamped value again and refreshes the slider; a
        // world with no saved count starts at 0.
        AdsWatched = EncryptedPlayerPrefs.GetEncryptedIntWithDefault("Locked" + WorldName + "AdsWatched", 0);
    }

    public void OnClicked()
    {
        if (AdsWatched < AdsToUnlock)
            SelectWorldMenu.ShowRewardedPopup(this);
        else
            SelectWorldMenu.OnSelectWorldClicked(WorldName);
    }

    public void WatchRewardedAd()
    {
        if (Application.isEditor)
        {
            StartCoroutine(WatchAdInEditor());
        }

        StartCoroutine(NetworkCoroutines.CheckConnection(r =>
        {
            if (r)
            {
                AdManager.ShowRewarded(() =>
                {
                    AdsWatched++;
                    SelectWorldMenu.CloseLoading();
                }, () => { SelectWorldMenu.CloseLoading(); }, s =>
                {
                    SelectWorldMenu.CloseLoading();
                    SelectWorldMenu.ShowError(s);
                });
            }
            else
            {
                SelectWorldMenu.CloseLoading();
                SelectWorldMenu.ShowError("Turn On internet and restart the game");
            }
        }));
    }

    IEnumerator WatchAdInEditor()
    {
        // In the editor, waits three seconds and then grants the reward.
        yield return new WaitForSeconds(3);
        AdsWatched++;
        SelectWorldMenu.CloseLoading();
    }
}
