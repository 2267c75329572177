/*
 * Opens the inspector-set Url whenever a button invokes OnButtonClick.
 */
using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour {
    public string Url;
	
	public void OnButtonClick () {
		Application.OpenURL(Url);
	}
}
