/*
 * Drives the in-car touch UI. Init or RebuildButtons binds a driver seat and a SmoothFollow
 * camera, then rebuilds ButtonsRoot with one UI control per seat Switcher or PushButton. Camera
 * buttons toggle between a follow view with zoom buttons and a first-person view attached to the
 * seat's head, where turn flags feed Update's yaw rotation. Zoom handlers either clamp
 * ZoomMultiplierSmooth to a range or reset it past a threshold.
 */
using UnityEngine;

public class CarUI : MonoBehaviour
{
    public DriverSeat DriverSeat;
    public Transform ButtonsRoot;
    public GameObject SwitcherButtonPrefab;
    public GameObject ButtonButtonPrefab;
    public SmoothFollow CameraController;
    public GameObject ZoomButtons;
    public GameObject TurnHeadButtons;
    public enum CameraMode
    {
        SmoothFollow,
        FirstPerson,
    }

    public CameraMode CurrentCameraMode = CameraMode.SmoothFollow;
    /// <summary>
    /// Press handlers set these flags and release handlers clear them; Update turns the head while
    /// a flag stays set, and both set at once cancel out.
    /// </summary>
    private bool turningLeft;
    private bool turningRight;
    /// <summary>
    /// Degrees per second; it is scaled by Time.deltaTime so the turn rate does not depend on frame
    /// rate.
    /// </summary>
    private float turnSpeed = 40.0f;

