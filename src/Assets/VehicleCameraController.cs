/*
 * Switches a vehicle scene between fixed presentation states by turning five Inspector-assigned
 * GameObjects on or off and retargeting the SmoothFollow component on the follow camera. Attach
 * methods take a target Transform, store it in currentTarget, point SmoothFollow at it, and pass
 * the target's DriverSeat and that SmoothFollow to the CarUI through either Init or RebuildButtons
 * before setting each object's active flag. Exit methods take no argument: they move the aerial
 * camera a fixed height above the stored currentTarget, may call one CarUI camera-mode method,
 * clear the follow target and apply their own visibility set. An Exit call therefore needs
 * currentTarget set beforehand, by an Attach method or in the Inspector.
 */
using UnityEngine;

public class VehicleCameraController : MonoBehaviour
{      
    /// <summary>
    /// Exit methods move this camera straight above currentTarget. Every method in the class sets
    /// its active flag.
    /// </summary>
    public GameObject AerialCamera;
    public GameObject CharacterObject;
    /// <summary>
    /// Holds the SmoothFollow component that each method fetches with GetComponent. Attach methods
    /// point it at their target, and Exit methods set its target to null.
    /// </summary>
    public GameObject FollowCameraObject;
    /// <summary>
    /// Holds the CarUI component. Every method reads it through GetComponent, including while the
    /// object is inactive, which GetComponent allows.
    /// </summary>
    public GameObject CarUIObject;
    public GameObject CarObject;

    /// <summary>
    /// Two-state tag that every method overwrites with a constant chosen by that method, not
    /// derived from the target or from the current state.
    /// </summary>
    public enum ViewMode {
        Car,
        Character
    }
    /// <summary>
    /// Starts as Character until the first method call overwrites it.
    /// </summary>
    public ViewMode currentMode = ViewMode.Character;

    /// <summary>
    /// Written only by Attach methods. Exit methods read its position for the aerial offset and
    /// leave it unchanged, so repeated Exit calls all measure from the last attached target.
    /// </summary>
    public Transform currentTarget;

    /// <summary>
    /// Character mode, calls Init, and ends with the follow camera and character active while the
    /// car UI, car object and aerial camera are inactive.
    /// </summary>
    public void AttachCharacterWithInitCarUI(Transform target) {

// A constant for this method. Calling any other method afterwards replaces it.
currentMode = ViewMode.Character ;

currentTarget= target;

// Deactivated before the CarUI call below. GetComponent still finds the component on an inactive
// object, so Init runs on the component while its object is off.
CarUIObject.SetActive(false);

// Fetched again on every call. If FollowCameraObject has no SmoothFollow, the assignment on the
// next line throws a NullReferenceException.
SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
// Set before FollowCameraObject is activated below, so any OnEnable on that object already sees
// the new target.
s.target = target;
// If the target has no DriverSeat, GetComponent returns null and null is passed on. Each Attach
// method always makes the same choice between Init and RebuildButtons.
CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);

// The four flags are applied in the same order in every method: follow camera, car object,
// character, then aerial camera.
FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

    /// <summary>
    /// Car mode. Calls ToggleCameraModeReset only when the CarUI is in FirstPerson. Ends with only
    /// the follow camera active.
    /// </summary>
    public void ExitCarToFirstPersonAerial718() {

        currentMode = ViewMode.Car;

   // Only the height changes. For example, a target at (10, 5, -3) puts the aerial camera at (10,
   // 723, -3). X and Z are copied unchanged.
   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 718f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        // Any other CarUI camera mode skips the call, and every later step still runs.
        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

// Turned off after the mode call, so the mode change runs while the object is still in its
// previous active state.
CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
// The follow camera is still switched on below, now with no target assigned.
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

// The new position is stored on the Transform even while the object is inactive, and it takes
// effect the next time the camera is switched on.
AerialCamera.SetActive(false);

}

