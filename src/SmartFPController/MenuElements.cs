/*
 * Drives the in-game pause or settings menu: it switches between seven sub-panels, copies slider
 * and toggle values into the static GameSettings, and saves the level while showing a toast. It
 * also opens community links with an analytics event and leaves for the main menu. OnEnable pulls
 * the current settings back into the widgets and resets the saved flag each time the menu opens.
 * SaveGame sets that flag, and MainMenuAndAskConfirm reads it to decide whether to ask before
 * leaving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SmartFPController
{
    public class MenuElements : MonoBehaviour
    {
        public Slider lookSens;
        public Slider masterVol;
        public Slider musicVol;
        public Slider SFXVol;
        public Slider voiceVol;
        public Toggle invLookX;
        public Toggle invLookY;
        public GameObject AboutPanel;
        public GameObject SettingsPanel;
        public GameObject AudioPanel;
        public GameObject CommonSettingsPanel;
        public GameObject WorldPanel;
        public GameObject LuaPanel;
        public GameObject VideoPanel;
        public GameObject VkGroup;
        public GameObject TwitterGroup;
        public GameObject Toast;
        public Text ToastMessage;
        public Toggle ShowHideButton;
        public Toggle ShowDebugToggle;
        public Toggle EnableMeshCombineToggle;
        public GameObject DarkPanel;
        public GameObject ConfirmPanel;

        /// <summary>
        /// True only if the level was saved after the menu was last enabled, because OnEnable
        /// clears it.
        /// </summary>
        bool justSaved = false;

        /// <summary>
        /// The save runs synchronously between the two text updates. The toast's button is disabled
        /// while it runs so CloseSaveToast cannot hide the toast mid-save.
        /// </summary>
        public void SaveGame()
        {
            justSaved = true;

            ToastMessage.text = "Saving...";
            Toast.SetActive(true);
            Toast.GetComponent<Button>().interactable = false;
            LevelSaver.Instance.SaveLegacyLevel();
            
            ToastMessage.text = LevelSaver.Instance.SaveName + " Saved successfully";
            Toast.GetComponent<Button>().interactable = true;
        }

        public void ShowLuaPanel()
        {
            HideAllPanels();
            LuaPanel.SetActive(true);
        }
        public void ShowAboutPanel()
        {
            HideAllPanels();
            AboutPanel.SetActive(true);
        }

        /// <summary>
        /// Every Show*Panel method calls this first and then activates one panel, so at most one of
        /// the seven sub-panels is visible at a time.
        /// </summary>
        private void HideAllPanels()
        {
            AboutPanel.SetActive(false);
            SettingsPanel.SetActive(false);
            CommonSettingsPanel.SetActive(false);
            WorldPanel.SetActive(false);
            LuaPanel.SetActive(false);
            AudioPanel.SetActive(false);
            VideoPanel.SetActive(false);
        }

        public void OnYoutubeGroupClicked()
        {
            AnalyticsLogger.LogAnalyticsEvent("youtube group clicked");
            Application.OpenURL("https://youtube.example/channel/sample-channel");
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void ShowCommonSettingsPanel()
        {
            HideAllPanels();
            CommonSettingsPanel.SetActive(true);
        }

        public void CloseSaveToast()
        {
            Toast.SetActive(false);
        }

        public void QuitGame()
        {
            AnalyticsLogger.LogAnalyticsEvent("quit game");
            Application.Quit();
        }

        public void ShowWorldPanel()
        {
            HideAllPanels();
            WorldPanel.SetActive(true);
        }

        public void ShowAudioPanel()
        {
            HideAllPanels();
            AudioPanel.SetActive(true);
        }

        public void SetVoiceVolume(float volume)
        {
            GameSettings.VoiceVolume = volume;
        }

        public void OnDiscordGroupClicked()
        {
            AnalyticsLogger.LogAnalyticsEvent("discord group clicked");
            Application.OpenURL("https://chat.example/invite/sample");
        }

        public void SetInvLookXIsOn(bool isOn)
        {
            GameSettings.InvertLookX = isOn;
        }

        public void SetInvLookYIsOn(bool isOn)
        {
            GameSettings.InvertLookY = isOn;
        }

        public void OnTwitterGroupClicked()
        {
            AnalyticsLogger.LogAnalyticsEvent("twitter group clicked");
            Application.OpenURL("https://social.example/sample-studio");
        }

        public void OnVkGroupClicked()
        {
            AnalyticsLogger.LogAnalyticsEvent("vk group clicked");
            Application.OpenURL("https://community.example/sample-group");
        }

        public void SetMusicVolume(float volume)
        {
            GameSettings.MusicVolume = volume;
        }

        public void SetSFXVolume(float volume)
        {
            GameSettings.SFXVolume = volume;
        }

        public void SetLookSens(float sens)
        {
            GameSettings.LookSensitivity = sens;
        }

        /// <summary>
        /// Time.timeScale persists across scene loads, so it is restored to 1 here in case the game
        /// was paused.
        /// </summary>
        public void MainMenu()
        {
            Time.timeScale = 1;
            // Any existing battle manager is detached and destroyed before the scene change.
            // Instance is set to null because Destroy takes effect only at the end of the frame,
            // and later checks should not find the dying object.
            if (BuildBattleManager.Instance)
            {
                BuildBattleManager.Instance.ResetCallbacks();
                BuildBattleManager.Instance.Cancel();
                Destroy(BuildBattleManager.Instance.gameObject);
                BuildBattleManager.Instance = null;
            }
            SceneManager.LoadScene("Menu");
        }

        public void SetMasterVolume(float volume)
        {
            GameSettings.MasterVolume = volume;
        }

        /// <summary>
        /// Leaves at once only if SaveGame ran during this menu session. Otherwise it shows the
        /// confirm dialog over the dimming panel and does not load the scene.
        /// </summary>
        public void MainMenuAndAskConfirm()
        {
            if (justSaved)
            {
                MainMenu();
            }
            else
            {
                DarkPanel.SetActive(true);
                ConfirmPanel.SetActive(true);
            }
        }

        /// <summary>
        /// Reads the toggle's current state rather than taking a parameter. It stores that state in
        /// GameSettings2 and then broadcasts it so listeners can react.
        /// </summary>
        public void EnableMeshCombine()
        {
            bool isOn = EnableMeshCombineToggle.isOn;
            GameSettings2.Instance.SetMeshCombineEnabled(isOn);
            EventBus.DispatchEvent("OnMeshCombineSwitched", new ToggleArgs()
            {
                IsOn = isOn
            });
        }

        /// <summary>
        /// Runs each time the menu is shown. It copies the stored settings into the widgets so they
        /// match values changed elsewhere. If the widgets' change events are wired to the setters
        /// here, these assignments write the same values back.
        /// </summary>
        void OnEnable()
        {
            if (!Application.isPlaying)
                return;

            Debug.Log("justSaved: " + justSaved);
            justSaved = false;
            invLookX.isOn = GameSettings.InvertLookX;
            invLookY.isOn = GameSettings.InvertLookY;
            lookSens.value = GameSettings.LookSensitivity;
            masterVol.value = GameSettings.MasterVolume;
            musicVol.value = GameSettings.MusicVolume;
            SFXVol.value = GameSettings.SFXVolume;
            voiceVol.value = GameSettings.VoiceVolume;
            EnableMeshCombineToggle.isOn = GameSettings2.Instance.IsMeshCombineEnabled();

            // The menu always reopens on the About panel, whatever panel was shown before.
            ShowAboutPanel();
            // Exactly one of the two link groups is shown: the VK group on Russian-language
            // systems and the Twitter group on all others.
            VkGroup.SetActive(Application.systemLanguage == SystemLanguage.Russian);
            TwitterGroup.SetActive(!(Application.systemLanguage == SystemLanguage.Russian));
        }
        #region VIDEO SETTINGS

        public void SetPhysicsAccuracy(float pa)
        {
            // The physics step shrinks by 0.0015 s for each unit of accuracy above 1. For example,
            // pa = 1 gives 0.02 s (50 steps per second) and pa = 5 gives 0.014 s (about 71 steps
            // per second).
            Time.fixedDeltaTime = 0.02f - (pa - 1) * 0.0015f;
        }

        /// <summary>
        /// Sends the toggle's state in the IsHighlighted field. Listeners of "ToggleHideButton"
        /// decide what showing or hiding means.
        /// </summary>
        public void ToggleHideButton()
        {
            EventBus.DispatchEvent("ToggleHideButton", new ActiveArgs()
            {
                IsHighlighted = ShowHideButton.isOn
            });
        }

        public void ShowDebugInfo()
        {
            EventBus.DispatchEvent("ShowDebugInfo", new ActiveArgs()
            {
                IsHighlighted = ShowDebugToggle.isOn
            });
        }

        public void ShowVideoPanel()
        {
            HideAllPanels();
            VideoPanel.SetActive(true);
        }

        public void ShowSettingsPanel()
        {
            HideAllPanels();
            SettingsPanel.SetActive(true);
        }

        public void SetPBodyIsOn(bool isOn)
        {

        }


        #endregion
    }
}
