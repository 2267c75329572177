/*
 * Sets up a Unity UI card for one mod, loads its picture and handles its install and uninstall
 * buttons. Init should run once the public fields are assigned; it loads the picture from a local
 * file path first, and otherwise from a URL through a coroutine. Install posts a "DownloadMod"
 * event carrying this card, while uninstall deletes the mod by ID.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ModCard : MonoBehaviour
{
	public Text Title;
	public Text Description;
	public Text Author;
	public Text Version;
	public Image Image;
	public string ImagePath;
	public string ImageUrl;
	public string ID;
	public GameObject InstallButton;
	public GameObject UninstallButton;
	public GameObject UpdateButton;

	private IEnumerator LoadImageFromUrl()
    {
		yield return new WaitForEndOfFrame();

		var www = new WWW(ImageUrl);

		yield return www;

		// On success the sprite is centred at 100 pixels per unit; on failure the sprite is
		// cleared and the error is logged with its URL.
		if (string.IsNullOrEmpty(www.error))
		{
			var texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);

			www.LoadImageIntoTexture(texture);

			var rect = new Rect(0, 0, texture.width, texture.height);

			var pivot = new Vector2(0.5f, 0.5f);

			var sprite = Sprite.Create(texture, rect, pivot, 100);

			Image.sprite = sprite;
		}
		else
		{
			Image.sprite = null;
			Debug.Log(www.error + "[" + ImageUrl + "]");
		}

		www.Dispose();
	}

	public void Init()
	{
		// When neither source is set, the existing sprite is kept.
		if (!string.IsNullOrEmpty(ImagePath))
		{
			Image.sprite = LoadSprite(ImagePath);
		}
		else if (!string.IsNullOrEmpty(ImageUrl))
		{
			StartCoroutine(LoadImageFromUrl());
		}
	}

	public void OnInstallClicked()
	{
		EventBus.DispatchEvent("DownloadMod", new ModCardArgs() { Card = this });
	}

	public void OnUninstallClicked()
	{
		ModLoader.DeleteMod(ID);

		// Cards with a URL stay listed and just swap buttons; local-only cards make the browser
		// reload.
		if (!string.IsNullOrEmpty(ImageUrl))
		{
			UninstallButton.SetActive(false);
			InstallButton.SetActive(true);
		}
		else if (!string.IsNullOrEmpty(ImagePath))
		{
			EventBus.DispatchEvent("ReloadModBrowser");
		}
	}

	public void OnUpdateClicked()
	{
	}

	public Sprite LoadSprite(string path)
	{
		Debug.Log("load " + path);

		// A missing file yields null, which clears the card's sprite.
		if (!File.Exists(path))
		{
			return null;
		}

		var texture = LoadTexture(path);

		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
	}

	public Texture2D LoadTexture(string path)
	{
		byte[] bytes = File.ReadAllBytes(path);

		// LoadImage resizes this placeholder to the image's real size.
		var texture = new Texture2D(100, 100, TextureFormat.ARGB32, false);

		texture.LoadImage(bytes);

		texture.name = Path.GetFileName(path);

		return texture;
	}
}
