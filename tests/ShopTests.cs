using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The world scene's shop over the billing and ads stand-ins, and gift codes over PlayFab's.
public class ShopTests : GameTest
{
    static ShopPopup Shop()
    {
        Program.Start(null);
        // The frames before and after the click give the scene and the popup time to start and
        // fill Content before it is searched.
        Frames(2);
        Assert.True(Program.Click("Canvas/ShopButton"));
        Frames(3);
        return Object.FindObjectOfType<ShopPopup>();
    }

    [Fact]
    public void FreeItemsWatchButtonAsksForARewardedAdAndFindsNoneReady()
    {
        var shop = Shop();
        var item = shop.Content.GetChild(0).GetComponent<ProductButton>();
        Assert.Equal("FREE", item.PriceText.text);
        // Selecting the free item hides Buy, leaving the watch button as its only action.
        Program.Click("Canvas/ShopPopup/Content#0");
        Assert.False(shop.ButtonBuy.activeSelf);
        ServicesTests.LocalInternet.Instance.On = true;
        try
        {
            Assert.True(Program.Click("Canvas/ShopPopup/ButtonWatchAd"));
            Assert.True(FramesUntil(() => !shop.LoadingAdPopup.activeSelf));
        }
        finally { ServicesTests.LocalInternet.Instance.On = false; }
        Assert.Equal("Ad is not ready yet. Try again later", shop.ErrorText.text);
        Assert.False(ItemCatalog.SharedCatalog.IsFirstOptionOn(item.ProductId));
    }

    [Fact]
    public void PurchaseUnlocksOnlyWhenPaidAndTurnsAdsOffARefundClearsIt()
    {
        var shop = Shop();
        foreach (Transform item in shop.Content)
            if (item.GetComponent<ProductButton>().ProductId == "sci-fi-cab") item.GetComponent<Button>().onClick.Invoke();
        Assert.False(shop.ButtonWatchAd.activeSelf);
        // The first Buy runs while purchases fail, so nothing is unlocked and ads stay enabled.
        Assert.True(Program.Click("Canvas/ShopPopup/ButtonBuy"));
        Assert.False(ItemCatalog.SharedCatalog.IsFirstOptionOn("sci-fi-cab"));
        Assert.True(GameSettings2.Instance.IsAdsEnabled());
        GoogleIAB.TestPurchaseSucceeds = true;
        try { Program.Click("Canvas/ShopPopup/ButtonBuy"); }
        finally { GoogleIAB.TestPurchaseSucceeds = false; }
        Assert.True(ItemCatalog.SharedCatalog.IsFirstOptionOn("sci-fi-cab"));
        Assert.False(GameSettings2.Instance.IsAdsEnabled());
        Assert.True(shop.Owned.activeSelf);
        Assert.Contains(shop.Inventory.Blocks, block => block.Kind == BlockType.SciFiCab);
        int shown = AdinCube.Interstitial.Shown;
        AdinCube.Interstitial.Fill = true;
        try { Program.Click("Canvas/ShopPopup/CloseButton"); }
        finally { AdinCube.Interstitial.Fill = false; }
        // With ads off, closing the shop shows no interstitial even though fill is on: the Shown
        // counter is unchanged.
        Assert.Equal(shown, AdinCube.Interstitial.Shown);
        // The refund uses the underscore id while the catalog uses the hyphenated one. Clearing
        // Inited before the restart lets in-app setup run again in the new scene, after which the
        // catalog must no longer own the item.
        GoogleIAB.TestRefund("sci_fi_cab");
        InAppsInit.Inited = false;
        Program.Start(null);
        Frames(2);
        Assert.False(ItemCatalog.SharedCatalog.IsFirstOptionOn("sci-fi-cab"));
    }

    [Fact]
    public void GiftCodeIsRefusedWithoutLogInAndGetsPlayFabsAnswerWithIt()
    {
        var promo = Scenes.Add<PromoPanel>("PromoPanel");
        promo.CodeField = Scenes.Add<InputField>("CodeField", promo.transform);
        promo.ActivateError = Scenes.Node("ActivateError", promo.transform, false);
        promo.ErrorText = Scenes.Add<Text>("ErrorText", promo.transform);
        promo.CodeField.text = "FREEJET";
        // With the logged flag at 0, the panel refuses the code before asking PlayFab.
        PlayerPrefs.SetInt("logged", 0);
        promo.OnActivateClicked();
        Assert.Equal("Restart the game with internet connected", promo.ErrorText.text);
        Scenes.Add<PlayFabLogin>("PlayFab");
        Frames(2);
        promo.OnActivateClicked();
        Assert.Equal("Coupon code not found", promo.ErrorText.text);
    }
}
