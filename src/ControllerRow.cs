/*
 * Holds one row of rotation angles that can be edited. Init copies the given angles, shows them
 * with the row number, and wires each rotation button to OnButtonClick. A click toggles the shared
 * EditorButtons panel beside that button and gives the panel this row and the index. OnIncClick
 * and OnDecClick step an entry by 15 within -360 to 360 and refresh its label. Init must run
 * first, since rotationValues stays null until then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ControllerRow : MonoBehaviour
{
    public Text Number;
    public Text[] Rotations;
    public Transform[] RotationButtons;
    int[] rotationValues;
    int rowNumber;
    public GameObject EditorButtons;
    /// <summary>
    /// A value of -1 means that no button is selected, so the next click on any button opens the
    /// panel.
    /// </summary>
    private int currentControllerSelected = -1;

    public void OnIncClick(int index)
    {
        this.rotationValues[index] += 15;
        // For example, 350 + 15 = 365 is clamped to 360.
        if (this.rotationValues[index] > 360)
        {
            this.rotationValues[index] = 360;
        }
        Rotations[index].text = this.rotationValues[index].ToString();
    }

    public int[] GetRotations()
    {
        // This returns the live array, so a caller's writes change the row without updating the
        // labels.
        return this.rotationValues;
    }

    public void OnButtonClick(int index)
    {
        Debug.Log("on button click " + index);
        // Clicking the selected button again hides the panel and clears the selection.
        if (this.currentControllerSelected == index)
        {
            this.currentControllerSelected = -1;
            EditorButtons.SetActive(false);
        }
        else
        {
            EditorButtons.SetActive(true);
            EditorButtons.transform.position = this.RotationButtons[index].position + Vector3.right * 9.25f;
            ControllerEditButtons controllerEditButtons = this.EditorButtons.GetComponent<ControllerEditButtons>();
            controllerEditButtons.ControllerRow = this;
            controllerEditButtons.Index = index;

            this.currentControllerSelected = index;
        }
    }

    public void OnDecClick(int index)
    {
        this.rotationValues[index] -= 15;
        if (this.rotationValues[index] < -360)
        {
            this.rotationValues[index] = -360;
        }
        Rotations[index].text = this.rotationValues[index].ToString();
    }

    public void Init(int rowNumber, int[] rotations)
    {
        // The angles are copied so that later changes to the caller's array don't reach this row.
        this.rotationValues = new int[rotations.Length];
        for (int i = 0; i < rotations.Length; i++)
        {
            this.rotationValues[i] = rotations[i];
        }
        this.rowNumber = rowNumber;
        this.Number.text = rowNumber.ToString();
        // Row numbers of two or more digits get a smaller font: row 9 uses 72 and row 10 uses 50.
        Number.fontSize = Number.text.Length > 1 ? 50 : 72;
        for (int index = 0; index < this.rotationValues.Length; index++)
        {
            this.Rotations[index].text = rotations[index].ToString();
        }

        for (int i = 0; i < RotationButtons.Length; i++)
        {
            // Each lambda needs its own copy of the index, because a lambda that captured i would
            // see its final value.
            int j = i;
            RotationButtons[i].GetComponentInChildren<Button>().onClick.AddListener(() => OnButtonClick(j));

        }
    }
}
