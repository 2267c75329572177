/*
 * Turns press-and-hold UI buttons into continuous part-chain movement: each button's pointer-down
 * handler sets a flag and its pointer-up handler clears it. Every frame, Update applies each set
 * flag to GravityToolControl, scaled by Time.deltaTime so the speeds are per second. Left/right
 * moves and X rotation use Camera.right, so they follow the view, while up/down moves and Y
 * rotation use world up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravityToolGUI : MonoBehaviour
{
    public Transform Camera;
    public PartChainController GravityToolControl;

    public bool Up;
    public bool Down;
    public bool Left;
    public bool Right;
    public bool RotateXPlus;
    public bool RotateXMinus;
    public bool RotateYPlus;
    public bool RotateYMinus;

    /// <summary>
    /// Distance per second: at 60 frames per second with MoveSpeed 1, each held frame passes a
    /// vector of length about 0.0167.
    /// </summary>
    public float MoveSpeed = 1;
    /// <summary>
    /// Amount per second passed to RotateChainOnAxis; the minus buttons pass it negated.
    /// </summary>
    public float RotateSpeed = 5;

    public void RotateXMinusPointerUp ()
    {
        RotateXMinus = false;
    }
    public void RotateXPlusPointerDown ()
    {
        RotateXPlus = true;
    }

    public void RotateYMinusPointerUp ()
    {
        RotateYMinus = false;
    }
    public void DownPointerUp ()
    {
        Down = false;
    }
    public void LeftPointerUp ()
    {
        Left = false;
    }

    /// <summary>
    /// Flags are checked independently, so several actions can run in one frame. Opposite buttons
    /// held together cancel: Left and Right pass equal and opposite vectors. Every translation goes
    /// through MovePartsUp, with the direction carried by the vector.
    /// </summary>
    void Update ()
    {
        if (Up)
        {
            GravityToolControl.MovePartsUp (Vector3.up * Time.deltaTime * MoveSpeed);
        }
        if (Down)
        {
            GravityToolControl.MovePartsUp (-Vector3.up * Time.deltaTime * MoveSpeed);
        }
        if (Left)
        {
            // Negating Camera.right gives the camera's left, so this move depends on the current
            // view.
            GravityToolControl.MovePartsUp (-Camera.right * Time.deltaTime * MoveSpeed);
        }
        if (Right)
        {
            GravityToolControl.MovePartsUp (Camera.right * Time.deltaTime * MoveSpeed);
        }
        if (RotateXPlus)
        {
            GravityToolControl.RotateChainOnAxis (Camera.right, Time.deltaTime * RotateSpeed);
        }
        if (RotateXMinus)
        {
            GravityToolControl.RotateChainOnAxis (Camera.right, -Time.deltaTime * RotateSpeed);
        }
        if (RotateYPlus)
        {
            GravityToolControl.RotateChainOnAxis (Vector3.up, Time.deltaTime * RotateSpeed);
        }
        if (RotateYMinus)
        {
            GravityToolControl.RotateChainOnAxis (Vector3.up, -Time.deltaTime * RotateSpeed);
        }
    }

	public void LeftPointerDown() {
		Left = true;
	}


    /// <summary>
    /// Clearing all flags means a button still held when the component is disabled, whose
    /// pointer-up is never received, does not keep moving the chain after re-enabling.
    /// </summary>
    void OnDisable ()
    {
        Up = Down = Left = Right = RotateXMinus = RotateXPlus = RotateYMinus = RotateYPlus = false;
    }

    public void RotateXMinusPointerDown ()
    {
        RotateXMinus = true;
    }

    public void RightPointerDown ()
    {
        Right = true;
    }

    public void RightPointerUp ()
    {
        Right = false;
    }

    public void RotateXPlusPointerUp ()
    {
        RotateXPlus = false;
    }

    public void RotateYPlusPointerUp ()
    {
        RotateYPlus = false;
    }

    public void RotateYMinusPointerDown ()
    {
        RotateYMinus = true;
    }

	public void DownPointDown() {
		Down = true;
	}

	public void UpPointerDown() {
		Up = true;
	}

	public void RotateYPlusPointerDown() {
		RotateYPlus = true;
	}

	public void UpPointerUp() {
		Up = false;
	}
}
