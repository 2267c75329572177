// The game's own TouchControlsKit core (absent from the kit's files): a control that gives two axes, held by a joystick
// while pressed, or moved by a touchpad's drag.
using UnityEngine;

namespace TouchControlsKit
{
    public abstract class AxesBasedController : ControllerBase
    {
        public Axis axisX = new Axis(), axisY = new Axis();
        public float sensitivity = 1f;

        // Joystick state
        protected bool isPressed;
        protected int touchId = -1;
        protected Vector2 touchPosition, handleCenter, directionVector;
        protected TCKAction tckAction = TCKAction.Ended;

        // Touchpad state
        protected bool _isDragging;
        protected int _touchId = -1;
        protected Vector2 _currentPos, _lastPos, _delta;
        protected TCKInput.Phase _phase;

        private bool enabledState = true;

        //! Is the control enabled? Its images follow.
        public bool enable
        {
            get { return enabledState; }
            set
            {
                enabledState = value;
                ApplyImageEnabledStateC();
                ApplyColorsD();
            }
        }

        public override void OnAwake()
        {
            base.OnAwake();
            ApplyVisibleColorsD();
        }

        protected Color GetActiveColor(Color color)
        {
            return enabledState ? color : color * 0.5f;
        }

        protected virtual void ApplyImageEnabledStateC() { }

        protected virtual void ApplyColorsD() { }

        protected virtual void ApplyVisibleColorsD() { }

        //! The joystick's knob moved to a position.
        protected virtual void MoveKnobM(Vector2 position)
        {
            heldDown = isPressed;
            activePointerId = touchId;
        }

        //! The joystick let go: its axes go back to zero.
        protected virtual void ReturnToCenterL()
        {
            isPressed = false;
            tckAction = TCKAction.Ended;
            HandleRelease();
        }

        //! The touchpad's pointer moved to a position.
        protected virtual void ApplyMovedAxisDeltaH(Vector2 position)
        {
            heldDown = true;
            activePointerId = _touchId;
        }

        protected void OnCalculateInstruments(Vector2 value)
        {
            SetAxes(value);
        }

        protected void CheckInstrumentValue()
        {
            if (axisX.value != 0f || axisY.value != 0f)
            {
                tckAction = TCKAction.Moved;
            }
        }

        protected void OnStart()
        {
            SetAxes(Vector2.zero);
        }

        protected void OnMove(Vector2 delta)
        {
            _phase = TCKInput.Phase.Moved;
            SetAxes(delta);
        }

        //! A touch that ended lets go as a pointer-up would.
        protected override void OnEndAtPosition(Vector2 pos)
        {
            if (isPressed)
            {
                ReturnToCenterL();
            }
            else
            {
                HandleRelease();
            }
        }

        protected override void HandleRelease()
        {
            base.HandleRelease();
            isPressed = _isDragging = false;
            SetAxes(Vector2.zero);
        }

        private void SetAxes(Vector2 value)
        {
            axisX.SetRoundedValueP(axisX.inverse ? -value.x : value.x);
            axisY.SetRoundedValueP(axisY.inverse ? -value.y : value.y);
        }
    }
}
