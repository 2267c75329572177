/*
 * Drives a two-tab mod screen: Browse lists the remote catalog and Installed lists folders under
 * persistentDataPath/mods, both rebuilt into Content as ModCard instances. Installing runs in
 * stages: StartDownload fetches downloads/<id>.zip with a WebClient, OnDownloadCompleted hands off
 * to StartExtraction, and that runs the extraction call on a worker thread while the
 * TrackExtraction coroutine polls it each frame and moves the popup slider. selectedCard, the
 * paths and the counters are shared across these stages, so one install is tracked at a time.
 * EventBus reload and download messages are subscribed in OnEnable and removed in OnDisable.
 */
using System;
using Newtonsoft.Json;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

public class ModsBrowser : MonoBehaviour {
    public Transform Content;
    public GameObject BrowseButton;
    public GameObject InstalledButton;
    public Color SelectedTabColor;
    public Color InactiveTabColor;

    public GameObject Empty;
    public GameObject ModCardPrefab;
    public ScrollRect ScrollRect;
    public GameObject DownloadPopup;
    public Text DownloadPopupCaption;
    public Text DownloadPopupName;
    public Slider DownloadSlider;
    public GameObject DarkPanel;
    public GameObject ErrorPopup;
    public Text ErrorMessage;

    /// <summary>
    /// Tells OnReloadRequested which list to rebuild; set by the two tab handlers.
    /// </summary>
    private bool isBrowseTab = true;

    private WebClient webClient;
    private ModCard selectedCard;
    /// <summary>
    /// Archive length in bytes, read after the download finishes; TrackExtraction divides by it to
    /// get the percentage.
    /// </summary>
    private long archiveSize;
    private Thread extractThread;
    private Coroutine extractCoroutine;
    /// <summary>
    /// Set true by TrackExtraction and cleared by CancelDownload; if TrackExtraction finds it false
    /// once the thread ends, the install is treated as cancelled.
    /// </summary>
    private bool isExtracting = false;
    private string archivePath;
    private string extractPath;
    private int extractResult;
    /// <summary>
    /// One-element arrays passed to the extraction call on the worker thread; TrackExtraction reads
    /// bytesProcessed[0] each frame for the slider.
    /// </summary>
    private int[] entryCounter = new int[1] {0};
    private int[] bytesProcessed = new int[1] {0};

