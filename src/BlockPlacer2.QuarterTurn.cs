/*
 * Turns the placement angle a quarter turn when the touch Rotate action goes down.
 */
using UnityEngine;

public partial class BlockPlacer2
{
    public void RotateQuarterTurn()
    {
        if (TouchControlsKit.TCKInput.GetAction("Rotate", InputPhase.Down))
        {
            RotationAngle += 90f;
            // Wraps only above 360, so 360 stays as is while 450 becomes 90.
            if (RotationAngle > 360f)
                RotationAngle -= 360f;
        }
    }
}
