/*
 * Shows the lamp only while the shop popup reports new items, checking once at start and again on
 * each item-watched event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewItemsLamp : MonoBehaviour
{
	//Construction
	public ShopPopup ShopPopup;
	public GameObject Lamp;

	//Start
	void Start()
	{
		//Initializing
		Trigger(null);
		EventBus.AddListener("OnItemWatched", Trigger);
	}

	//Events
	void OnDestroy()
	{
		// Unsubscribing keeps the bus from calling Trigger after this object is destroyed.
		EventBus.RemoveListener("OnItemWatched", Trigger);
	}
	void Trigger(System.EventArgs args)
	{
		Lamp.SetActive(ShopPopup.IsThereNewItems());
	}
}
