/*
 * One save slot row whose buttons pass SaveName and SaverVersion to SlotsMenu, while Refresh
 * colors it by version.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotUI : MonoBehaviour
{
	public string SaveName;

	public SlotsMenu SlotsMenu;

	public Text SaveNameText;

	public int SaverVersion;

	public Text SizeText;

	public Text DateText;

	public Image Background;

	public GameObject OldVersion;

	public void OnSlotClicked()
	{
		// Only a SaverVersion of 4 lets the slot be opened, while delete and share forward any
		// version.
		if (SaverVersion != 4)
		{
			return;
		}
		SlotsMenu.OnSlotClicked(SaveName, SaverVersion);
	}

	public void Refresh()
	{
		// Refresh must run after SaverVersion is set, or the color and OldVersion state go stale.
		if (SaverVersion != 4)
		{
			Background.color = GameConfig.LightGrayColor;
			OldVersion.SetActive(value: true);
		}
		else
		{
			Background.color = GameConfig.YellowColor;
			OldVersion.SetActive(value: false);
		}
	}

	public void OnDeleteClicked()
	{
		SlotsMenu.OnDeleteClicked(SaveName, SaverVersion);
	}

	public void OnShareClicked()
	{
		SlotsMenu.OnShareClicked(SaveName, SaverVersion);
	}
}