    /// <summary>
    /// Car mode, calls RebuildButtons, and ends with the car object and aerial camera active while
    /// the car UI, follow camera and character are off.
    /// </summary>
    public void AttachCarWithCarUIHidden(Transform target) {

        currentMode = ViewMode.Car ;

        currentTarget= target;

        CarUIObject.SetActive(false);

        SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
        s.target = target;

        // Uses RebuildButtons instead of Init. Both receive the same DriverSeat and SmoothFollow
        // arguments.
        CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


        FollowCameraObject.SetActive(false);
        CarObject.SetActive(true);
        CharacterObject.SetActive( false );

AerialCamera.SetActive(true);
}

/// <summary>
/// Car mode with RebuildButtons. The car UI and car object are on, and the follow camera, character
/// and aerial camera are off.
/// </summary>
public void AttachCarWithCarUIOnCarObjectOnly(  Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

// Activated before RebuildButtons, so that call runs on an object that is already active.
CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with Init. The car UI, car object, character and aerial camera are active, and
/// only the follow camera is off.
/// </summary>
public void AttachCharacterWithCarUIVisible(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

// SmoothFollow already holds the new target when it is passed to Init, even though its camera
// object is turned off below.
CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with RebuildButtons. The car UI, follow camera, car object and character are on, and
/// only the aerial camera is off.
/// </summary>
public void AttachCarWithAllVisible(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

      /// <summary>
      /// Car mode with RebuildButtons. The follow camera and aerial camera are on, and the car UI,
      /// car object and character are off.
      /// </summary>
      public void AttachCarWithFollowOnly(  Transform target) {

        currentMode = ViewMode.Car ;

        currentTarget= target;

        CarUIObject.SetActive(false);

        SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
        s.target = target;

        CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


        FollowCameraObject.SetActive(true);
        CarObject.SetActive(false);
        CharacterObject.SetActive( false );

AerialCamera.SetActive(true);
}

/// <summary>
/// Character mode, 1778 units up. Calls OnCameraClicked only when the CarUI is in SmoothFollow.
/// Ends with the car UI, car object and character active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial1778() {

        currentMode = ViewMode.Character;

   // For example, a target at y = 2 gives an aerial height of 1780.
   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1778f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            // OnCameraClicked is used here, while other Exit methods use ToggleCameraModeReset for
            // the same check.
            ui.OnCameraClicked();
        }

// Turned on after the mode call has been made.
CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( true );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with RebuildButtons, and all five objects end inactive. The follow target is
/// still assigned.
/// </summary>
public void AttachCharacterAllHidden(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(false);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with Init. The car object and character are on, and the car UI, follow camera and
/// aerial camera are off.
/// </summary>
public void AttachCharacterWithCarObjectOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode, 788 units up. Toggles the mode when in FirstPerson. Ends with the follow camera,
/// character and aerial camera active.
/// </summary>
public void ExitCharacterToFirstPersonAerial788() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 788f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

// Switched on in the same call that placed it, so it appears 788 units above the stored target.
AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 1986 units up. OnCameraClicked when in SmoothFollow. Ends with only the car
/// object and character active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial1986() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1986f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( true );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode, 866 units up. OnCameraClicked when in SmoothFollow. Ends with the car UI and
/// follow camera active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial866() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 866f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

// The follow camera is switched on here after its target was set to null just above.
FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

    /// <summary>
    /// Character mode despite the method's name, 1452 units up. ToggleCameraModeReset when in
    /// FirstPerson. Ends with the character and aerial camera active.
    /// </summary>
    public void ExitCarToFirstPersonAerial1452() {

        // Sets Character here. The stored mode comes from this line, not from the method name.
        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1452f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 99 units up. ToggleCameraModeReset is called when the CarUI is in SmoothFollow, not
/// FirstPerson. Ends with the car object and aerial camera active.
/// </summary>
public void ExitCarToSmoothFollowAerial99() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 99f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 1346 units up. OnCameraClicked when in FirstPerson. Ends with the follow camera and
/// aerial camera active.
/// </summary>
public void ExitCarToFirstPersonAerial1346() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1346f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with RebuildButtons. The follow camera, character and aerial camera are on, and
/// the car UI and car object are off.
/// </summary>
public void AttachCharacterWithCarUIAllOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 1224 units up. OnCameraClicked when in FirstPerson. Ends with only the car UI
/// active, so the aerial position is stored without being shown.
/// </summary>
public void ExitCharacterToFirstPersonAerial1224() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1224f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with Init, and all five objects end inactive. Init still runs on the inactive car
/// UI.
/// </summary>
public void AttachCharacterAllOffInit(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(false);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode, 1798 units up. ToggleCameraModeReset when in FirstPerson. Ends with the car UI
/// and character active.
/// </summary>
public void ExitCharacterToFirstPersonAerial1798() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1798f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive( true );

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode, 253 units up. ToggleCameraModeReset when in SmoothFollow. Ends with the car UI and
/// character active.
/// </summary>
public void ExitCarToSmoothFollowAerial253() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 253f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive( true );

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode with RebuildButtons. Ends in the same state as AttachCarWithCarUIOnCarObjectOnly: the
/// car UI and car object are on, and everything else is off.
/// </summary>
public void AttachCarWithCarUIVisibleFollowOff(  Transform target) {

        currentMode = ViewMode.Car ;

        currentTarget= target;

        CarUIObject.SetActive(true);

        SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
        s.target = target;

        CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


        FollowCameraObject.SetActive(false);
        CarObject.SetActive(true);
        CharacterObject.SetActive( false );

AerialCamera.SetActive(false);
}

/// <summary>
/// Character mode, 505 units up. OnCameraClicked when in FirstPerson. Ends with the follow camera
/// and aerial camera active.
/// </summary>
public void ExitCharacterToFirstPersonAerial505() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 505f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 798 units up. OnCameraClicked when in SmoothFollow. Ends with the car UI, follow
/// camera and aerial camera active.
/// </summary>
public void ExitCarToSmoothFollowAerial798() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 798f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 250 units up. OnCameraClicked when in SmoothFollow. Ends with the car object,
/// character and aerial camera active.
/// </summary>
public void ExitCarToSmoothFollowAerial250() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 250f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( true );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 1385 units up. OnCameraClicked when in SmoothFollow. Ends with only the car
/// object active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial1385() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1385f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode with Init. The follow camera and car object are on, and the car UI, character and
/// aerial camera are off.
/// </summary>
public void AttachCarWithInitFollowOn(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with RebuildButtons. The car object and character are on, and the car UI, follow
/// camera and aerial camera are off.
/// </summary>
public void AttachCharacterWithCarObjectAllOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with RebuildButtons. The car UI, follow camera and aerial camera are on, and the
/// car object and character are off.
/// </summary>
public void AttachCharacterWithCarUIAndFollow(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 1687 units up. OnCameraClicked when in FirstPerson. Ends with the car UI, car
/// object and aerial camera active.
/// </summary>
public void ExitCharacterToFirstPersonAerial1687() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1687f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with Init. The car UI, car object and character are on, and the follow camera and
/// aerial camera are off.
/// </summary>
public void AttachCharacterWithInitCarObject(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode, 1973 units up. ToggleCameraModeReset when in FirstPerson. The car UI is the only
/// object switched off.
/// </summary>
public void ExitCarToFirstPersonAerial1973() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1973f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with RebuildButtons. Only the car object ends active.
/// </summary>
public void AttachCarWithCarUIFollowOnly(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with Init. Everything except the car UI ends active.
/// </summary>
public void AttachCharacterWithInitAllOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with Init, and all five objects end active.
/// </summary>
public void AttachCarWithInitAllOn(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with RebuildButtons. Everything except the follow camera ends active.
/// </summary>
public void AttachCharacterWithCarUIAndCarObject(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 765 units up. OnCameraClicked when in FirstPerson. Ends with the follow camera and car
/// object active.
/// </summary>
public void ExitCarToFirstPersonAerial765() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 765f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode, 1829 units up. ToggleCameraModeReset when in FirstPerson. Everything except the
/// car UI ends active.
/// </summary>
public void ExitCarToFirstPersonAerial1829() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1829f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with Init. The car UI, follow camera and aerial camera are on, and the car object and
/// character are off.
/// </summary>
public void AttachCarWithInitFollowVisible(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(false);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 182 units up. OnCameraClicked when in FirstPerson. Ends with the car UI,
/// character and aerial camera active.
/// </summary>
public void ExitCharacterToFirstPersonAerial182() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 182f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 50 units up. OnCameraClicked when in SmoothFollow. Ends with the car object and
/// aerial camera active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial50() {

        currentMode = ViewMode.Character;

   // The smallest SmoothFollow offset in the class. For example, a target at y = 0 places the
   // aerial camera at y = 50.
   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 50f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with Init. Ends in the same state as AttachCharacterWithInitAllOn, with
/// everything except the car UI active.
/// </summary>
public void AttachCharacterWithInitFollowAllOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with Init. The car UI, character and aerial camera are on, and the follow camera and
/// car object are off.
/// </summary>
public void AttachCarWithInitFollowOffAllOn(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

    /// <summary>
    /// Character mode, 172 units up. OnCameraClicked when in FirstPerson. Ends with the car UI,
    /// follow camera and car object active.
    /// </summary>
    public void ExitCharacterToFirstPersonAerial172() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 172f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode, 600 units up. ToggleCameraModeReset when in SmoothFollow. Ends with the follow
/// camera and character active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial600() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 600f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Sets Character mode, calls RebuildButtons, and leaves everything except the car UI active.
/// </summary>
public void AttachCarWithCarUIFollowAllOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with Init. Ends in the same state as AttachCharacterWithInitCarObject: the car
/// UI, car object and character are on.
/// </summary>
public void AttachCharacterWithInitFollowCarObjectOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with RebuildButtons. The follow camera, car object and aerial camera are on, and
/// the car UI and character are off.
/// </summary>
public void AttachCharacterWithCarUIFollowAllOn(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with Init. The follow camera, car object and aerial camera are on, and the car UI
/// and character are off.
/// </summary>
public void AttachCharacterWithInitFollowVisible(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with RebuildButtons. The follow camera, car object and aerial camera are on, and the
/// car UI and character are off.
/// </summary>
public void AttachCarWithCarUIFollowVisible(  Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with RebuildButtons. The car UI, follow camera and aerial camera are on, and the car
/// object and character are off.
/// </summary>
public void AttachCarWithCarUIAndCarObject(  Transform target) {

      currentMode = ViewMode.Car;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with RebuildButtons. Only the aerial camera ends active, and it is not repositioned,
/// because Attach methods never move it.
/// </summary>
public void AttachCarWithCarUIAllOff(  Transform target) {

  currentMode = ViewMode.Car ;

        currentTarget= target;

        CarUIObject.SetActive(false);

        SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
        s.target = target;

        CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


        FollowCameraObject.SetActive(false);
        CarObject.SetActive(false);
        CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 345 units up. ToggleCameraModeReset when in FirstPerson. Ends with the car UI,
/// character and aerial camera active.
/// </summary>
public void ExitCarToFirstPersonAerial345() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 345f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with Init. Only the follow camera ends active, already tracking the new target.
/// </summary>
public void AttachCharacterWithInitFollowOnly(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(false);

AerialCamera.SetActive(false);

}

    /// <summary>
    /// Character mode with Init. The car UI, follow camera, car object and aerial camera are on,
    /// and only the character is off.
    /// </summary>
    public void AttachCharacterWithInitCarUIFollow(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 322 units up. OnCameraClicked when in SmoothFollow. Only the character ends
/// active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial322() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 322f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode with RebuildButtons. The follow camera and character are on, and the car UI, car object
/// and aerial camera are off.
/// </summary>
public void AttachCarWithCarUIFollowOnlyOn(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode, 1170 units up. OnCameraClicked when in SmoothFollow. Ends with the car UI, follow
/// camera and car object active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial1170() {

        // The stored mode is Car, as set on this line.
        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1170f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode, 1732 units up. ToggleCameraModeReset when in SmoothFollow. Ends with the car UI and
/// aerial camera active.
/// </summary>
public void ExitCarToSmoothFollowAerial1732() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 1732f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with Init. The car object and aerial camera are on, and the car UI, follow camera and
/// character are off.
/// </summary>
public void AttachCarWithInitCarObjectOn(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 722 units up. OnCameraClicked when in SmoothFollow. Ends with the follow camera
/// and aerial camera active.
/// </summary>
public void ExitCharacterToSmoothFollowAerial722() {

        currentMode = ViewMode.Character;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 722f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with Init. Ends in the same state as AttachCarWithInitAllOn, with all five objects
/// active.
/// </summary>
public void AttachCarWithInitAllOnFollow(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

    /// <summary>
    /// Car mode with Init. The car UI, follow camera and car object are on, and the character and
    /// aerial camera are off.
    /// </summary>
    public void AttachCarWithInitFollowAllOff(  Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(true);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(false);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode, 2 units up. OnCameraClicked when in FirstPerson. Ends with the character and
/// aerial camera active.
/// </summary>
public void ExitCharacterToFirstPersonAerial2() {

        currentMode = ViewMode.Character;

   // A target at (4, 1, 7), for example, puts the aerial camera at (4, 3, 7), only 2 units above
   // the target.
   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 2f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.OnCameraClicked();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode with RebuildButtons. The car object and character are on, and the car UI, follow camera
/// and aerial camera are off.
/// </summary>
public void AttachCarWithCarUICarObjectOn(Transform target) {

  currentMode = ViewMode.Car ;

        currentTarget= target;

        CarUIObject.SetActive(false);

        SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
        s.target = target;

        CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


        FollowCameraObject.SetActive(false);
        CarObject.SetActive(true);
        CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

    /// <summary>
    /// Car mode with RebuildButtons. The follow camera, character and aerial camera are on, and the
    /// car UI and car object are off.
    /// </summary>
    public void AttachCarWithCarUIFollowAllVisible(Transform target) {

      currentMode = ViewMode.Car;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode with Init. The follow camera, character and aerial camera are on, and the car UI
/// and car object are off.
/// </summary>
public void AttachCharacterWithInitFollowAllVisible(Transform target) {

currentMode = ViewMode.Character ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

    /// <summary>
    /// Car mode with Init. The character and aerial camera are on, and everything else is off.
    /// </summary>
    public void AttachCarWithInitCarObjectAllOn(  Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(false);
CarObject.SetActive(false);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 410 units up. ToggleCameraModeReset when in SmoothFollow. Ends with the car UI, follow
/// camera and aerial camera active.
/// </summary>
public void ExitCarToSmoothFollowAerial410() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 410f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.SmoothFollow )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(true);

}

/// <summary>
/// Car mode, 621 units up. ToggleCameraModeReset when in FirstPerson. Everything except the follow
/// camera ends active.
/// </summary>
public void ExitCarToFirstPersonAerial621() {

        currentMode = ViewMode.Car;

   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 621f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( true );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(false);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(true);

}

/// <summary>
/// Character mode, 188 units up. ToggleCameraModeReset when in FirstPerson. Only the follow camera
/// ends active, and it has a null target.
/// </summary>
public void ExitCarToFirstPersonAerial188() {

        currentMode = ViewMode.Character;
   AerialCamera.transform.position = currentTarget.position + new Vector3(0, 188f, 0);

        CarUI ui = CarUIObject.GetComponent<CarUI>();

        if (ui.CurrentCameraMode == CarUI.CameraMode.FirstPerson )
        {
         
            ui.ToggleCameraModeReset();
        }

CarUIObject.SetActive( false );

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = null;

FollowCameraObject.SetActive(true);
CarObject.SetActive(false);
CharacterObject.SetActive( false );

AerialCamera.SetActive(false);

}

/// <summary>
/// Car mode with RebuildButtons. Everything except the aerial camera ends active.
/// </summary>
public void AttachCarWithCarUIFollowCarObjectOn(Transform target) {

currentMode = ViewMode.Car ;

currentTarget= target;

CarUIObject.SetActive(false);

SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
s.target = target;

CarUIObject.GetComponent<CarUI>().RebuildButtons( target.GetComponent<DriverSeat>() ,  s);


FollowCameraObject.SetActive(true);
CarObject.SetActive(true);
CharacterObject.SetActive(true);

AerialCamera.SetActive(false);

}

/// <summary>
/// Character mode with Init. The follow camera, car object and aerial camera are on, and the car UI
/// and character are off.
/// </summary>
public void AttachCharacterWithInitFollowCarObjectHidden(  Transform target) {

  currentMode = ViewMode.Character ;

        currentTarget= target;

        CarUIObject.SetActive(false);

        SmoothFollow s = FollowCameraObject.GetComponent<SmoothFollow>();
        s.target = target;

        CarUIObject.GetComponent<CarUI>().Init( target.GetComponent<DriverSeat>() ,  s);


        FollowCameraObject.SetActive(true);
        CarObject.SetActive(true);
        CharacterObject.SetActive( false );

AerialCamera.SetActive(true);
}

}
