// The game's own TouchControlsKit core (absent from the kit's files): an on-screen control that registers under its
// identifier, keeps the state of the pointer that holds it and lets go when its touch ends or it is disabled.
using UnityEngine;
using UnityEngine.UI;

namespace TouchControlsKit
{
    public abstract class ControllerBase : MonoBehaviour
    {
        public string identifier;
        public Image baseImage;
        public bool visible = true;
        public Color32 baseImageColor = new Color32(255, 255, 255, 165);

        protected bool heldDown;
        protected int activePointerId = -1;
        protected TouchState touchPhase = TouchState.Ended;

        private void Awake()
        {
            OnAwake();
        }

        //! Registers the control under its identifier (its name when none is set).
        public virtual void OnAwake()
        {
            if (string.IsNullOrEmpty(identifier))
            {
                identifier = name;
            }
            if (baseImage == null)
            {
                baseImage = GetComponent<Image>();
            }
            TCKInput.controllers[identifier] = this;
        }

        //! A touch that ends or is cancelled without a pointer-up event still lets go of the control.
        protected virtual void Update()
        {
            if (!heldDown)
            {
                return;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId != activePointerId)
                {
                    continue;
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    OnEndAtPosition(touch.position);
                }
                else if (touch.phase == TouchPhase.Canceled)
                {
                    OnTouchCancelledReset();
                }
            }
        }

        private void OnDisable()
        {
            if (heldDown)
            {
                HandleDisableReset();
            }
        }

        private void OnDestroy()
        {
            ControllerBase registered;
            if (identifier != null && TCKInput.controllers.TryGetValue(identifier, out registered) && registered == this)
            {
                TCKInput.controllers.Remove(identifier);
            }
        }

        protected virtual void OnPressAtPosition(Vector2 pos) { }

        protected virtual void OnEndAtPosition(Vector2 pos) { }

        protected virtual void OnTouchCancelledReset()
        {
            HandleRelease();
        }

        protected virtual void HandleDisableReset()
        {
            HandleRelease();
        }

        protected virtual void HandleRelease()
        {
            heldDown = false;
            touchPhase = TouchState.Ended;
            activePointerId = -1;
        }
    }
}
