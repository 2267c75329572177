using UnityEngine;

public class MenuPresenter : MonoBehaviour
{
    public GameObject Menu;

    private bool isTurnOnMenu = false;

    private SmartFPController.SmartInputManager.Actions actions = new SmartFPController.SmartInputManager.Actions();

    public void Pause()
    {
        // Each call flips the flag, so successive calls alternate between showing and hiding the
        // menu.
        isTurnOnMenu = !isTurnOnMenu;
        if (isTurnOnMenu)
        {
            OnShowMenu();
        }
        else
        {
            OnHideMenu();
        }
    }

    public void OnShowMenu()
    {
        Menu.SetActive(true);
        // A time scale of zero halts time-scaled motion and physics while the menu is open.
        Time.timeScale = 0;
    }

    public void OnHideMenu()
    {
        Time.timeScale = 1;
        Menu.SetActive(false);
        // This resets the flag when the menu is hidden directly, so the next Pause call shows it
        // again.
        isTurnOnMenu = false;
    }

    private void Update()
    {
        if (TouchControlsKit.TCKInput.CheckController(actions.pause))
        {
            // Only the Down phase counts, so holding the button toggles once per press.
            if (TouchControlsKit.TCKInput.GetAction(actions.pause, InputPhase.Down))
            {
                Pause();
            }
        }
    }
}
