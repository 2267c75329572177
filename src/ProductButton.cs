/*
 * Hides the lamp for products whose watched flag is saved in PlayerPrefs, rechecking each time the
 * event bus raises OnItemWatched while the button is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProductButton : MonoBehaviour
{ 
    public Text PriceText;
    public Image Picture;
    public GameObject Lamp;
    public BlockData ItemDescription;
    public GameObject Discount50;
    public string ProductId;

	private void OnEnable()
	{
		EventBus.AddListener("OnItemWatched", new Action<EventArgs>(this.OnItemWatched));
	}

	private void OnDisable()
	{
		EventBus.RemoveListener("OnItemWatched", new Action<EventArgs>(this.OnItemWatched));
	}

    public void OnItemWatched(EventArgs e)
	{
		// The lamp shows while the item is unwatched and turns off once it is watched.
		this.Lamp.SetActive(!this.IsItemWatched());
	}

	private bool IsItemWatched()
	{
		Debug.Log("productid: " + this.ProductId);
		// A missing key reads as 0, so an item counts as watched only when its stored value is
		// exactly 1.
		return PlayerPrefs.GetInt("watched-" + this.ProductId, 0) == 1;
	}
}
