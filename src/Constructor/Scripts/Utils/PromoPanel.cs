/*
 * Redeems a typed gift code through PlayFab and unlocks the granted blocks in the local inventory.
 * Activation first checks a "logged" PlayerPrefs flag, and only when it is nonzero is the coupon
 * sent. The success callback then walks each granted item. Items the catalog maps to a block kind
 * are added unless a block of that kind is already owned, and the bundle item adds three blocks.
 * Request errors and duplicates show in the error panel, and Escape or the back button hides the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class PromoPanel : MonoBehaviour {

    public InputField CodeField;
    public GameObject ActivateError, SuccessPopup;
    public Text ErrorText, SuccessName, SuccessDescription;
    public Image SuccessIcon;

    public BlockRegistry Inventory;

    private void OnError(PlayFabError error)
    {
        SetError(error.ErrorMessage);
    }

    private void SetError(string message)
    {
        ErrorText.text = message;
        ActivateError.SetActive(true);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClicked();
        }
    }

    public void OnActivateClicked()
    {
        // A missing or zero "logged" flag means no request is made at all; the user only sees the
        // message.
        if (PlayerPrefs.GetInt("logged", 0) == 0)
        {
            SetError("Restart the game with internet connected");
        }
        else
        {
            RedeemCouponRequest request = new RedeemCouponRequest {
                CouponCode = CodeField.text
            };

            PlayFabClientAPI.RedeemCoupon(request, RedeemCoupon, OnError);
        }
    }

    private void RedeemCoupon(RedeemCouponResult result)
    {

        // Items are handled one by one, so with several granted items the popup and error text end
        // up showing whatever the last matching item wrote.
        List<ItemInstance> items_list = result.GrantedItems;
        foreach (var item in items_list)
        {
            BlockType pack = BlockType.Nothing;
            Debug.Log("granted: " + item.DisplayName);

            string name = item.ItemId;
            // An id the catalog cannot map returns Nothing and falls through to the bundle check;
            // any other unmapped id is silently ignored.
            pack = ItemCatalog.SharedCatalog.GetItemKindOrNothing(name);
            if (pack != BlockType.Nothing)
            {
                // The duplicate check is by kind, so an owned block is never added twice and an
                // error is shown instead.
                BlockData final_item = Inventory.Blocks.Find(ni => ni.Kind == pack);
                if(final_item != null)
                {
                    SetError(item.DisplayName + " already unlocked");
                }
                else
                {
                    final_item = ItemCatalog.SharedCatalog.PickItemInfo(name);
                    Inventory.Blocks.Add(final_item);
                    SuccessPopup.SetActive(true);
                    SuccessName.text = final_item.Label;
                    SuccessIcon.sprite = final_item.LoadModBlockSprite();
                    SuccessDescription.text = final_item.Category;
                    ItemCatalog.SharedCatalog.StoreOptionFlag(name, true);
                }
            }
            else if (name == "glasscab-bundle")
            {
                // The bundle's own catalog entry only supplies the popup's name, icon and
                // description. Its three member blocks are added without the per-kind duplicate
                // check.
                BlockData final_item = ItemCatalog.SharedCatalog.PickItemInfo(item.ItemId);
                Inventory.Blocks.Add(ItemCatalog.SharedCatalog.PickItemInfo("glasscab1"));
                Inventory.Blocks.Add(ItemCatalog.SharedCatalog.PickItemInfo("glasscab2"));
                Inventory.Blocks.Add(ItemCatalog.SharedCatalog.PickItemInfo("glasscab3"));
                SuccessPopup.SetActive(true);
                SuccessName.text = final_item.Label;
                SuccessIcon.sprite = final_item.LoadModBlockSprite();
                SuccessDescription.text = final_item.Category;
                ItemCatalog.SharedCatalog.StoreOptionFlag(name, true);
            }
        }
    }

    public void OnBackClicked()
    {
        // Deactivating the object also stops Update, so Escape is only handled while the panel is
        // visible.
        gameObject.SetActive(false);
    }

    public void GoToWiki()
    {
        AnalyticsLogger.LogAnalyticsEvent("wiki from giftcode activation");
        Application.OpenURL("http://wiki.example");
    }

    public void SendEmail()
    {
        string email = "giftcodes@studio.example";
        string subject = EscapeURL("Evertech Giftcode Request");
        string body = EscapeURL("Provide the link to your youtube video about Evertech Sandbox");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
