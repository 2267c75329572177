// The game's own SmartFPController input manager (absent from the kit's files): each frame it reads the keys, the mouse
// and the touch controls named in Axes and Actions into the look, move and run values FirstPersonController reads,
// and asks it to jump or crouch.
using TouchControlsKit;
using UnityEngine;

namespace SmartFPController
{
    public class SmartInputManager : MonoBehaviour
    {
        [System.Serializable]
        public class Axes
        {
            public string moveJoystick = "MoveJoystick";
            public string lookTouchpad = "LookTouchpad";
        }

        [System.Serializable]
        public class Actions
        {
            public string run = "Run";
            public string jump = "Jump";
            public string crouch = "Crouch";
            public string pause = "Pause";
            public string place = "Place";
            public string change = "Change";
            public string changeReverse = "ChangeReverse";
            public string delete = "Delete";
        }

        public Axes axes = new Axes();
        public Actions actions = new Actions();
        public BuildController m_BuildController;

        // Look X/Y, move X/Y (sideways, forward) and run, as FirstPersonController reads them.
        internal float lookHorizontal, lookVertical, moveHorizontal, moveVertical;
        internal bool runHeld;

        FirstPersonController controller;

        void Start()
        {
            // The FirstPersonController must sit on the same GameObject, because Update reads
            // controller.enabled with no null check.
            controller = GetComponent<FirstPersonController>();
        }

        void Update()
        {
            // Mouse and touchpad deltas are summed, so both work at once and add up when used
            // together.
            Vector2 look = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")) + TCKInput.GetAxis(axes.lookTouchpad);
            Vector2 move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) + TCKInput.GetAxis(axes.moveJoystick);
            lookHorizontal = look.x * GameSettings.GetLookSensitivityByInvert_X;
            lookVertical = look.y * GameSettings.GetLookSensitivityByInvert_Y;
            // The keyboard axis plus the joystick can reach 2 (1 + 0.8 = 1.8), so move is clamped
            // to ±1. Look is left unclamped.
            moveHorizontal = Mathf.Clamp(move.x, -1f, 1f);
            moveVertical = Mathf.Clamp(move.y, -1f, 1f);
            runHeld = Input.GetKey(KeyCode.LeftShift) || TCKInput.GetAction(actions.run, InputPhase.Press);

            // Axes and run are still written while the controller is disabled or time is paused;
            // only jump and crouch are held back.
            if (!controller.enabled || Time.timeScale == 0f)
            {
                return;
            }
            // Down-only checks fire once per press, so holding the key does not repeat jumps.
            if (Input.GetKeyDown(KeyCode.Space) || TCKInput.GetAction(actions.jump, InputPhase.Down))
            {
                controller.TryJump();
            }
            if (Input.GetKeyDown(KeyCode.C) || TCKInput.GetAction(actions.crouch, InputPhase.Down))
            {
                controller.ToggleCrouch();
            }
        }
    }
}
