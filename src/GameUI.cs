/*
 * Shows or hides the hide-UI button and the debug stats component in response to EventBus events.
 * It subscribes in Start and unsubscribes in OnDestroy, so no handler outlives this object.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    public GameObject HideUIButton;

    public StatsMan DebugInfo;

    void Start()
	{
		EventBus.AddListener("ToggleHideButton", ToggleHideButton);
		EventBus.AddListener("ShowDebugInfo", ToggleShowDebugInfo);
	}

    void ToggleShowDebugInfo(System.EventArgs e)
    {
        ActiveArgs arg = e as ActiveArgs;
        // Disabling the component stops its Update calls.
        DebugInfo.enabled = arg.IsHighlighted;
    }

    void OnDestroy()
    {
        EventBus.RemoveListener("ToggleHideButton", ToggleHideButton);
        EventBus.RemoveListener("ShowDebugInfo", ToggleShowDebugInfo);
    }

    void ToggleHideButton(System.EventArgs e)
    {
        ActiveArgs arg = e as ActiveArgs;
        HideUIButton.SetActive(arg.IsHighlighted);
    }
}
