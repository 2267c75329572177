/*
 * Shows a catalog of downloadable levels and downloads the one the user picks. Each time the menu
 * is enabled it clears the list, starts a catalog-loading coroutine, and on success creates one
 * row per entry. Each row's click callback starts a Download coroutine. The coroutine handle and
 * the WWW request are kept in fields so CancelDownload can stop and dispose them. Escape or Back
 * hides this menu and shows the slots menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CatalogMenu : MonoBehaviour
{
    public GameObject EmptyRow;
    public Transform Content;
    public GameObject EntryPrefab;

    public GameObject DownloadPopup;
    public Text DownloadPopupName;
    public Slider DownloadSlider;

    public GameObject ErrorPopup;
    public Text ErrorMessage;
    public GameObject DarkPanel;

    public ScrollRect ScrollRect;
    public GameObject LoadingPanel;
    public GameObject SlotsMenu;

    private bool inAppCancel;
    private WWW downloadWwc;
    private Coroutine downloadCoroutine;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClicked();
        }
    }


    public void OnBackClicked()
    {
        gameObject.SetActive(false);
        SlotsMenu.SetActive(true);
    }

    void OnEnable()
    {
        // This runs on every enable, so the list is rebuilt fresh each time the menu is shown.
        EmptyRow.GetComponentInChildren<Text>().text = "loading...";
        removeAll();
        StartCoroutine(new CatalogLoader().LoadCatalog22((catalog) =>
        {
            OnGetCatalogSuccess(catalog);
        }, (e) => OnGetCatalogFail(e)));
    }


    public void OnDownloadClicked(CatalogRow row)
    {
        downloadCoroutine = StartCoroutine(Download(row));
    }

    private void AddErrorMessage(string message)
    {
        DarkPanel.SetActive(true);
        ErrorMessage.text = message;
        ErrorPopup.SetActive(true);
    }

    private void OnGetCatalogSuccess(Catalog catalog)
    {
        EmptyRow.GetComponentInChildren<Text>().text = "Nothing found";
        // The placeholder row stays visible only when the catalog has zero entries.
        EmptyRow.SetActive(catalog.Entries.Count == 0);
        foreach (CatalogEntry entry in catalog.Entries)
        {
            var go = Instantiate(EntryPrefab, Content);
            var row = go.GetComponent<CatalogRow>();
            row.NameText.text = entry.name;
            row.DescriptionText.text = entry.description;
            row.AuthorText.text = entry.author;
            row.DownloadUrl = entry.download;
            row.IconUrl = entry.icon;
            row.SizeText.text = entry.size;
            // The row passes itself back, so the download uses that row's URL and labels.
            row.OnClick = (clickedRow) => { OnDownloadClicked(clickedRow); };
        }
        StartCoroutine(forceNormalizedPosition());
    }

    /// <summary>
    /// Waits for two end-of-frame points before scrolling, so the new rows have had frames to lay
    /// out. A normalized position of (0, 1) is the top of the ScrollRect.
    /// </summary>
    private IEnumerator forceNormalizedPosition()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ScrollRect.normalizedPosition = new Vector2(0, 1);
    }

    private void removeAll()
    {
        // Iterates from the last child down because DestroyImmediate removes children at once,
        // which would shift the indices of a forward loop.
        for (int i = Content.childCount - 1; i >= 0; i--)
        {
            var child = Content.GetChild(i);
            // The child named "Empty" is kept and reactivated. It is the placeholder row that
            // shows status text.
            if (!child.name.Equals("Empty"))
            {
                DestroyImmediate(child.gameObject);
            } 
            else
            {
                child.gameObject.SetActive(true);
            }

        }
    }

    private void OnGetCatalogFail(string message)
    {
        EmptyRow.GetComponentInChildren<Text>().text = "Check internet connection";
        Debug.Log(message);
        AddErrorMessage(message);
    }

    private IEnumerator Download(CatalogRow entry)
    {
        DownloadPopup.SetActive(true);
        DownloadSlider.value = 0;
        DownloadPopupName.text = entry.NameText.text + " (" + entry.SizeText.text + ")";
        inAppCancel = true;
        downloadWwc = new WWW(entry.DownloadUrl);
        // Polls every 0.1 s until the request reports an error or its progress reaches 1.
        while (string.IsNullOrEmpty(downloadWwc.error) && downloadWwc.progress < 1)
        {
            DownloadSlider.value = downloadWwc.progress;
            yield return new WaitForSeconds(0.1f);
        }
        if (!string.IsNullOrEmpty(downloadWwc.error))
        {
            AddErrorMessage(downloadWwc.error);
            Debug.Log("error: " + downloadWwc.error);
        }
        else
        {
            var file = downloadWwc.text;
            // The save name is the URL's last path segment with the 10-character suffix
            // "_4_sss.txt" removed. For "a/lvl_4_sss.txt" (length 15, slash at 1), the start is 2
            // and the length is 15-1-10-1=3, giving "lvl".
            LevelSaver.Instance.SaveName = entry.DownloadUrl.Substring(entry.DownloadUrl.LastIndexOf("/") + 1,
                entry.DownloadUrl.Length - entry.DownloadUrl.LastIndexOf("/") - ("_" + 4 + "_sss.txt").Length - 1);
            Debug.Log("save name: " + LevelSaver.Instance.SaveName);
            LoadingPanel.SetActive(true);
            LevelSaver.Instance.LoadVersion4Level(file, this);
        }
        DownloadPopup.SetActive(false);
        inAppCancel = false;
    }

    /// <summary>
    /// Stops the coroutine first so it no longer polls the request, then disposes the request. Both
    /// fields are nulled, so a repeated call does nothing.
    /// </summary>
    public void CancelDownload()
    {
        if (downloadCoroutine != null)
        {
            StopCoroutine(downloadCoroutine);
            downloadCoroutine = null;
        }
        if (downloadWwc != null)
        {
            downloadWwc.Dispose();
            downloadWwc = null;
        }
    }
}
