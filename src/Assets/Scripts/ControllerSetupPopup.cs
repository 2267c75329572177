/*
 * Edits a Controller's bearings, speed and loop flag: ShowPopup copies its state into the UI and
 * builds one row per bearing, and Apply, also run by Close, writes rows, toggle and slider back.
 * Row and bearing share an index, so Apply needs ShowPopup first and an unchanged bearing count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ControllerSetupPopup : MonoBehaviour
{
	public GameObject DarkPanel;
	public Transform Items;
	public Transform ContentRect;
	public Transform ItemsPanelRect;
	public GameObject RowPrefab;
	public Controller Controller;
	public ScrollRect ScrollRect;
	public GameObject EditButtons;
	public Slider SpeedSlider;
	public Toggle LoopToggle;
	public GameObject Tip;

	private ControllerRow[] rows;

	public void ShowPopup(Controller p)
	{
		AnalyticsLogger.LogAnalyticsEvent("controller setup show");

		Controller = p;
		gameObject.SetActive(true);
		DarkPanel.SetActive(true);

		// The slider holds speed times ten, truncated, so speed 1.25 shows as 12 and Apply writes
		// back 1.2.
		SpeedSlider.value = (int) (p.Speed * 10);
		LoopToggle.isOn = p.IsLooped;
		EditButtons.SetActive(false);

		// The loop runs backwards because destroying a child shifts later indexes, and
		// DestroyImmediate clears the old rows before new ones are added.
		for (int i = Items.childCount - 1; i >= 0; --i)
			DestroyImmediate(Items.GetChild(i).gameObject);

		rows = new ControllerRow[Controller.Bearings.Count];

		var rt = ContentRect.GetComponent<RectTransform>();
		// Each row takes 156 units of height, so 4 bearings give 624.
		rt.sizeDelta = new Vector2(rt.sizeDelta.x, 156 * Controller.Bearings.Count);

		var rt2 = ItemsPanelRect.GetComponent<RectTransform>();
		rt2.sizeDelta = new Vector2(rt2.sizeDelta.x, 156 * Controller.Bearings.Count);

		Tip.SetActive(Controller.Bearings.Count == 0);

		for (int i = 0; i < Controller.Bearings.Count; ++i)
		{
			var rot = Controller.Bearings[i].Values;
			GameObject go = Instantiate(RowPrefab, Items);
			ControllerRow cr = go.GetComponent<ControllerRow>();
			rows[i] = cr;
			cr.EditorButtons = EditButtons;
			cr.Init(i + 1, rot);
		}

		StartCoroutine(ScrollStart());
	}

	IEnumerator ScrollStart()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		ScrollRect.normalizedPosition = new Vector2(0, 1);
	}

	public void Apply()
	{
		for (int i = 0; i < Controller.Bearings.Count; ++i)
		{
			Controller.Bearings[i].Values = rows[i].GetRotations();
		}

		Controller.ApplySettings();
		Controller.IsLooped = LoopToggle.isOn;
		Controller.Speed = SpeedSlider.value / 10f;
	}

	public void Close()
	{
		AnalyticsLogger.LogAnalyticsEvent("controller setup close");
		DarkPanel.SetActive(false);
		gameObject.SetActive(false);
		Apply();
	}
}
