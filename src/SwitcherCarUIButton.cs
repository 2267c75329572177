/*
 * Toggles a Switcher's IsOn flag on click, then recolours the Status image to match the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitcherCarUIButton : MonoBehaviour
{
    public Switcher Switcher;
    public Image Status;
    
    public void OnButtonClicked()
    {
        Switcher.IsOn = !Switcher.IsOn;
        UpdateStatus();
    }
    
    /// <summary>
    /// Green means on and red means off.
    /// </summary>
    public void UpdateStatus()
    {
        Status.color = Switcher.IsOn ? Color.green : Color.red;
    }
}
