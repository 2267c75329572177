/*
 * Menu start-up checks. The signature check asks the frame loop to quit, and the menu buttons
 * store and show their settings. A locked world stays locked when the rewarded ad fails, while an
 * unlocked one opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MenuStartsAndQuitsOnTheSignatureCheck()
    {
        Program.Start("Menu");
        // Start returns with the quit only requested, so the menu's UI can still be read.
        Assert.True(FrameLoop.QuitRequested);
        Assert.Equal("Tier3", Find<Text>("Canvas/TierText").text);
    }

    [Fact]
    public void MenuHandlersKeepTheirSettingsInPlayerPrefs()
    {
        Program.Start("Menu");
        var menu = Find<MainMenu>("Canvas");
        Assert.True(Program.Click("Canvas/SoundButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Assert.Same(menu.SoundOff, menu.SoundButtonImage.sprite);
        // Reload rereads the stored prefs, showing that the music setting was saved and not only
        // held in memory.
        PlayerPrefs.Reload();
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Program.Click("Canvas/CCLButton");
        Assert.False(menu.ColorCorrection.enabled);
        Assert.Equal("OFF", menu.CCLButtonText.text);
        Program.Click("Canvas/TwitterButton");
        Assert.Equal("https://social.example/studio", Application.lastOpenedURL);
    }

    [Fact]
    public void LockedWorldStaysLockedWithoutACompletedRewardedAd()
    {
        Program.Start("Menu");
        Program.Click("Canvas/PlayButton");
        var select = Object.FindObjectOfType<SelectWorldMenu>(true);
        select.gameObject.SetActive(true);
        Program.Click("SelectWorldCanvas/SpaceWorldButton");
        Assert.True(select.RewardedPopup.activeSelf);
        Program.Click("SelectWorldCanvas/RewardedPopup/WatchButton");
        // With no local internet and no fill, the watch attempt ends in the error popup.
        Assert.True(FramesUntil(() => select.ErrorPopup.activeSelf));
        var world = Find<LockedWorld>("SelectWorldCanvas/SpaceWorldButton");
        // The failed attempt leaves the counter at 0 and the create canvas closed.
        Assert.Equal(0, world.AdsWatched);
        Assert.False(select.CreateCanvas.activeSelf);
        // An unlocked world is selected and opens the create canvas on one click.
        Program.Click("SelectWorldCanvas/BigWorldButton");
        Assert.Equal(SceneLoader.WorldId.BigWorld, SceneLoader.CurrentWorld);
        Assert.True(select.CreateCanvas.activeSelf);
    }
}
