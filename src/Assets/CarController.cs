/*
 * Drives a vehicle built from blocks linked to a driver seat, reading touch-control actions and
 * WASD keys each frame. Init must run first: it binds the seat and gathers the engine, jet engine
 * and controller components from the seat's outgoing connections. Update then ramps engine speeds,
 * switches jets and controller signals, and sets the seat's wheel rotation. On the exit action it
 * calls ExitCar, which detaches from the seat, hands the camera back and stops the engines.
 */
using TouchControlsKit;
using UnityEngine;
using System.Collections.Generic;

public class CarController : MonoBehaviour
{
    public List<Engine> Engines = new List<Engine>();
    public List<JetEngine> JetEngines = new List<JetEngine>();
    public List<Controller> Controllers = new List<Controller>();
    /// <summary>
    /// Refreshed every frame in Update; each flag is true if either the touch action or its key is
    /// held.
    /// </summary>
    public bool _upDown, _downDown, _leftDown, _rightDown;
    public DriverSeat DriverSeat;
    public VehicleCameraController CamerasManager;

    private void Update()
    {
        _upDown = TCKInput.GetAction("CarUp", InputPhase.Press) || Input.GetKey(KeyCode.W);
        _downDown = TCKInput.GetAction("CarDown", InputPhase.Press) || Input.GetKey(KeyCode.S);
        _leftDown = TCKInput.GetAction("CarLeft", InputPhase.Press) || Input.GetKey(KeyCode.A);
        _rightDown = TCKInput.GetAction("CarRight", InputPhase.Press) || Input.GetKey(KeyCode.D);
        
        // Up takes priority over down when both are held.
        if (_upDown)
        {
            for (int i = 0; i < Engines.Count; i++)
            {
                Engine Engine = Engines[i];
                // Accelerates at 8 units per second, capped at BaseSpeed; with deltaTime 0.02,
                // speed 5 and BaseSpeed 10 it becomes 5.16.
                Engine.CurrentSpeed = Mathf.Min(Engine.CurrentSpeed + Time.deltaTime * 4 * 2, Engine.BaseSpeed);
            }

            for (int i = 0; i < JetEngines.Count; i++)
            {
                JetEngine JetEngine = JetEngines[i];
                JetEngine.IsEngineOn = true;
            }

            for (int i = 0; i < Controllers.Count; i++)
            {
                Controller Controller = Controllers[i];
                Controller.SignalActive = true;
            }
        }
        else if (_downDown)
        {
            for (int i = 0; i < Engines.Count; i++)
            {
                Engine Engine = Engines[i];
                // Reverse uses the same rate of 8 per second but bottoms out at minus half
                // BaseSpeed, so BaseSpeed 10 gives a floor of -5.
                Engine.CurrentSpeed = Mathf.Max(Engine.CurrentSpeed - Time.deltaTime * 4 * 2, -(Engine.BaseSpeed / 2));
            }
            
            for (int i = 0; i < JetEngines.Count; i++)
            {
                JetEngine JetEngine = JetEngines[i];
                JetEngine.IsEngineOn = false;
            }

            for (int i = 0; i < Controllers.Count; i++)
            {
                Controller Controller = Controllers[i];
                Controller.SignalActive = false;
            }
        }
        else
        {
            // With neither key held, speed decays toward zero at 4 per second, half the driving
            // rate, and is clamped at 0 so it never flips sign.
            for (int i = 0; i < Engines.Count; i++)
            {
                Engine Engine = Engines[i];

                if (Engine.CurrentSpeed > 0)
                {
                    Engine.CurrentSpeed = Mathf.Max(Engine.CurrentSpeed - Time.deltaTime * 4, 0);
                }
                else if (Engine.CurrentSpeed < 0)
                {
                    Engine.CurrentSpeed = Mathf.Min(Engine.CurrentSpeed + Time.deltaTime * 4, 0);
                }
            }
            
            for (int i = 0; i < JetEngines.Count; i++)
            {
                JetEngine JetEngine = JetEngines[i];
                JetEngine.IsEngineOn = false;
            }
        }
        
        // Left wins over right when both are held, and releasing both recentres the wheel to 0.
        if (_leftDown)
        {
            DriverSeat.WheelRotation = 30;
        }
        else if (_rightDown)
        {
            DriverSeat.WheelRotation = -30;
        }
        else
        {
            DriverSeat.WheelRotation = 0;
        }
        
        // Uses the Down phase and GetKeyDown so exit fires once per press rather than every held
        // frame.
        if (TCKInput.GetAction("CarExit", InputPhase.Down) || Input.GetKeyDown(KeyCode.Q))
        {
            ExitCar();
        }
    }

    /// <summary>
    /// Clearing the lists first lets a repeated Init replace earlier bindings. Connected blocks
    /// whose type is none of the listed ones are ignored.
    /// </summary>
    public void Init(DriverSeat seat)
    {
        DriverSeat = seat; seat.CarController = this;
        Engines.Clear();
        JetEngines.Clear();
        Controllers.Clear();
        foreach (ConnectionLinerendererCombination combination in DriverSeat.Connection.OutgoingConnections)
        {
            if (combination.Connection.Type == BlockType.Engine)
            {
                Engines.Add(combination.Connection.MainObject.GetComponent<Engine>());
            }
            else if (combination.Connection.Type == BlockType.Thruster || combination.Connection.Type == BlockType.VK1_A_Jet)
            {
                JetEngines.Add(combination.Connection.MainObject.GetComponent<JetEngine>());
            }
            else if (combination.Connection.Type == BlockType.Controller)
            {
                Controllers.Add(combination.Connection.MainObject.GetComponent<Controller>());
            }
        }
    }

    public void ExitCar()
    {
        // Unity's bool conversion also treats a destroyed seat as absent.
        if (DriverSeat)
            DriverSeat.CarController = null;
        CamerasManager.ExitCharacterToFirstPersonAerial2();

        // Zeroing speeds and switching jets off keeps the vehicle from driving on after the driver
        // leaves.
        for (int i = 0; i < Engines.Count; i++)
        {
            Engine Engine = Engines[i];
            Engine.CurrentSpeed = 0;
        }
        
        for (int i = 0; i < JetEngines.Count; i++)
        {
            JetEngine JetEngine = JetEngines[i];
            JetEngine.IsEngineOn = false;
        }

        // The interstitial is shown only when no BuildBattleManager instance exists.
        if (BuildBattleManager.Instance == null)
        {
            AdManager.ShowInterstitial();
        }
    }
}
