/*
 * Mirrors a touch control onto a PushButton: each frame it polls the control named like this
 * GameObject, turning IsOn on at press and off at release.
 */
using UnityEngine;

public class ButtonCarUIButton : MonoBehaviour
{
    public PushButton Button;

    private void PressButton()
    {
        this.Button.IsOn = true;
    }

    private void ReleaseButton()
    {
        this.Button.IsOn = false;
    }

    private void Update()
    {
        if (TouchControlsKit.TCKInput.GetAction(gameObject.name, InputPhase.Down))
        {
            this.PressButton();
        }
        else
        {
            if (TouchControlsKit.TCKInput.GetAction(gameObject.name, InputPhase.Up))
            {
                this.ReleaseButton();
            }
        }
    }
}
