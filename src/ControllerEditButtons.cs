/*
 * Forwards decrement and increment clicks to a ControllerRow, passing the configured Index so the
 * row knows which entry to change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerEditButtons : MonoBehaviour
{
    public Button DecButton;
    public Button IncButton;
    public ControllerRow ControllerRow;
    public int Index;


    public void OnDecClicked()
    {
        ControllerRow.OnDecClick(Index);
    }

    public void OnIncClicked()
    {
        ControllerRow.OnIncClick(Index);
    }
}
