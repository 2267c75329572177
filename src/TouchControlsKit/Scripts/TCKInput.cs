// The game's own TouchControlsKit core (absent from the kit's files): the controllers register here by identifier and the
// game reads their state by name.
using System.Collections.Generic;
using UnityEngine;

//! The phase of a button action the game asks for: pressed this frame, held, released this frame.
public enum InputPhase { Down, Press, Up }

namespace TouchControlsKit
{
    public enum JoystickAxis { X, Y }
    public enum TouchState { Began, Moved, Ended }
    public enum TCKAction { Began, Moved, Ended }

    public static class TCKInput
    {
        public enum Phase { Began, Moved }

        internal static readonly Dictionary<string, ControllerBase> controllers = new Dictionary<string, ControllerBase>();

        //! Registers again every controller in the loaded scenes under its identifier.
        public static void InitControllers()
        {
            controllers.Clear();
            foreach (ControllerBase controller in Object.FindObjectsOfType<ControllerBase>())
            {
                controllers[string.IsNullOrEmpty(controller.identifier) ? controller.name : controller.identifier] = controller;
            }
        }

        //! Is a controller of that name in the scene and enabled?
        public static bool CheckController(string name)
        {
            ControllerBase controller;
            return controllers.TryGetValue(name, out controller) && controller != null && controller.isActiveAndEnabled;
        }

        public static bool GetAction(string name, InputPhase phase)
        {
            if (!CheckController(name))
            {
                return false;
            }
            TCKButton button = controllers[name] as TCKButton;
            if (button == null)
            {
                return false;
            }
            switch (phase)
            {
                case InputPhase.Down: return button.PressedLastFrame;
                case InputPhase.Up: return button.ReleasedLastFrame;
                default: return button.IsPressed;
            }
        }

        public static Vector2 GetAxis(string name)
        {
            AxesBasedController controller = CheckController(name) ? controllers[name] as AxesBasedController : null;
            return controller == null ? Vector2.zero : new Vector2(controller.axisX.value, controller.axisY.value);
        }

        public static float GetAxis(string name, JoystickAxis axis)
        {
            Vector2 value = GetAxis(name);
            return axis == JoystickAxis.X ? value.x : value.y;
        }
    }
}
