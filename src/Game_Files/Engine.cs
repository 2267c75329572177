/*
 * Turns every listed bearing at CurrentSpeed on each physics step. CurrentSpeed is the base speed
 * while the engine is enabled and zero while it is disabled. A MultiSignalReceiver's two callbacks
 * are wired by one of several Hook methods. The chosen pair decides how a received signal and a
 * removed input change the enabled state. Awake wires the default pair through Init unless an
 * earlier hook already set Activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class Engine : MonoBehaviour
{

    /// <summary>
    /// Tracks whether handlers are wired, apart from _Activated, the engine's on/off state.
    /// HookSignalsOff and HookSignalsDisabled clear it, so a later Awake or HookIfNotHooked
    /// replaces their handlers.
    /// </summary>
    bool Activated;
    public MultiSignalReceiver SignalReceiver;

    public void Awake()
    {
        if (!Activated)
        {
            Init();
        }
    }

    public void Init()
    {
        Activated = true;
        // Plain assignment replaces any earlier handler instead of adding one.
        SignalReceiver.OnSignalReceived = OnSignalReceived;
        SignalReceiver.OnInputRemoved = OnInputRemoved;
    }

    public void HookSignalsLocal()
    {
        Activated = true;
        SignalReceiver.OnSignalReceived = OnSignalForwardB;
        // With this wiring a signal sets the on/off state and losing an input turns the engine
        // off.
        SignalReceiver.OnInputRemoved = OnInputRemovedDisableA;
    }

    public void HookSignalsOnSelf()
    {
        Activated = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
        SignalReceiver.OnInputRemoved = OnInputRemovedEnable;
    }

    public void HookSignalsOff()
    {
        Activated = false;
        SignalReceiver.OnSignalReceived = OnSignalSetEnabled;
        SignalReceiver.OnInputRemoved = OnInputRemovedDisableB;
    }

    public void HookSignalsDisabled()
    {
        Activated = false;
        SignalReceiver.OnSignalReceived = HandleSignalForward;
        SignalReceiver.OnInputRemoved = OnInputRemovedEnable;
    }


    public float CurrentSpeed;
    
    public List<Bearing> Bearings = new();




    private void FixedUpdate()
    {

        // Each bearing's parent block gets CurrentSpeed on that bearing's side. An empty list does
        // nothing.
        for (int i = 0; i < Bearings.Count; i++)
        {
            Bearing Bearing = Bearings[i];
            Block Block = Bearing.ParentBlock;
            Block.SetSpeed(Bearing.Side, CurrentSpeed);
        }
    }

    /// <summary>
    /// While this is true, changing the base speed leaves CurrentSpeed alone. The enable setters
    /// still copy the base speed in.
    /// </summary>
    public bool IsDriverSeatConnected;

    bool _Activated = true;

    /// <summary>
    /// Setting this recomputes CurrentSpeed whatever IsDriverSeatConnected is. With base 2, true
    /// gives 2 and false gives 0.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return _Activated;
        }

        set
        {
            _Activated = value;
            CurrentSpeed = _Activated ? BaseSpeed : 0f;
        }
    }

    public float BaseSpeed
    {
        get
        {
            return _BaseSpeed;
        }

        set
        {
            _BaseSpeed = value;

            if (!IsDriverSeatConnected)
            {
                CurrentSpeed = _Activated ? _BaseSpeed : 0f;
            }
        }
    }


    /// <summary>
    /// This defaults to 1, so enabling an untouched engine gives speed 1.
    /// </summary>
    float _BaseSpeed = 1f;

    public float GetBaseSpeed()
    {
        return _BaseSpeed;
    }

    /// <summary>
    /// This has the same effect as the BaseSpeed setter, as does SetBaseSpeedAccessor.
    /// </summary>
    public void SetBaseSpeedValue(float value)
    {
        _BaseSpeed = value;

        if (!IsDriverSeatConnected)
        {
            CurrentSpeed = _Activated ? _BaseSpeed : 0f;
        }
    }


    /// <summary>
    /// This and the other enable setters below match IsEnabled's setter.
    /// </summary>
    public void SetEnabledWithSpeed(bool value)
    {
        _Activated = value;
        CurrentSpeed = _Activated ? GetBaseSpeedValue() : 0f;
    }

    public bool GetEnabledFlag()
    {
        return _Activated;
    }

    public float GetBaseSpeedValue()
    {
        return _BaseSpeed;
    }

    public void SetEnabledAccessor(bool value)
    {
        _Activated = value;
        CurrentSpeed = _Activated ? BaseSpeed : 0f;
    }

    public bool GetEnabled()
    {
        return _Activated;
    }


    public void SetBaseSpeedAccessor(float value)
    {
        _BaseSpeed = value;

        if (!IsDriverSeatConnected)
        {
            CurrentSpeed = _Activated ? _BaseSpeed : 0f;
        }
    }

    public void SetEnabledAndSpeedForward(bool value)
    {
        _Activated = value;
        CurrentSpeed = _Activated ? BaseSpeed : 0f;
    }


    public void OnSignalReceived(bool value, System.Guid senderId)
    {
        IsEnabled = value;
    }

    public void HandleSignalForward(bool value, System.Guid senderId)
    {
        SetEnabledAndSpeedForward(value);
    }

    public void OnSignalForwardB(bool value, System.Guid senderId)
    {
        SetEnabledAndSpeedForward(value);
    }

    public void OnSignalSetEnabled(bool value, System.Guid senderId)
    {
        IsEnabled = value;
    }

    /// <summary>
    /// A removed input re-enables the engine.
    /// </summary>
    public void OnInputRemoved(System.Guid senderId)
    {
        IsEnabled = true;
    }

    public void OnInputRemovedDisableA(System.Guid senderId)
    {
        IsEnabled = false;
    }

    public void OnInputRemovedDisableB(System.Guid senderId)
    {
        IsEnabled = false;
    }

    public void OnInputRemovedEnable(System.Guid senderId)
    {
        SetEnabledWithSpeed(true);
    }

    public void OnReleasedDisable(System.Guid senderId)
    {
        SetEnabledWithSpeed(false);
    }

    public void OnSignalForwardC(bool value, System.Guid senderId)
    {
        SetEnabledAndSpeedForward(value);
    }

    public void HookIfNotHooked()
    {
        // A false flag means no hook is wired, or the last one was Off or Disabled.
        if (!Activated)
        {
            HookSignalsDefault();
        }
    }

    public void HookSignalsDefault()
    {
        Activated = true;
        SignalReceiver.OnSignalReceived = OnSignalSetEnabled;
        SignalReceiver.OnInputRemoved = OnInputRemoved;
    }
}
