/*
 * Each time the row is enabled, it waits until the end of the frame, downloads the image at
 * IconUrl and shows it in Icon, or shows ErrorSprite if the download reports an error. All six
 * click handlers pass the row itself to the one OnClick callback, so the receiver can tell which
 * row was clicked but not which part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单行缩略图
/// </summary>
public class CatalogRow : MonoBehaviour
{
    public Text NameText;
    public Image Icon;
    //缩略图
    public string IconUrl;
    //收缩图路径
    public string DownloadUrl;
    //下载地址
    public Text DescriptionText;
    public Text AuthorText;
    public Text SizeText;
    /// <summary>
    /// This must be assigned before any click handler runs, because every handler invokes it
    /// without a null check.
    /// </summary>
    public System.Action<CatalogRow> OnClick;
    public Sprite ErrorSprite;

    
    void OnEnable()
    {
        StartCoroutine(LoadSprite());
    }

    IEnumerator LoadSprite()
    {
        // Waiting here means IconUrl is read after the end of the frame, so a value set just after
        // activation is still used.
        yield return new WaitForEndOfFrame();
        //不优化的话图片过多，消耗资源过多
        WWW TextureLoader = new WWW(IconUrl);
        yield return TextureLoader;
        if (string.IsNullOrEmpty(TextureLoader.error))
        {
            Texture2D tmpTex = new Texture2D(TextureLoader.texture.width, TextureLoader.texture.height, TextureFormat.DXT1, false);
            TextureLoader.LoadImageIntoTexture(tmpTex);
            //载入缩略图到Sprite
            Rect rec = new Rect(00, 0, tmpTex.width, tmpTex.height);
            // The pivot is the centre and the scale is 100 pixels per unit, so a 200x100 image
            // becomes a sprite 2 by 1 units.
            Sprite tmpSprite = Sprite.Create(tmpTex, rec, new Vector2(0.5f, 0.5f), 100);
            Icon.sprite = tmpSprite;
            //显示缩略图
        }
        else
        {
            Icon.sprite = ErrorSprite;
			Debug.Log(TextureLoader.error +"[" + IconUrl + "]");
            //加载不出显示报错图片
        }

        // This runs after both the success and the error branch.
        if (TextureLoader != null)
            TextureLoader.Dispose();//用完销毁
    }

    public void RaiseNameClick()
    {
        OnClick(this);
    }

    public void OnDownloadClick()
    {
        OnClick(this);
    }

    public void RaiseAuthorClick()
    {
        OnClick(this);
    }

    public void RaiseSizeClick()
    {
        OnClick(this);
    }

    public void RaiseDescriptionClick()
    {
        OnClick(this);
    }

    public void RaiseIconClick()
    {
        OnClick(this);
    }
}
