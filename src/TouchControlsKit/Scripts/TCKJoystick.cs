/*
 * A Unity UI joystick that turns pointer presses and drags into axis values. Every pointer event
 * goes through MoveKnobM: the first touch marks the control pressed, moves the images under the
 * finger in dynamic mode, fixes the handle center and then calls itself to compute the first
 * value. Later calls clamp the knob to a radius around that center and pass a scaled direction to
 * OnCalculateInstruments. On release the knob either snaps back or is eased back by a coroutine.
 * handleCenter, touchPosition and isPressed are the state these steps share.
 */
namespace TouchControlsKit {
  using UnityEngine;
  using UnityEngine.EventSystems;
  using UnityEngine.UI;
  using System.Collections;

  public class TCKJoystick :
    AxesBasedController,
    IDragHandler,
    IPointerDownHandler,
    IPointerUpHandler
  {
    public Image
      joystickImage,
      backgroundImage;

    public RectTransform
      joystickRT,
      backgroundRT;

    /// <summary>
    /// When true the images stay in place and visible; when false they stay hidden until a touch
    /// moves them under the finger.
    /// </summary>
    [SerializeField][FieldLabel("Mode")]
    private bool isStatic = true;

    [Range(1f, 9f)]
    public float borderSize = 5.85f;

    [SerializeField]
    private Color32 joystickImageColor  = new Color32(255, 255, 255, 165);

    [SerializeField]
    private Color32 backgroundImageColor = new Color32(255, 255, 255, 165);

    [FieldLookup("isStatic", "Smooth Return", "Fadeout")]
    public bool smoothReturn = false;

    [Range(1f, 20f)]
    public float smoothFactor = 7f;

#region METHODS
    public override void OnAwake() {
      // Expects child 0 to be the background and its child 0 to be the knob; any other layout
      // leaves these null and the GetComponent calls below throw.
      backgroundRT = transform.GetChild(0) as RectTransform;
      joystickRT = backgroundRT.GetChild(0) as RectTransform;

      backgroundImage = backgroundRT.GetComponent<Image>();
      joystickImage = joystickRT.GetComponent<Image>();

      // Outside play mode the images keep their state, while at runtime a dynamic joystick starts
      // hidden.
      if(Application.isPlaying) {
        bool flag = isStatic;

        backgroundImage.enabled =
          joystickImage.enabled = flag;
      }

      base.OnAwake();
    }

    protected override void ApplyImageEnabledStateC() {
      base.ApplyImageEnabledStateC();

      // The shared enable flag shows or hides both images together, whatever the mode.
      bool flag = enable;

      backgroundImage.enabled =
        joystickImage.enabled = flag;
    }

    protected override void ApplyColorsD() {
      base.ApplyColorsD();

      joystickImage.color = GetActiveColor((Color)joystickImageColor);
      backgroundImage.color = GetActiveColor((Color)backgroundImageColor);
    }

    protected override void ApplyVisibleColorsD() {
      base.ApplyVisibleColorsD();

      // When invisible, both images become fully transparent rather than disabled.
      joystickImage.color = visible ? GetActiveColor((Color)joystickImageColor) : Color.clear;
      backgroundImage.color = visible ? GetActiveColor((Color)backgroundImageColor) : Color.clear;
    }

    protected override void MoveKnobM(Vector2 position) {
      if(axisX.enabled || axisY.enabled) {
        base.MoveKnobM(position);

        if(isPressed) {
          /// A. Setup touchPosition
          OnSetFixedPosition(position);

          /// B. Calculate joystickPosition and clamp it inside borders
          directionVector = touchPosition - handleCenter;

          float distanceP0P1 = Vector2.Distance(handleCenter, touchPosition);
          float magnitude = 100f;
          // Half the background diagonal, scaled by borderSize/16: for a 200x200 background that
          // is 141.4 * 5.85 / 16, about 51.7, so a 30-unit drag gives magnitude about 58.
          float clampRadius = (backgroundRT.sizeDelta.magnitude / 2f) *
            borderSize / 16f;

          // Past the radius the knob is clamped and magnitude stays 100, so the output is the unit
          // direction times sensitivity.
          if(distanceP0P1 > clampRadius) {
            touchPosition = handleCenter + directionVector.normalized *
              clampRadius;
          } else {
            magnitude = distanceP0P1 / clampRadius * 100f;
          }

          /// C. Position the joystick image
          OnUpdatePosition();

          /// C. Drag/Set the player direction axes
          OnCalculateInstruments(directionVector.normalized * magnitude / 100f * sensitivity);
        } else { // First touch
          // Setting this first makes the recursive call below take the pressed branch and compute
          // the first value.
          isPressed = true;        /* I pressed this shit! */
          tckAction = TCKAction.Began;  /* Axes just started calculation value */

          /// 1. Position the joystick to player touch and show images
          if(!isStatic) {
            OnSetPositionAsDown(position);
          }

          /// 2. Define handle center position
          OnSetFixedPosition(position);

          /// 3. Set initial calculations of player touch
          MoveKnobM(position);

          CheckInstrumentValue();
        }
      }
    }

    public void OnPointerDown(PointerEventData eventData) {
      if(!isPressed) {
        touchId = eventData.pointerId;
        MoveKnobM(eventData.position);
      }
    }

    public void OnDrag(PointerEventData eventData) {
      // Drags count only after a press this control has accepted.
      if(Input.touchCount >= touchId && isPressed)
        MoveKnobM(eventData.position);
    }

    public void OnPointerUp(PointerEventData eventData) {
      // Applies the release position once more before the knob returns.
      MoveKnobM(eventData.position);
      ReturnToCenterL();
    }

    protected override void ReturnToCenterL() {
      base.ReturnToCenterL();

      if(smoothReturn) {
        // Stopping by name first keeps only one return coroutine running.
        StopCoroutine("SmoothReturnRun");
        StartCoroutine("SmoothReturnRun");
      } else { // Instant Position Joystick
        bool flag = isStatic;

        /// A. Update image alphas
        backgroundImage.enabled =
          joystickImage.enabled = flag;

        /// B. Return joystick image position
        touchPosition = handleCenter;

        /// D. Update joystick position
        OnUpdatePosition();
      }
    }

    private void OnSetFixedPosition(Vector2 position) {
      // The center is always the background's current world position; an axis that is not enabled
      // stays at the center and so yields zero.
      handleCenter = touchPosition = (Vector2)backgroundRT.position;
      Vector2 worldPosition = GuiCamera.ScreenToWorldPoint(position);

      if(axisX.enabled)
        touchPosition.x = worldPosition.x;

      if(axisY.enabled)
        touchPosition.y = worldPosition.y;
    }

    private void OnSetPositionAsDown(Vector2 position) {
      ApplyVisibleColorsD();

      joystickImage.enabled =
        backgroundImage.enabled = true;

      Vector3 worldPosition = (Vector3)GuiCamera.ScreenToWorldPoint(position);
      backgroundRT.position = worldPosition;
      joystickRT.position = worldPosition;
    }

    private void OnUpdatePosition() {
      joystickRT.position = (Vector3)touchPosition;
    }

    IEnumerator SmoothReturnRun() {
      // Completion compares rounded squared distances from the origin, not from the center, so the
      // loop ends when both round to the same integer.
      int calculation = Mathf.RoundToInt(handleCenter.sqrMagnitude);
      bool complete = false;
      float speed;

      /// Position joystick image to handle center
      /// as soon as player do tap release
      while(!complete) {
        // Each frame closes a time-scaled fraction of the remaining gap, so the knob slows as it
        // nears the center.
        speed = smoothFactor * Time.smoothDeltaTime;
        touchPosition = Vector2.Lerp(touchPosition, handleCenter, speed);

        if(!isStatic) { /// Fade alpha of images
          joystickImage.color = Color.Lerp(joystickImage.color, Color.clear, speed);
          backgroundImage.color = Color.Lerp(backgroundImage.color, Color.clear, speed);
        }

        int temp = Mathf.RoundToInt(touchPosition.sqrMagnitude);
        if(temp == calculation) {
          touchPosition = handleCenter;
          complete = true;

          if(!isStatic)
            joystickImage.enabled =
              backgroundImage.enabled = false;
        }

        OnUpdatePosition();

        yield return null;

        // A new press ends the return at once, leaving the knob where the drag puts it.
        if(isPressed) /// Broke coroutine if player do second touch
          break;
      }
    }
#endregion

#region PROPERTIES
    public bool StaticMode {
      get { return isStatic; }
      set {
        // Only stores the flag; the images are not updated here.
        if(isStatic != value)
          isStatic = value;
      }
    }
#endregion
  }
}
