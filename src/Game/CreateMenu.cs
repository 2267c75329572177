/*
 * Runs a world-creation menu. When the menu is shown it fills the name field with the first unused
 * "World" name. On Create it checks the typed name against existing saves, then stores it on the
 * level saver and starts loading the world. Failures open an error popup over a darkening panel,
 * and Escape returns to the world selection canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateMenu : MonoBehaviour
{
    public void CloseError()
    {
        // Hides both objects that ShowError turns on.
        DarkPanel.SetActive(false);
        ErrorPopup.SetActive(false);
    }


    public void OnCreateClicked()
    {
        // Validation reads the GameName text, not the GameNameInput field that OnEnable fills.
        if (string.IsNullOrEmpty(GameName.text))
        {
            ShowError("Invalid file name");
            return;
        }

        if (SaveExists(GameName.text))
        {
            ShowError("Game with such name already exists. Enter different name or load your game from Load menu.");
            return;
        }

        LevelSaver.Instance.SaveName = GameName.text;
        LoadingScreen.SetActive(true);
        SceneLoader.StartCurrentWorld(this);
        return;
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            SelectWorldCanvas.SetActive(true);
        }
    }


    private void OnEnable()
    {
        Debug.Log("on enable");
        GameNameInput.text = GenerateDefaultWorldName();
    }


    public void ShowError(string message)
    {
        DarkPanel.SetActive(true);
        ErrorMessage.text = message;
        ErrorPopup.SetActive(true);
    }


    private string GenerateDefaultWorldName()
    {
        string baseName = "World";
        // Tries World0 to World999 in order and rereads the save list for each one; if World0 and
        // World1 exist, World2 is returned.
        for (int index = 0; index < 1000; index += 1)
        {
            if (!SaveExists(baseName + index))
            {
                return baseName + index;
            }
        }

        // Reached only when all 1000 candidate names are taken.
        return "TryAnotherName";
    }

    private bool SaveExists(string saveName)
    {
        return LevelSaver.Instance.ListSaveFiles().Contains(saveName);
    }

    public UnityEngine.UI.Text GameName;
    public UnityEngine.UI.InputField GameNameInput;
    public UnityEngine.UI.Text ErrorMessage;
    public UnityEngine.GameObject ErrorPopup;
    public UnityEngine.GameObject DarkPanel;
    public UnityEngine.GameObject LoadingScreen;
    public UnityEngine.GameObject SelectWorldCanvas;
}
