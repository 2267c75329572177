/*
 * Shows the block registry as a scrollable grid of buttons and displays the details of whichever
 * block is clicked. Init clones the first button until the grid has whole rows of eight, then sets
 * each button's sprite and click handler. OnEnable runs RefreshSlots again on the existing
 * buttons, so Init has to run first or the refresh loop does nothing. OnItemClick records the
 * selected index and a link, which OnAddToQuickAccessClick and OnCreditsClicked then use. Clicking
 * the same filled slot twice within the double-click window adds it to quick access.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;


public class InventoryPopup : MonoBehaviour
{
	public GameObject DarkBack;
	public float CellHeight = 100;
	public BlockRegistry Inventory;
	public SlotAllocator QuickAccess;
	public GameObject FirstButton;
	public Color EmptyColor;
	public Color ItemColor;
	public Transform Selection;
	public Text ItemName;
	public Text ItemDescription;
	public Text Credit;
	public RectTransform Content;

	/// <summary>
	/// -1 means nothing is selected, and OnAddToQuickAccessClick then does nothing.
	/// </summary>
	private int _clickedID = -1;

	private List<GameObject> _instances = new List<GameObject>();
	private int _totalCount = 64;
	private string _clickURL;
	private int _lastID;
	private float _lastItemClickTime;

	[DllImport("native-lib")]
	private static extern void FooBarMethod();

	private void OnEnable()
	{
		this.RefreshSlots();
	}

	private void RefreshSlots()
	{
		for (int i = 0; i < this._instances.Count; i++)
		{
			// Each lambda captures its own copy of the index, so every button reports its own slot
			// and not the final loop value.
			int index = i;

			GameObject obj = this._instances[i];
			Button button = obj.GetComponent<Button>();
			Image image = obj.GetComponent<Image>();
			image.sprite = i < this.Inventory.Blocks.Count ? this.Inventory.Blocks[i].LoadModBlockSprite() : null;
			image.color = image.sprite != null ? this.ItemColor : this.EmptyColor;
			// Clearing the listeners first means each refresh leaves exactly one handler per
			// button.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => this.OnItemClick(index));
		}

		this.ItemName.text = string.Empty;
		this.ItemDescription.text = string.Empty;
		this.Selection.gameObject.SetActive(false);
		this._clickURL = string.Empty;
		this.Credit.text = string.Empty;
	}

	public void ShowPopup()
	{
		AnalyticsLogger.LogAnalyticsEvent("show inventory");
		this.gameObject.SetActive(true);
		this.DarkBack.SetActive(true);
	}

	public void OnCreditsClicked()
	{
		AnalyticsLogger.LogAnalyticsEvent("Credits " + this.ItemName.text + " clicked");
		Application.OpenURL(this._clickURL);
	}

	public void Close()
	{
		AnalyticsLogger.LogAnalyticsEvent("close inventory");
		this.DarkBack.SetActive(false);
		this.gameObject.SetActive(false);

		// Unity's object truth test treats a null or destroyed manager as false, so the
		// interstitial shows only then.
		if (!BuildBattleManager.Instance)
		{
			AdManager.ShowInterstitial();
		}
	}

	public void Init()
	{
		if (!Application.isEditor)
		{
			FooBarMethod();
		}

		Transform parent = this.FirstButton.transform.parent;
		this._instances.Add(this.FirstButton);
		// Always adds one row beyond the filled ones. For example, 20 blocks give 20/8 = 2, so (1
		// + 2) * 8 = 24 slots. Exactly 16 blocks give 24 as well.
		this._totalCount = (1 + this.Inventory.Blocks.Count / 8) * 8;
		// Each row is 100 units tall plus 10 of padding, so 24 slots give 3 rows and a height of
		// 310.
		this.Content.sizeDelta = new Vector2(0, 100 * (this._totalCount / 8) + 10);

		// create buttons
		for (int i = 1; i < this._totalCount; i++)
		{
			this._instances.Add(Instantiate(this.FirstButton, parent));
		}

		for (int i = 0; i < this._totalCount; i++)
		{
			int index = i;

			GameObject obj = this._instances[i];
			Button button = obj.GetComponent<Button>();
			Image image = obj.GetComponent<Image>();
			image.sprite = i < this.Inventory.Blocks.Count ? this.Inventory.Blocks[i].LoadModBlockSprite() : null;
			image.color = image.sprite != null ? this.ItemColor : this.EmptyColor;
			int id = index;
			button.onClick.AddListener(() => this.OnItemClick(id));
		}

		this.ItemName.text = string.Empty;
		this.ItemDescription.text = string.Empty;
		this.Selection.gameObject.SetActive(false);
		this._clickURL = string.Empty;
		this.Credit.text = string.Empty;
	}

	public void OnQuickAccessItemRemovedClicked(int id)
	{
		AnalyticsLogger.LogAnalyticsEvent("removed from quick access");
		this.QuickAccess.ReleaseSlot12(id);
	}

	public void OnAddToQuickAccessClick()
	{
		AnalyticsLogger.LogAnalyticsEvent("add to quick access clicked");
		if (this._clickedID != -1)
		{
			AnalyticsLogger.LogAnalyticsEvent("added to quick access");
			this.QuickAccess.StoreValue33(this._clickedID);
		}
	}

	public void OnItemClick(int id)
	{
		// A second click on the same slot within GameConfig.DoubleClickSeconds adds it to quick
		// access instead of selecting it again.
		if (this._lastID == id && this._lastItemClickTime + GameConfig.DoubleClickSeconds > Time.time)
		{
			this.OnAddToQuickAccessClick();
		}
		else
		{
			AnalyticsLogger.LogAnalyticsEvent("inventory item clicked");

			// Empty slots return before the last-click fields change, so they never count toward a
			// double click.
			if (id >= this.Inventory.Blocks.Count)
			{
				return;
			}

			GameObject obj = this._instances[id];
			this.Selection.gameObject.SetActive(true);
			this.Selection.position = obj.transform.position;
			this._clickedID = id;
			this.ItemName.text = this.Inventory.Blocks[id].Label;
			this.ItemDescription.text = this.Inventory.Blocks[id].Category;
			this.Credit.text = this.Inventory.Blocks[id].Description;
			// The block's Tooltip is stored as the link that OnCreditsClicked opens.
			this._clickURL = this.Inventory.Blocks[id].Tooltip;
			this._lastItemClickTime = Time.time;
			this._lastID = id;
		}
	}
}
