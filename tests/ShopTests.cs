using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop over the billing stand-in and gift codes over PlayFab's. Left out of the build (tests.csproj) until
// BlockData (ModBlocksManager) and BuildBattleManager are in it; then it runs as it stands.
public class ShopTests : GameTest
{
    static ShopPopup Shop()
    {
        Scenes.Add<EventBus>("EventBus");
        Scenes.Add<GoogleInAppsListener>("GoogleInApps");
        Scenes.Add<InAppsInit>("InAppsInit");
        var shop = Scenes.Add<ShopPopup>("ShopPopup", null, false);
        foreach (var field in typeof(ShopPopup).GetFields())
        {
            if (field.FieldType == typeof(GameObject)) field.SetValue(shop, Scenes.Node(field.Name, shop.transform, false));
            else if (field.FieldType == typeof(Text)) field.SetValue(shop, Scenes.Add<Text>(field.Name, shop.transform));
            else if (field.FieldType == typeof(Transform)) field.SetValue(shop, Scenes.Node(field.Name, shop.transform).transform);
        }
        var product = Scenes.Add<ProductButton>("ProductButton", null, false);
        product.gameObject.AddComponent<Button>();
        product.PriceText = Scenes.Add<Text>("Price", product.transform);
        product.Picture = Scenes.Add<Image>("Picture", product.transform);
        product.Lamp = Scenes.Node("Lamp", product.transform);
        product.Discount50 = Scenes.Node("Discount50", product.transform);
        shop.ButtonPrefab = product.gameObject;
        shop.Inventory = new BlockRegistry();
        Frames(2);
        shop.ShowPopup();
        Frames(3);
        return shop;
    }

    [Fact]
    public void PurchaseUnlocksOnlyWhenPaidAndTurnsAdsOffARefundClearsIt()
    {
        var shop = Shop();
        Assert.Equal("FREE", shop.Content.GetChild(0).GetComponent<ProductButton>().PriceText.text);
        foreach (Transform item in shop.Content)
            if (item.GetComponent<ProductButton>().ProductId == "sci-fi-cab") item.GetComponent<Button>().onClick.Invoke();
        shop.OnBuyClicked();
        Assert.False(ItemCatalog.SharedCatalog.IsFirstOptionOn("sci-fi-cab"));
        Assert.True(GameSettings2.Instance.IsAdsEnabled());
        GoogleIAB.TestPurchaseSucceeds = true;
        try { shop.OnBuyClicked(); }
        finally { GoogleIAB.TestPurchaseSucceeds = false; }
        Assert.True(ItemCatalog.SharedCatalog.IsFirstOptionOn("sci-fi-cab"));
        Assert.False(GameSettings2.Instance.IsAdsEnabled());
        Assert.True(shop.Owned.activeSelf);
        Assert.Contains(shop.Inventory.Blocks, block => block.Kind == BlockType.SciFiCab);
        GoogleIAB.TestRefund("sci_fi_cab");
        InAppsInit.Inited = false;
        Scenes.Add<InAppsInit>("InAppsInit");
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
        PlayerPrefs.SetInt("logged", 0);
        promo.OnActivateClicked();
        Assert.Equal("Restart the game with internet connected", promo.ErrorText.text);
        Scenes.Add<PlayFabLogin>("PlayFab");
        Frames(2);
        promo.OnActivateClicked();
        Assert.Equal("Coupon code not found", promo.ErrorText.text);
    }
}
