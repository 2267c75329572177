/*
 * Bridges Google Play billing events from the Prime31 plugin into the game's item catalog,
 * settings and event bus. A single persistent instance subscribes to the billing events in Awake.
 * When billing is supported it marks in-app purchases as initialised and queries inventory. Owned
 * purchases from that query and new purchase successes both go through ProcessPurchase, which sets
 * or clears catalog flags. The remaining handlers only log.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GoogleInAppsListener : MonoBehaviour
{
    public static GoogleInAppsListener Instance;

    /// <summary>
    /// Duplicate instances are destroyed and return before subscribing, so each handler is
    /// registered only once, by the first instance.
    /// </summary>
    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        else
        {

            Instance = this;

            DontDestroyOnLoad(gameObject);

        }

        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += OnPurchaseCompleteAwaitingVerification;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
    }

    private void OnBillingSupported()
    {
        Debug.Log("billing supported");

        InAppsInit.Inited = true;
        
        // Queries twelve SKUs: six base products, each paired with a "_discount50" variant.
        GoogleIAB.queryInventory(new[]
        {
            "sci_fi_cab",
            "vk1_a_jet",
            "strobe_lights",
            "speech_block",
            "glass_cabs_bundle",
            "beacon",
            "sci_fi_cab_discount50",
            "vk1_a_jet_discount50",
            "strobe_lights_discount50",
            "speech_block_discount50",
            "glass_cabs_bundle_discount50",
            "beacon_discount50"
        });
    }

    private void OnBillingNotSupported(string error)
    {
        Debug.Log("billing not supported: " + error);

        InAppsInit.Inited = false;
    }

    private void OnQueryInventorySucceeded(
        List<GooglePurchase> purchases,
        List<GoogleSkuInfo> skuInfos)
    {
        // The SKU details are stored on the shared catalog before purchases are replayed.
        ItemCatalog.SharedCatalog.SkuInfos = skuInfos;
        Debug.Log("purchases: ");
        // Replaying owned purchases restores catalog flags, such as after a reinstall.
        foreach (var purchase in purchases)
        {
            Debug.Log(purchase);
            ProcessPurchase(purchase);
        }

        Debug.Log("sku infos:");
        foreach (var googleSkuInfo in skuInfos)
            Debug.Log(googleSkuInfo);
    }

    private void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        Debug.Log("purchase succeed");
        ProcessPurchase(purchase);

        // The success event is dispatched only for the Purchased state, even though
        // ProcessPurchase also handles Refunded.
        if (purchase.purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Purchased)
        {
            EventBus.DispatchEvent("OnPurchaseSuccess", new NameArgs(){Name = purchase.productId});
        }
    }

    private void OnPurchaseCompleteAwaitingVerification(string purchaseData, string signature)
    {
        Debug.Log("purchase complete awaiting " + purchaseData + " : " + signature);
    }

    private void OnPurchaseFailed(string error, int response)
    {
        Debug.Log("purchase failed event: " + error + " code: " + response);
    }

    private void OnConsumePurchaseFailed(string error)
    {
        Debug.Log("consume purchase failed event: " + error);
    }

    private void OnConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        Debug.Log("consume purchase succeeded event " + purchase);
    }

    /// <summary>
    /// TraceItemId maps a product id to a catalog item id. A null or empty result means the product
    /// is ignored.
    /// </summary>
    private void ProcessPurchase(GooglePurchase purchase)
    {
        if (purchase.purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Purchased)
        {
            var str = ItemCatalog.SharedCatalog.TraceItemId(purchase.productId);
            if (!string.IsNullOrEmpty(str))
            {
                ItemCatalog.SharedCatalog.StoreOptionFlag(str, true);

                // Any recognised purchase turns ads off.
                GameSettings2.Instance.SetAdsEnabled(false);
            }
        }
        else
        {
            // A refund clears the item flag but does not turn ads back on. Other purchase states
            // change nothing.
            if (purchase.purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Refunded)
            {
                var str = ItemCatalog.SharedCatalog.TraceItemId(purchase.productId);
                if (!string.IsNullOrEmpty(str))
                {
                    ItemCatalog.SharedCatalog.StoreOptionFlag(str, false);
                }
            }
        }
    }

    public GoogleInAppsListener()
    {
    }
}