    private void OnDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs args) {
        // CancelDownload has already hidden the popup and disposed the client, so a cancelled
        // download needs no further cleanup here.
        if (args.Cancelled) {
            return;
        }
        if (args.Error == null) {
            OnArchiveDownloaded();
        }
        else {
            DownloadPopup.SetActive(false);
            DarkPanel.SetActive(false);
            webClient.Dispose();
            webClient = null;
            // The inner exception's message is preferred over the outer one when present.
            if (args.Error.InnerException != null) {
                ShowError(args.Error.InnerException.Message);
            }
            else {
                ShowError(args.Error.Message);
            }
        }
    }

    private void OnDisable() {
        EventBus.RemoveListener("ReloadModBrowser", OnReloadRequested);
        EventBus.RemoveListener("DownloadMod", OnDownloadModRequested);
    }

    private void ShowError(string message) {
        Debug.Log("show error: " + message);
        DarkPanel.SetActive(true);
        ErrorMessage.text = message;
        ErrorPopup.SetActive(true);
    }

    private void OnEnable() {
        // The screen always reopens on the Browse tab, which starts a fresh catalog fetch.
        OnBrowseClicked();
        EventBus.AddListener("ReloadModBrowser", OnReloadRequested);
        EventBus.AddListener("DownloadMod", OnDownloadModRequested);
    }

    private IEnumerator TrackExtraction() {
        isExtracting = true;
        while (extractThread.IsAlive) {
            // The slider runs 0 to 100: with 2,500 of 10,000 bytes processed it shows 25.
            DownloadSlider.value = 100f * bytesProcessed[0] / archiveSize;
            yield return null;
        }
        // CancelDownload does not touch the thread, so cancellation is handled only after it ends:
        // any extracted folder is removed through ModLoader.DeleteMod and the Install button comes
        // back, while the popup stays hidden as CancelDownload left it.
        if (!isExtracting) {
            if (Directory.Exists(extractPath)) {
                ModLoader.DeleteMod(selectedCard.ID);
            }
            selectedCard.InstallButton.SetActive(true);
            yield break;
        }
        
        Debug.Log("decompress: " + extractResult);
        // Results 0 and 1 both count as success; -1 and -2 get their own messages and any other
        // value a generic one.
        if (extractResult == 0 || extractResult == 1) {
            Debug.Log("success");
            selectedCard.UninstallButton.SetActive(true);
        }
        else {
            Debug.Log("zres: " + extractResult);
            switch (extractResult) {
                case -1:
                    ShowError("could not initialize zip archive");
                    break;
                case -2:
                    ShowError("failed extraction");
                    break;
                default:
                    ShowError("unknown error");
                    break;
            }
            selectedCard.InstallButton.SetActive(true);
        }

        DownloadPopup.SetActive(false);
        DarkPanel.SetActive(false);
        isExtracting = false;
    }
    
    private void OnReloadRequested(System.EventArgs args) {
        if (isBrowseTab) {
            OnBrowseClicked();
        }
        else {
            OnInstalledClicked();
        }
    }

    private void ClearContent() {
        // Walks backwards because DestroyImmediate removes the child at once, which would shift
        // indices in a forward loop; the child named Empty is kept and reactivated instead.
        for (int i = Content.childCount - 1; i >= 0; --i) {
            Transform child = Content.GetChild(i);
            if (!child.name.Equals("Empty")) {
                DestroyImmediate(child.gameObject);
                continue;
            }

            child.gameObject.SetActive(true);
        }
    }

    private IEnumerator ClearAndFetchCatalog() {
        ClearContent();
        yield return new WaitForEndOfFrame();
        FetchCatalog();
    }

    private IEnumerator ClearAndRefreshInstalled() {
        ClearContent();
        yield return new WaitForEndOfFrame();
        ShowInstalledMods();
    }

    private void OnDownloadModRequested(System.EventArgs args) {
        StartDownload(((ModCardArgs) args).Card);
    }

    private IEnumerator ScrollToTop() {
        // Two end-of-frame waits place the reset after the cards added in the same frame; (0,1) is
        // the top of the scroll view.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ScrollRect.normalizedPosition = new Vector2(0f, 1f);
    }

    public void OnInstalledClicked() {
        isBrowseTab = false;
        BrowseButton.GetComponent<Image>().color = InactiveTabColor;
        InstalledButton.GetComponent<Image>().color = SelectedTabColor;
        // Stops every coroutine on this component, so a pending clear, fetch or scroll from the
        // other tab cannot add cards into the new list.
        StopAllCoroutines();
        StartCoroutine(ClearAndRefreshInstalled());
    }

    private void OnCatalogError(string error) {
        ShowError(error);
    }

    private void ExtractArchive() {
        extractResult = ZipNative.CreateDirectoryEntry(archivePath, extractPath, entryCounter, null, bytesProcessed, null);
    }

    public void CancelDownload() {
        DownloadPopup.SetActive(false);
        DarkPanel.SetActive(false);

        if (webClient != null) {
            webClient.CancelAsync();
            webClient.Dispose();
            webClient = null;
        }

        // Only the flag is cleared here; TrackExtraction acts on it once the extraction thread has
        // finished.
        if (isExtracting && extractCoroutine != null) {
            isExtracting = false;
        }
    }

    private void AddInstalledModCard(string modFolder) {
        string infoPath = modFolder + "/info.json";
        // Folders without info.json are skipped and get no card.
        if (File.Exists(infoPath)) {
            string json = File.ReadAllText(infoPath);
            ModInfoJson info = JsonConvert.DeserializeObject<ModInfoJson>(json);

            GameObject cardObject = Instantiate(ModCardPrefab, Content);
            ModCard card = cardObject.GetComponent<ModCard>();
            card.Title.text = info.name;
            card.Description.text = info.description;
            // The ID is the folder name, matching the mods/<id>/ path StartExtraction writes to.
            card.ID = new DirectoryInfo(modFolder).Name;
            card.ImagePath = modFolder + "/" + info.preview;
            card.Author.text = "by " + info.author;
            card.Version.text = "ver. " + info.version;
            card.UninstallButton.SetActive(true);
            card.Init();
        }
    }
    
    private void OnDownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs args) {
        DownloadSlider.value = (float) args.ProgressPercentage;
    }

    private void OnArchiveDownloaded() {
        selectedCard.InstallButton.SetActive(false);
        DownloadPopupCaption.text = "Extracting...";
        DownloadSlider.value = 0;
        StartExtraction();
    }

    public void OnBrowseClicked() {
        isBrowseTab = true;
        BrowseButton.GetComponent<Image>().color = SelectedTabColor;
        InstalledButton.GetComponent<Image>().color = InactiveTabColor;
        StopAllCoroutines();
        StartCoroutine(ClearAndFetchCatalog());
    }

    public static List<string> FindInstalledMods() {
        // Sorted by folder name, descending, and returned as full paths.
        return new DirectoryInfo(Application.persistentDataPath + "/mods/").GetDirectories()
            .OrderByDescending(dir => dir.Name).Select(dir => dir.FullName).ToList();
    }
    
    private void OnCatalogLoaded(ModsCatalog catalog) {
        // The Empty placeholder shows only when the catalog has no mods.
        Empty.SetActive(catalog.mods.Count == 0);
        foreach (ModEntry entry in catalog.mods) {
            GameObject cardObject = Instantiate(ModCardPrefab, Content);
            ModCard card = cardObject.GetComponent<ModCard>();
            card.Title.text = entry.title;
            card.Description.text = entry.description;
            card.ID = entry.id;
            card.ImageUrl = entry.image;
            card.Author.text = "by " + entry.author;
            card.Version.text = "ver. " + entry.version;
            // Already-installed mods get an Uninstall button, the rest an Install button.
            if (ModLoader.ModExists(card.ID)) {
                card.UninstallButton.SetActive(true);
            }
            else {
                card.InstallButton.SetActive(true);
            }
            card.Init();
        }
        StartCoroutine(ScrollToTop());
    }

    public static bool IsValidModId(string id) {
        // The ID is joined into the downloads/<id>.zip and mods/<id>/ paths, so it must be one
        // file-name component: null, empty, ".", "..", invalid file-name characters and either
        // separator are rejected, so "a/b" and ".." both return false.
        if (string.IsNullOrEmpty(id) || id == "." || id == "..") {
            return false;
        }
        if (id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) {
            return false;
        }
        return id.IndexOf(Path.DirectorySeparatorChar) < 0 && id.IndexOf(Path.AltDirectorySeparatorChar) < 0;
    }

    private void StartDownload(ModCard card) {
        if (!IsValidModId(card.ID)) {
            ShowError("invalid mod id");
            return;
        }
        // selectedCard stays the target through download, extraction and TrackExtraction.
        selectedCard = card;
        DownloadPopup.SetActive(true);
        DarkPanel.SetActive(true);
        DownloadSlider.value = 0f;
        DownloadPopupName.text = card.Title.text;
        DownloadPopupCaption.text = "Downloading...";
        webClient = new WebClient();
        webClient.DownloadFileCompleted += OnDownloadCompleted;
        webClient.DownloadProgressChanged += OnDownloadProgressChanged;
        
        // The folder must exist before DownloadFileAsync writes downloads/<id>.zip, the same path
        // StartExtraction later opens.
        if (!Directory.Exists(Application.persistentDataPath + "/downloads")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/downloads");
        }
        webClient.DownloadFileAsync(new Uri(ModCatalogLoader.BuildModArchiveUrl(card.ID)),
            Application.persistentDataPath + "/downloads/" + card.ID + ".zip");
    }
    
    private void StartExtraction() {
        archivePath = Application.persistentDataPath + "/downloads/" + selectedCard.ID + ".zip";
        extractPath = Application.persistentDataPath + "/mods/" + selectedCard.ID + "/";
        Debug.Log(archivePath);
        Debug.Log(extractPath);
        // Read only after the download completed, so it is the full archive size; bytesProcessed
        // is reset so the slider starts at zero.
        archiveSize = new FileInfo(archivePath).Length;
        bytesProcessed[0] = 0;
        // Extraction runs on its own thread while TrackExtraction keeps updating the slider each
        // frame until IsAlive turns false.
        extractThread = new Thread(ExtractArchive);
        extractThread.Start();
        extractCoroutine = StartCoroutine(TrackExtraction());
    }
    
    private void FetchCatalog() {
        // The loader coroutine is given OnCatalogLoaded and OnCatalogError as its callbacks.
        StartCoroutine(ModCatalogLoader.CreateCatalogLoad01(OnCatalogLoaded,
            OnCatalogError));
    }

    private void ShowInstalledMods() {
        List<string> modFolders = FindInstalledMods();
        if (modFolders.Count == 0) {
            Empty.SetActive(true);
        }
        else {
            Empty.SetActive(false);
            foreach (string modFolder in modFolders) {
                AddInstalledModCard(modFolder);
            }
        }
        StartCoroutine(ScrollToTop());
    }
}
