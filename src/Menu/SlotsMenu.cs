/*
 * Each time the menu is enabled, the list is rebuilt from LevelSaver's files, newest first. Each
 * file name is split on underscores into a save name and a version. Clicks on a slot come back
 * with that name and version, and the file is found again by trying the _ets path first and then
 * the _sss one. Escape closes the menu and reopens LoadOrNewCanvas.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SlotsMenu : MonoBehaviour
{ // The save slots: a SlotUI row per save file (<name>_<version>_ets.txt or _sss.txt), newest first
    public Transform Content;
    public GameObject SlotPrefab;
    public GameObject LoadingScreen;
    public GameObject LoadOrNewCanvas;

    private void OnEnable()
    {
        // Destroy takes effect at the end of the frame, so the old rows are gone before the next
        // frame renders.
        for (int i = Content.childCount - 1; i >= 0; i--)
        {
            Destroy(Content.GetChild(i).gameObject);
        }
        foreach (string path in LevelSaver.ListSaveFilesByDate())
        {
            string[] parts = Path.GetFileName(path).Split('_');
            FileInfo file = new FileInfo(path);
            SlotUI slot = Instantiate(SlotPrefab, Content).GetComponent<SlotUI>();
            slot.SlotsMenu = this;
            // The last two parts are the version and the suffix, and the rest is rejoined so that
            // names containing underscores survive. For example, my_house_3_ets.txt gives the name
            // my_house and version 3.
            slot.SaveName = string.Join("_", parts, 0, parts.Length - 2);
            // A version that fails to parse sets SaverVersion to 0.
            int.TryParse(parts[parts.Length - 2], out slot.SaverVersion);
            slot.SaveNameText.text = slot.SaveName;
            // The size is shown in KB with one decimal; for example, 2560 bytes shows as 2.5 KB.
            slot.SizeText.text = (file.Length / 1024f).ToString("0.0") + " KB";
            slot.DateText.text = file.LastWriteTime.ToString("yyyy-MM-dd HH:mm");
            slot.Refresh();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            LoadOrNewCanvas.SetActive(true);
        }
    }

    private string GetSlotPath(string saveName, int version)
    {
        string path = LevelSaver.GetEtsPath(saveName, version);
        return File.Exists(path) ? path : Application.persistentDataPath + "/" + saveName + "_" + version + "_sss.txt";
    }

    public void OnSlotClicked(string saveName, int version)
    {
        LoadingScreen.SetActive(true);
        LevelSaver.Instance.LoadLevelFromFile(GetSlotPath(saveName, version), this);
    }

    public void OnDeleteClicked(string saveName, int version)
    {
        File.Delete(GetSlotPath(saveName, version));
        // Calling OnEnable again rebuilds the list without the deleted file.
        OnEnable();
    }

    public void OnShareClicked(string saveName, int version)
    {
        new NativeShare().AddFile(GetSlotPath(saveName, version)).SetSubject(saveName).Share();
    }
}
