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
        internal float EEOFGPKGEMN, FPCDPEDHDPO, CCDHGLICKGN, COFELGDMPFC;
        internal bool DOCGBLEDLGN;

        FirstPersonController controller;

        void Start()
        {
            controller = GetComponent<FirstPersonController>();
        }

        void Update()
        {
            Vector2 look = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")) + TCKInput.GetAxis(axes.lookTouchpad);
            Vector2 move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) + TCKInput.GetAxis(axes.moveJoystick);
            EEOFGPKGEMN = look.x * GameSettings.GetLookSensitivityByInvert_X;
            FPCDPEDHDPO = look.y * GameSettings.GetLookSensitivityByInvert_Y;
            CCDHGLICKGN = Mathf.Clamp(move.x, -1f, 1f);
            COFELGDMPFC = Mathf.Clamp(move.y, -1f, 1f);
            DOCGBLEDLGN = Input.GetKey(KeyCode.LeftShift) || TCKInput.GetAction(actions.run, InputPhase.Press);

            if (!controller.enabled || Time.timeScale == 0f)
            {
                return;
            }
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
