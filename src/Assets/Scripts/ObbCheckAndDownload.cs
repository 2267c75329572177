/*
 * Gates startup on an Android expansion file: if the static flag shows the file was already found,
 * the Menu scene loads at once; otherwise, on Android with external storage, Start checks for the
 * main file, calls FetchOBB when it is absent, and starts a coroutine. The coroutine polls until a
 * path appears, sets the flag and loads the menu. Failures show text in Message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObbCheckAndDownload : MonoBehaviour {

    public Text Message;
    /// <summary>
    /// Static, so it outlives scene changes; once set, later Start calls go straight to Menu.
    /// </summary>
    public static bool obbExists;
    public static bool foundOnStart;
    string expansionPath;

    protected virtual void Awake() {
    }

    void Start() {
        if (obbExists) {
            LoadMenu();
            return;
        }
        if (!GooglePlayDownloader.RunningOnAndroid()) {
            Debug.Log("Use GooglePlayDownloader only on Android device!");
            Message.text = "Use GooglePlayDownloader only on Android device!";
            return;
        }
        expansionPath = GooglePlayDownloader.GetExpansionFilePath();

        if (expansionPath == null) {
            Debug.LogError("External storage is not available!");
            Message.text = "External storage is not available!";
            return;
        }

        string expPath = GetMainPath(expansionPath);

        // Read by OnApplicationPause to decide whether to reopen the downloader UI.
        foundOnStart = (expPath != null) ? true : false;

        if (expPath == null) {
            GooglePlayDownloader.FetchOBB();
        }
        StartCoroutine(WaitForObbStartup());
    }

    string GetMainPath(string expansionPath) {
        return GooglePlayDownloader.GetMainOBBPath(expansionPath);
    }

    void LoadMenu() {
        Message.text = "loading";
        SceneManager.LoadScene("Menu");
    }

    void OnApplicationPause(bool pauseStatus) {
        // Runs on resume (pauseStatus false) only while the file was missing at start and is still
        // missing.
        if (!pauseStatus && !foundOnStart && expansionPath != null && GetMainPath(expansionPath) == null) {
            GooglePlayDownloader.ShowDownloaderUI();
        }
    }

    protected IEnumerator WaitForObbStartup() {
        string mainPath;
        // Checks every three seconds with no timeout, ending only when a non-null path comes back.
        do {
            mainPath = GetMainPath(expansionPath);
            if (mainPath == null) {
                yield return new WaitForSeconds(3f);
                print("[OBB DOWNLOADER] waiting mainPath " + mainPath);
            }
        } while (mainPath == null);

        print(string.Format("[OBB DOWNLOADER] download obb finished to [{0}]", mainPath));
        obbExists = true;
        LoadMenu();
    }
}