    public void WrapZoomUpSmall()
    {
        // Adds 218 and resets any result above 1664 to 251: from 1500 the step gives 1718, which
        // becomes 251.
        this.CameraController.ZoomMultiplierSmooth += 218f;
        bool flag = this.CameraController.ZoomMultiplierSmooth > 1664f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 251f;
        }
    }

    public void WrapZoomDownMedium()
    {
        // Subtracts 1046 and resets any result below 1855 to 1837: from 2000 the step gives 954,
        // then 1837.
        this.CameraController.ZoomMultiplierSmooth -= 1046f;
        bool flag = this.CameraController.ZoomMultiplierSmooth < 1855f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 1837f;
        }
    }

    private void Update()
    {
        // Reads the local yaw, which Unity reports as 0 to 360 degrees, shifts it by turnSpeed
        // times frame time (about 0.67 degrees at 60 fps), and writes the Euler vector back.
        bool flag = this.turningLeft;
        if (flag)
        {
            Vector3 a = this.DriverSeat.FirstPersonCamera.localRotation.eulerAngles;
            a.y -= this.turnSpeed * Time.deltaTime;
            this.DriverSeat.FirstPersonCamera.localEulerAngles = a;
        }

        bool flag2 = this.turningRight;
        if (flag2)
        {
            Vector3 e = this.DriverSeat.FirstPersonCamera.localRotation.eulerAngles;
            e.y += this.turnSpeed * Time.deltaTime;
            this.DriverSeat.FirstPersonCamera.localEulerAngles = e;
        }
    }

    public void ReleaseRightTurn()
    {
        this.turningRight = false;
    }

    public void WrapZoomDownSmall()
    {
        // Subtracts 290 and resets results below 1631 to 444: from 1000 the result is 710, then
        // 444.
        this.CameraController.ZoomMultiplierSmooth -= 290f;
        bool flag = this.CameraController.ZoomMultiplierSmooth < 1631f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 444f;
        }
    }

    public void StartRightTurn()
    {
        this.turningRight = true;
    }

    public void OnCameraClicked()
    {
        // Entering first person resets head yaw and both turn flags, so a held turn does not carry
        // over. It disables SmoothFollow so that script stops moving the camera. It then parents
        // the camera to the head with zero local pose, so the camera sits exactly at the head.
        bool flag = this.CurrentCameraMode == CameraMode.SmoothFollow;
        if (flag)
        {
            Vector3 a = this.DriverSeat.FirstPersonCamera.localRotation.eulerAngles;
            a.y = 0f;
            this.DriverSeat.FirstPersonCamera.localEulerAngles = a;
            this.turningRight = (this.turningLeft = false);
            this.TurnHeadButtons.SetActive(true);
            this.ZoomButtons.SetActive(false);
            this.CameraController.enabled = false;
            Transform transform = this.CameraController.transform;
            transform.parent = this.DriverSeat.FirstPersonCamera;
            transform.localRotation = Quaternion.identity;
            transform.localPosition = Vector3.zero;
            this.CurrentCameraMode = CameraMode.FirstPerson;
        }
        else
        {
            bool flag2 = this.CurrentCameraMode == CameraMode.FirstPerson;
            if (flag2)
            {
                // Leaving first person re-enables SmoothFollow and detaches the camera; setting
                // parent keeps the world pose, so following resumes from the head position.
                this.TurnHeadButtons.SetActive(false);
                this.ZoomButtons.SetActive(true);
                this.CameraController.enabled = true;
                Transform transform2 = this.CameraController.transform;
                transform2.parent = null;
                this.CurrentCameraMode = CameraMode.SmoothFollow;
            }
        }
    }

    public void ClearRightTurnFlagAlt()
    {
        this.turningRight = false;
    }

    public void OnTurnRightPress()
    {
        this.turningRight = true;
    }

    public void StopLeftTurn()
    {
        this.turningLeft = false;
    }

    public void OnTurnLeftPress()
    {
        this.turningLeft = true;
    }

    public void OnZoomInClicked()
    {
        // Zoom in subtracts 0.1 with a floor of 1, and zoom out adds 0.1 with a ceiling of 3. From
        // 1.05, a press gives 0.95, which is clamped to 1.
        this.CameraController.ZoomMultiplierSmooth -= 0.1f;
        bool flag = this.CameraController.ZoomMultiplierSmooth < 1f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 1f;
        }
    }

    public void StartRightTurnAlt()
    {
        this.turningRight = true;
    }

    public void WrapZoomDownMediumAlt()
    {
        // Subtracts 86 and resets results below 1573 to 912: from 1600 the result is 1514, then
        // 912.
        this.CameraController.ZoomMultiplierSmooth -= 86f;
        bool flag = this.CameraController.ZoomMultiplierSmooth < 1573f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 912f;
        }
    }

    public void WrapZoomDownLarge()
    {
        // Subtracts 349; any result below 1752 becomes 258.
        this.CameraController.ZoomMultiplierSmooth -= 349f;
        bool flag = this.CameraController.ZoomMultiplierSmooth < 1752f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 258f;
        }
    }

    public void OnZoomOutClicked()
    {
        this.CameraController.ZoomMultiplierSmooth += 0.1f;
        bool flag = this.CameraController.ZoomMultiplierSmooth > 3f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 3f;
        }
    }

    public void WrapZoomUpLarge()
    {
        // Adds 1026 and replaces results above 121 with 220, so every start above -905 ends at
        // 220.
        this.CameraController.ZoomMultiplierSmooth += 1026f;
        bool flag = this.CameraController.ZoomMultiplierSmooth > 121f;
        if (flag)
        {
            this.CameraController.ZoomMultiplierSmooth = 220f;
        }
    }

    public void ClearRightTurnFlag()
    {
        this.turningRight = false;
    }

    /// <summary>
    /// Same switch as OnCameraClicked, step for step in both directions.
    /// </summary>
    public void ToggleCameraModeReset()
    {
        bool flag = this.CurrentCameraMode == CameraMode.SmoothFollow;
        if (flag)
        {
            Vector3 a = this.DriverSeat.FirstPersonCamera.localRotation.eulerAngles;
            a.y = 0f;
            this.DriverSeat.FirstPersonCamera.localEulerAngles = a;
            this.turningRight = (this.turningLeft = false);
            this.TurnHeadButtons.SetActive(true);
            this.ZoomButtons.SetActive(false);
            this.CameraController.enabled = false;
            Transform transform = this.CameraController.transform;
            transform.parent = this.DriverSeat.FirstPersonCamera;
            transform.localRotation = Quaternion.identity;
            transform.localPosition = Vector3.zero;
            this.CurrentCameraMode = CameraMode.FirstPerson;
        }
        else
        {
            bool flag2 = this.CurrentCameraMode == CameraMode.FirstPerson;
            if (flag2)
            {
                this.TurnHeadButtons.SetActive(false);
                this.ZoomButtons.SetActive(true);
                this.CameraController.enabled = true;
                Transform transform2 = this.CameraController.transform;
                transform2.parent = null;
                this.CurrentCameraMode = CameraMode.SmoothFollow;
            }
        }
    }

    public void OnTurnLeftReleased()
    {
        this.turningLeft = false;
    }

    /// <summary>
    /// Leaves both camera button groups hidden, whereas Init shows the zoom buttons.
    /// </summary>
    public void RebuildButtons(DriverSeat driverSeat, SmoothFollow cameraController)
    {
        this.ZoomButtons.SetActive(false);
        this.TurnHeadButtons.SetActive(false);
        this.DriverSeat = driverSeat;
        this.CameraController = cameraController;
        // Removes old controls back to front so child indices stay valid. DestroyImmediate shrinks
        // childCount at once instead of at frame end.
        for (int i = this.ButtonsRoot.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(this.ButtonsRoot.GetChild(i).gameObject);
        }

        for (int i = 0; i < driverSeat.Buttons.Count; i++)
        {
            GameObject gameObject = driverSeat.Buttons[i];
            // A seat button with both a Switcher and a PushButton gets two controls, and one with
            // neither gets none. A missing or destroyed Unity component converts to false.
            Switcher component = gameObject.GetComponent<Switcher>();
            bool flag = component;
            if (flag)
            {
                GameObject gameObject2 = Instantiate(this.SwitcherButtonPrefab, this.ButtonsRoot);
                SwitcherCarUIButton component2 = gameObject2.GetComponent<SwitcherCarUIButton>();
                component2.Switcher = component;
                component2.UpdateStatus();
            }

            PushButton component3 = gameObject.GetComponent<PushButton>();
            bool flag2 = component3;
            if (flag2)
            {
                GameObject gameObject3 = Instantiate(this.ButtonButtonPrefab, this.ButtonsRoot);
                TouchControlsKit.TCKButton component4 = gameObject3.GetComponent<TouchControlsKit.TCKButton>();
                // Name and identifier get the same string, which is the index appended to fixed
                // text. ButtonCarUIButton polls TCKInput by its GameObject name, so the two must
                // match.
                gameObject3.name = (component4.identifier = " not found!" + i);
                ButtonCarUIButton component5 = gameObject3.GetComponent<ButtonCarUIButton>();
                component5.Button = component3;
            }
        }

        // Runs after every new control exists under ButtonsRoot.
        TouchControlsKit.TCKInput.InitControllers();
    }

    public void OnTurnRightRelease()
    {
        this.turningRight = false;
    }

    public void Init(DriverSeat driverSeat, SmoothFollow cameraController)
    {
        // Shows zoom buttons and hides head buttons, the follow-view layout.
        this.ZoomButtons.SetActive(true);
        this.TurnHeadButtons.SetActive(false);
        this.DriverSeat = driverSeat;
        this.CameraController = cameraController;
        for (int i = this.ButtonsRoot.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(this.ButtonsRoot.GetChild(i).gameObject);
        }

        for (int i = 0; i < driverSeat.Buttons.Count; i++)
        {
            GameObject gameObject = driverSeat.Buttons[i];
            Switcher component = gameObject.GetComponent<Switcher>();
            bool flag7 = component;
            if (flag7)
            {
                GameObject gameObject2 = Instantiate(this.SwitcherButtonPrefab, this.ButtonsRoot);
                SwitcherCarUIButton component2 = gameObject2.GetComponent<SwitcherCarUIButton>();
                component2.Switcher = component;
                component2.UpdateStatus();
            }

            PushButton component3 = gameObject.GetComponent<PushButton>();
            bool flag8 = component3;
            if (flag8)
            {
                GameObject gameObject3 = Instantiate(this.ButtonButtonPrefab, this.ButtonsRoot);
                TouchControlsKit.TCKButton component4 = gameObject3.GetComponent<TouchControlsKit.TCKButton>();
                // Identifiers count from one, so seat index 0 becomes PushButton1. The same string
                // becomes the GameObject name that ButtonCarUIButton reads.
                gameObject3.name = (component4.identifier = "PushButton" + (i + 1));
                ButtonCarUIButton component5 = gameObject3.GetComponent<ButtonCarUIButton>();
                component5.Button = component3;
            }
        }

        TouchControlsKit.TCKInput.InitControllers();
    }
}
