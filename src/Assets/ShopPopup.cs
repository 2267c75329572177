/*
 * Runs a shop popup that lists a fixed set of catalog items as buttons and lets the player grant
 * the selected one by watching a rewarded ad or by buying it through GoogleIAB. Init clears the
 * list, starts the discount countdown while the promo is running, and builds the buttons a couple
 * of frames later. SelectProduct stores the chosen id in IAPitemid, which the ad reward, the buy
 * button and the purchase-success event all read. Purchases complete asynchronously: OnBuyClicked
 * only starts one, and the "OnPurchaseSuccess" event adds the block while the popup is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopup : MonoBehaviour {
	public GameObject DarkBack;
	public GameObject ActivatePromoPanel;
	public GameObject ButtonPrefab;
	public Transform Content;
	public Transform Selection;
	public Text ItemName;
	public Text ItemDescription;
	public GameObject ButtonWatchAd;
	public GameObject ButtonBuy;
	public GameObject SecondDarkBack;
	public GameObject ErrorPopup;
	public Text ErrorText;
	public GameObject LoadingAdPopup;
	public BlockRegistry Inventory;
	public GameObject Owned;
	public GameObject Timer;
	public Text TimerText;

	/// <summary>
	/// Item ids shown in the shop, in button order; IsThereNewItems scans the same list.
	/// </summary>
	List<string> Content2 = new List<string>()
	{
		"strut-arc-metal", "strut-line-metal", "cannon", "flashlights", "tv", "securitycamera", "sign", "barrel", "hover", "sci-fi-cab",
		"vk1-a-jet", "strobe-lights", "speech-block", "glasscab-bundle", "beacon"
	};

	/// <summary>
	/// Null until a product is selected; ad rewards and purchases act on whichever id was selected
	/// last.
	/// </summary>
	private string IAPitemid = null;

	/// <summary>
	/// Closes the shop menu
	/// </summary>
	public void Close()
	{
		AnalyticsLogger.LogAnalyticsEvent("close shop");
		this.DarkBack.SetActive(false);
		this.gameObject.SetActive(false);

		// The interstitial is skipped whenever a BuildBattleManager instance exists.
		if(!BuildBattleManager.Instance){
			AdManager.ShowInterstitial();
		}
	}

	private void OnEnable()
	{
		EventBus.AddListener("OnPurchaseSuccess", OnPurchaseSuccess);
	}

	private void OnDisable()
	{
		// Stops the countdown and any pending ShowItems, so the next ShowPopup starts both again
		// from Init.
		StopAllCoroutines();
		EventBus.RemoveListener("OnPurchaseSuccess", OnPurchaseSuccess);
	}

	private void SetItemWatched(string id, bool value)
	{
		PlayerPrefs.SetInt("watched-" + id, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	void OnPurchaseSuccess(EventArgs e)
	{
		NameArgs args = e as NameArgs;

		// Maps the purchased name back to a shop item id; an empty result grants nothing.
		string prodIdObj = ItemCatalog.SharedCatalog.TraceItemId(args.Name);

		if (!String.IsNullOrEmpty(prodIdObj))
		{
			// Swaps Buy for Owned only if the purchase matches the item still selected, but the
			// block is granted either way.
			if (IAPitemid == prodIdObj)
			{
				this.ButtonBuy.SetActive(false);
				this.Owned.SetActive(true);
			}

			// The bundle id grants three separate blocks instead of itself.
			if (prodIdObj == "glasscab-bundle")
			{
				Inventory.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("glasscab1"));
				Inventory.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("glasscab2"));
				Inventory.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("glasscab3"));
			}
			else
			{
				Inventory.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo(prodIdObj));
			}
		}
	}

	private IEnumerator PromoTimerCountdown()
	{
		// Ends on its own once the promo time reaches zero, so the label stops updating.
		while(IsDiscount50())
		{
			yield return new WaitForSeconds(1f);
			UpdateTimerText();
		}
	}

	void OnRewardedAdWatched()
	{
		MarkProductAsObtained();
	}

	void SelectProduct(GameObject go)
	{
		Selection.gameObject.SetActive(true);
		Selection.position = go.transform.position;
		ProductButton prb = go.GetComponent<ProductButton>();
		var desc = prb.ItemDescription;
		ItemName.text = desc.Label;
		ItemDescription.text = desc.Category;
		// Watch-ad needs IsPowerItem and Buy needs HasAssetNameValue, and both are hidden once
		// IsFirstOptionOn is set; Owned shows in exactly that case.
		ButtonWatchAd.SetActive(ItemCatalog.SharedCatalog.IsPowerItem(prb.ProductId) && !ItemCatalog.SharedCatalog.IsFirstOptionOn(prb.ProductId));
		ButtonBuy.SetActive(ItemCatalog.SharedCatalog.HasAssetNameValue(prb.ProductId) && !ItemCatalog.SharedCatalog.IsFirstOptionOn(prb.ProductId));
		Owned.SetActive(ItemCatalog.SharedCatalog.IsFirstOptionOn(prb.ProductId));
		IAPitemid = prb.ProductId;
		// Marks the item as seen, which removes it from the IsThereNewItems count.
		SetItemWatched(prb.ProductId, true);
		EventBus.DispatchEvent("OnItemWatched", null);
	}

	public static int Discount50TimeLeft()
	{
		// Whole seconds until a fixed end time, rounded down: 3.7 seconds gives 3, and -0.5 gives
		// -1.
		return Mathf.FloorToInt((float)(new DateTime(2019,03,03) - DateTime.Now).TotalSeconds);
	}

	public void ShowPopup()
	{
		AnalyticsLogger.LogAnalyticsEvent("show shop");

		this.gameObject.SetActive(true);
		this.DarkBack.SetActive(true);
		Selection.gameObject.SetActive(false);
		Init();
 	}

	public void ShowError(string message)
	{
		this.SecondDarkBack.SetActive(true);
		ErrorPopup.SetActive(true);
		ErrorText.text = message;
	}

	void HideLoading()
	{
		CloseLoadingPopup();
	}

	bool IsItemWatched(string id)
	{
		var watched = PlayerPrefs.GetInt("watched-" + id, 0) == 1;
		return watched;
	}

	public bool IsThereNewItems(){
		// Returns true on the first item that is neither watched nor flagged by IsFirstOptionOn;
		// an empty list gives false.
		foreach(var item in Content2){
			if(!IsItemWatched(item) && !ItemCatalog.SharedCatalog.IsFirstOptionOn(item))
				return true;
		}
		return false;
	}

	IEnumerator WatchAdEditor()
	{
		yield return new WaitForSeconds(3f);
		MarkProductAsObtained();
	}

	public static bool IsDiscount50()
	{
		return Discount50TimeLeft() > 0;
	}

	IEnumerator ShowItems()
	{
		// Waits two frames after Init before building the buttons.
		yield return null;
		yield return null;

		var product2 = Content2;
		for (int i = 0; i < product2.Count; i++)
		{
			string item = product2[i];
			string prodIdObj = item;

			Debug.Log("shop: " + prodIdObj);

			if (ItemCatalog.SharedCatalog.IsFirstOptionOn(prodIdObj))
				continue;

			// do not show it!
			if (ItemCatalog.SharedCatalog.HasAssetNameValue(prodIdObj) && !InAppsInit.Inited)
				continue;

			Debug.Log("shop item added: " + prodIdObj);

			GameObject buttonObject = Instantiate(ButtonPrefab, Content);
			ProductButton productButton = buttonObject.GetComponent<ProductButton>();
			productButton.ProductId = prodIdObj;
			productButton.ItemDescription = ItemCatalog.SharedCatalog.PickItemInfo(prodIdObj);
			productButton.PriceText.text = ItemCatalog.SharedCatalog.GetDiscountPrice(prodIdObj);
			productButton.Picture.sprite = productButton.ItemDescription.LoadModBlockSprite();
			// buttonObject is declared inside the loop, so each listener selects its own button.
			buttonObject.GetComponent<Button>().onClick.AddListener(() => SelectProduct(buttonObject));
			productButton.OnItemWatched(null);
			// The discount badge shows only on paid items while the promo is running.
			productButton.Discount50.SetActive(IsDiscount50() && ItemCatalog.SharedCatalog.HasAssetNameValue(prodIdObj));
		}
	}

	void OnBillingStartError(string message)
	{
		CloseLoadingPopup();
		ShowError(message);
	}

	public void ShowLoadingPopup(){
		this.SecondDarkBack.SetActive(true);
		this.LoadingAdPopup.SetActive(true);
	}

	private void UpdateTimerText()
	{
		var timespam = TimeSpan.FromSeconds(Discount50TimeLeft());
		// Backslashes escape the literal letters; 90061 seconds renders as "1 days 01 hours 01
		// minutes 01 seconds".
		var remained = timespam.ToString(@"d\ \d\a\y\s\ hh\ \h\o\u\r\s\ mm\ \m\i\n\u\t\e\s\ ss\ \s\e\c\o\n\d\s");
		this.TimerText.text = "50% discount time left: " + remained;
	}

	public void OnActivatePromoClicked(){
		this.ActivatePromoPanel.SetActive(true);
	}

	public void WatchRewardedAd(){
		ShowLoadingPopup();
		// In the editor a three-second delay stands in for the ad; on a device the connection is
		// checked first.
		if (Application.isEditor)
		{
			StartCoroutine(WatchAdEditor());
		}
		else
		StartCoroutine(NetworkCoroutines.CheckConnection(TryToPlayVideoAd));
	}

	void MarkProductAsObtained()
	{
		Inventory.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo(IAPitemid));
		// Setting this flag hides the item from the next list and shows it as owned when selected.
		ItemCatalog.SharedCatalog.StoreOptionFlag(IAPitemid, true);
		HideLoading();
		ButtonWatchAd.SetActive(false);
	}

	public void Init()
	{
		ItemDescription.text = string.Empty;
		ItemName.text = string.Empty;
		ButtonWatchAd.SetActive(false);
		ButtonBuy.SetActive(false);
		ContentLayout.ClearTransform(Content);
		this.Timer.SetActive(IsDiscount50());
		if(IsDiscount50())
		{
			UpdateTimerText();
			StartCoroutine(PromoTimerCountdown());
		}
		StartCoroutine(ShowItems());
	}

	public void CloseLoadingPopup()
	{
		this.SecondDarkBack.SetActive(false);
		this.LoadingAdPopup.SetActive(false);
	}

	void TryToPlayVideoAd(bool val)
	{
		if(val){
			// A successful ad grants the item, the second callback only closes the loading popup,
			// and an error shows its message.
			AdManager.ShowRewarded(OnRewardedAdWatched, HideLoading, OnBillingStartError);
		}else{
			CloseLoadingPopup();
			ShowError("Turn On internet and restart the game");
		}
	}

	public void OnBuyClicked()
	{
		if(InAppsInit.Inited)
		{
			// While the promo runs, the discounted SKU is bought in place of the regular one.
			var sku = IsDiscount50() ? ItemCatalog.SharedCatalog.GetDiscountAssetNameFor(IAPitemid) : ItemCatalog.SharedCatalog.GetAssetNameSource(IAPitemid);
			GoogleIAB.purchaseProduct(sku, string.Empty, string.Empty);
		}
	}
}
