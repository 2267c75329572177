/*
 * Drives a world-selection menu made of scene objects wired in the inspector. Methods taking a
 * world name parse it into a SceneLoader.WorldId, hand it to SceneLoader, and swap this menu's
 * visibility with CreateCanvas. Methods taking a LockedWorld store it in currentLockedWorld and
 * toggle the dark backdrop and the rewarded popup. The watch/confirm methods then start that
 * world's rewarded ad and rearrange the popups. Many public methods only toggle the same one or
 * two objects, so several names lead to the same screen state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectWorldMenu : MonoBehaviour
{
	/// <summary>
	/// Screen shown again when Escape leaves this menu.
	/// </summary>
	public GameObject LoadOrNew;
	public GameObject CreateCanvas;
	/// <summary>
	/// Backdrop shared by the rewarded and error popups, so hiding one popup's backdrop also dims
	/// nothing behind the other.
	/// </summary>
	public GameObject DarkBack;
	public GameObject RewardedPopup;
	public GameObject LoadingPopup;
	public GameObject ErrorPopup;
	public Text ErrorMessage;

	/// <summary>
	/// Set only by the methods that take a LockedWorld; every method calling WatchRewardedAd needs
	/// one of them to run first, or it throws NullReferenceException.
	/// </summary>
	private LockedWorld currentLockedWorld;

	/// <summary>
	/// Polled every frame while this object is active, so Escape only works while the menu is
	/// showing.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			gameObject.SetActive(false);
			LoadOrNew.SetActive(true);

			// Also clears the loading popup so it is not left visible over LoadOrNew.
			CloseLoading();
		}
	}

	/// <summary>
	/// worldName must match a WorldId member name exactly; Enum.Parse is case-sensitive here and
	/// throws ArgumentException for an unknown name. A numeric string such as "2" also parses, to
	/// the value 2.
	/// </summary>
	public void OnSelectWorldClicked(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.SetCurrentWorld(worldId);

		// Hides this menu and opens CreateCanvas, moving the flow on to the create step.
		gameObject.SetActive(false);
		CreateCanvas.SetActive(true);
	}

	/// <summary>
	/// Remembers which locked world the popup is about so a later watch click can start that
	/// world's ad.
	/// </summary>
	public void ShowRewardedPopup(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(true);
	}

	/// <summary>
	/// Starts the ad before closing the popup; the loading popup stays up until CloseLoading, a
	/// Hide variant or Escape clears it.
	/// </summary>
	public void OnWatchClicked()
	{
		currentLockedWorld.WatchRewardedAd();
		CloseRewardedPopup();
		ShowLoading();
	}

	/// <summary>
	/// Only activates LoadingPopup; it leaves DarkBack and the other popups untouched.
	/// </summary>
	public void ShowLoading()
	{
		LoadingPopup.SetActive(true);
	}

	public void CloseLoading()
	{
		LoadingPopup.SetActive(false);
	}

	public void CloseRewardedPopup()
	{
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(false);
	}

	/// <summary>
	/// Writes the text before activating the popup so it opens with the new message.
	/// </summary>
	public void ShowError(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(true);
	}

	public void ShowLoadingBackdrop()
	{
		LoadingPopup.SetActive(true);
	}

	public void ShowLoadingPopup()
	{
		LoadingPopup.SetActive(true);
	}

	/// <summary>
	/// Hides both this menu and CreateCanvas, so neither screen is visible afterwards.
	/// </summary>
	public void DeactivateWorldByName(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.ReplaceCurrentWorld(worldId);

		gameObject.SetActive(false);
		CreateCanvas.SetActive(false);
	}

	/// <summary>
	/// Updates the text and dims the screen but keeps ErrorPopup hidden; the message appears only
	/// when ErrorPopup is later activated.
	/// </summary>
	public void ShowErrorTextDimmed(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(false);
	}

	/// <summary>
	/// Leaves the new text in ErrorMessage while hiding both the backdrop and the error popup.
	/// </summary>
	public void SetErrorTextAndDismiss(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(false);
		ErrorPopup.SetActive(false);
	}

	/// <summary>
	/// Keeps the backdrop on while closing the rewarded popup.
	/// </summary>
	public void ShowDarkPanel()
	{
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(false);
	}

	public void ShowLoadingOverlay()
	{
		LoadingPopup.SetActive(true);
	}

	/// <summary>
	/// Stores the world for a later ad call while showing only the backdrop.
	/// </summary>
	public void SetWorldShowDark(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(false);
	}

	public void HideLoadingSpinner()
	{
		LoadingPopup.SetActive(false);
	}

	/// <summary>
	/// Uses SetPendingWorld rather than SetCurrentWorld, and keeps this menu shown with
	/// CreateCanvas hidden.
	/// </summary>
	public void LoadWorldByName(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.SetPendingWorld(worldId);

		gameObject.SetActive(true);
		CreateCanvas.SetActive(false);
	}

	public void ShowErrorTextNoPopup(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(false);
	}

	public void ShowLoadingNotice()
	{
		LoadingPopup.SetActive(true);
	}

	public void HideLoadingFrame()
	{
		LoadingPopup.SetActive(false);
	}

	public void HideLoadingPanel()
	{
		LoadingPopup.SetActive(false);
	}

	public void HideLoadingOverlay()
	{
		LoadingPopup.SetActive(false);
	}

	public void ShowDarkWithoutReward()
	{
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(false);
	}

	public void SetErrorTextQuietly(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(false);
		ErrorPopup.SetActive(false);
	}

	/// <summary>
	/// Starts the ad, shows the rewarded popup without a backdrop, then hides the loading popup.
	/// </summary>
	public void CancelWorldWithReward()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedBanner();
		HideLoadingDialog();
	}

	/// <summary>
	/// Same parsing as above, but this menu stays visible and CreateCanvas is hidden.
	/// </summary>
	public void ReactivateWorldByName(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.ReplaceCurrentWorld(worldId);

		gameObject.SetActive(true);
		CreateCanvas.SetActive(false);
	}

	public void ShowErrorTextBackdrop(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(false);
	}

	/// <summary>
	/// Starts the ad, reopens the rewarded popup without backdrop and shows loading.
	/// </summary>
	public void RetryWorldLoad()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedNotice();
		ShowLoadingPanel();
	}

	public void ShowLoadingPanel()
	{
		LoadingPopup.SetActive(true);
	}

	public void ShowRewardedPanel()
	{
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(true);
	}

	public void HideLoadingPopup()
	{
		LoadingPopup.SetActive(false);
	}

	public void HideLoadingIndicator()
	{
		LoadingPopup.SetActive(false);
	}

	/// <summary>
	/// Ends with the loading popup hidden, unlike OnWatchClicked which ends with it shown.
	/// </summary>
	public void OnWatchAdConfirmed()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedOverlay();
		HideLoadingOverlay();
	}

	public void ShowDarkBackdrop()
	{
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(false);
	}

	/// <summary>
	/// After the ad call only the backdrop remains; rewarded and loading popups are both hidden.
	/// </summary>
	public void ConfirmWorldChoice()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowDarkWithoutReward();
		HideLoadingPopup();
	}

	public void ShowLoadingScreen()
	{
		LoadingPopup.SetActive(true);
	}

	public void SetErrorTextOnly(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(false);
		ErrorPopup.SetActive(false);
	}

	public void ShowRewardedOverlay()
	{
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(true);
	}

	public void ShowErrorPopupWithText(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(true);
	}

	/// <summary>
	/// Leaves the rewarded popup and the loading popup active at the same time.
	/// </summary>
	public void ConfirmWorldAndShowRewards()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedDialog();
		ShowLoadingBackdrop();
	}

	public void ShowRewardedBanner()
	{
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(true);
	}

	/// <summary>
	/// Stores the world through StoreCurrentWorld, then moves to CreateCanvas as
	/// OnSelectWorldClicked does.
	/// </summary>
	public void StartWorldFromName(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.StoreCurrentWorld(worldId);

		gameObject.SetActive(false);
		CreateCanvas.SetActive(true);
	}

	/// <summary>
	/// Stores the world and opens the rewarded popup over the backdrop, the same state
	/// ShowRewardedPopup produces.
	/// </summary>
	public void SetWorldShowRewarded(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(true);
	}

	public void ShowLoadingDialog()
	{
		LoadingPopup.SetActive(true);
	}

	/// <summary>
	/// Sets the current world but keeps this menu open instead of moving to CreateCanvas.
	/// </summary>
	public void ResumeWorldByName(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.SetCurrentWorld(worldId);

		gameObject.SetActive(true);
		CreateCanvas.SetActive(false);
	}

	/// <summary>
	/// Records the world while closing both the backdrop and the rewarded popup.
	/// </summary>
	public void SetWorldHidden(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(false);
	}

	public void HideLoadingBanner()
	{
		LoadingPopup.SetActive(false);
	}

	public void SetWorldAndDismiss(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(false);
	}

	public void ShowLoadingSpinner()
	{
		LoadingPopup.SetActive(true);
	}

	public void ShowErrorPopupDimmed(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(true);
	}

	public void HideLoadingNotice()
	{
		LoadingPopup.SetActive(false);
	}

	public void HideLoadingDialog()
	{
		LoadingPopup.SetActive(false);
	}

	public void SetWorldOpenRewardPopup(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(true);
	}

	public void SetErrorTextHidden(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(false);
		ErrorPopup.SetActive(false);
	}

	/// <summary>
	/// Same sequence as ConfirmWorldAndShowRewards.
	/// </summary>
	public void ConfirmWorldWithLoading()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedDialog();
		ShowLoadingBackdrop();
	}

	public void ApplyWorldRewardShow()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedDialog();
		ShowLoadingNotice();
	}

	/// <summary>
	/// Leaves the backdrop and loading popup up with the rewarded popup closed.
	/// </summary>
	public void CancelWorldDarkLoad()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowDarkWithoutReward();
		ShowLoadingBackdrop();
	}

	public void ShowLoadingFrame()
	{
		LoadingPopup.SetActive(true);
	}

	public void ShowRewardedNotice()
	{
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(true);
	}

	public void ConfirmWorldShowRewardPanel()
	{
		currentLockedWorld.WatchRewardedAd();
		ShowRewardedPanel();
		ShowLoadingPanel();
	}

	public void ShowErrorPopupAlert(string msg)
	{
		ErrorMessage.text = msg;
		DarkBack.SetActive(true);
		ErrorPopup.SetActive(true);
	}

	public void HideLoadingBackdrop()
	{
		LoadingPopup.SetActive(false);
	}

	/// <summary>
	/// Leaves both this menu and CreateCanvas active after setting the pending world.
	/// </summary>
	public void LoadWorldAndShowCanvas(string worldName)
	{
		SceneLoader.WorldId worldId = (SceneLoader.WorldId)System.Enum.Parse(typeof(SceneLoader.WorldId), worldName);
		SceneLoader.SetPendingWorld(worldId);

		gameObject.SetActive(true);
		CreateCanvas.SetActive(true);
	}

	public void ShowDarkOnly()
	{
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(false);
	}

	public void ShowLoadingWindow()
	{
		LoadingPopup.SetActive(true);
	}

	public void ShowRewardedDialog()
	{
		DarkBack.SetActive(false);
		RewardedPopup.SetActive(true);
	}

	public void HideLoadingWindow()
	{
		LoadingPopup.SetActive(false);
	}

	/// <summary>
	/// Same state change as SetWorldOpenRewardPopup and ShowRewardedPopup.
	/// </summary>
	public void SetWorldAndShowReward(LockedWorld world)
	{
		currentLockedWorld = world;
		DarkBack.SetActive(true);
		RewardedPopup.SetActive(true);
	}

}
