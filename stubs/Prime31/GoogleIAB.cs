// Stand-in for Prime31's Google Play billing plugin (GoogleIAB): billing answers as supported, but nothing is owned and
// every purchase fails unpaid, unless a test's own call sets TestPurchaseSucceeds; TestRefund marks a bought item refunded,
// as the next inventory query then reports it. Events are raised at once, through GoogleIABManager.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable CS0067 // events only a phone's store raises
namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }
        public string productId;
        public GooglePurchaseState purchaseState;
        public override string ToString() => "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
    }

    public class GoogleSkuInfo
    {
        public string productId, price;
        public override string ToString() => "<GoogleSkuInfo> productId: " + productId + ", price: " + price;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

        internal static void BillingSupported() => billingSupportedEvent?.Invoke();
        internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) => queryInventorySucceededEvent?.Invoke(purchases, skus);
        internal static void PurchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
        internal static void PurchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);
    }

    public static class GoogleIAB
    {
        public static bool TestPurchaseSucceeds;
        static readonly List<GooglePurchase> purchases = new List<GooglePurchase>();

        public static void init(string publicKey, bool debug)
        {
            Debug.Log("[GoogleIAB] init");
            GoogleIABManager.BillingSupported();
        }

        public static void setAutoVerifySignatures(bool autoVerify) => Debug.Log("[GoogleIAB] auto-verify signatures: " + autoVerify);

        // The store's answer: the purchases among the asked SKUs; no prices are known here.
        public static void queryInventory(string[] skus) =>
            GoogleIABManager.InventoryQueried(purchases.Where(p => skus.Contains(p.productId)).ToList(), new List<GoogleSkuInfo>());

        public static void purchaseProduct(string sku, string itemType, string developerPayload)
        {
            if (!TestPurchaseSucceeds)
            {
                GoogleIABManager.PurchaseFailed("Unable to buy item: not paid", 6);
                return;
            }
            var purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
            // Buying a SKU that is already owned succeeds here and replaces the old record. Google
            // Play instead refuses to buy a managed item that is owned and not yet consumed.
            purchases.RemoveAll(p => p.productId == sku);
            purchases.Add(purchase);
            GoogleIABManager.PurchaseSucceeded(purchase);
        }

        public static void TestRefund(string sku)
        {
            foreach (var p in purchases.Where(p => p.productId == sku)) p.purchaseState = GooglePurchase.GooglePurchaseState.Refunded;
        }
    }
}
