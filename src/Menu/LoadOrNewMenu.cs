/*
 * Menu panel that hides itself and opens either the save-slot canvas or the world-selection
 * canvas; Escape closes it like the back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadOrNewMenu : MonoBehaviour
{
    public GameObject SelectWorldCanvas;
    public GameObject SlotsCanvas;
    public void LoadGame()
    {
        gameObject.SetActive(false);
        SlotsCanvas.SetActive(true);
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClicked();
        }
    }
    public void NewGame()
    {
        // Resets the shared LevelSaver singleton's unsaved-changes flag before world selection
        // opens.
        LevelSaver.Instance.HasUnsavedChanges = false;
        gameObject.SetActive(false);
        SelectWorldCanvas.SetActive(true);
    }
    public void OnBackClicked()
    {
        // Only hides this panel; no other canvas is shown here.
        gameObject.SetActive(false);
    }
}
