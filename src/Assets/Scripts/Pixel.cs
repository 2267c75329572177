/*
 * Shows a boolean state as one of two colors on a mesh. Init subscribes to a MultiSignalReceiver
 * so that each received signal sets IsOn, and Awake calls Init unless it has already run.
 */
using System;
using UnityEngine;

public class Pixel : MonoBehaviour
{
    public MultiSignalReceiver SignalReceiver;
    public MeshRenderer MeshRenderer;
    public Color OffColor;
    public Color OnColor;

    private bool _currentState;

    // Whether SignalReceiver is initialized or not
    private bool _isInitialized;

    public void Awake()
    {
        if (!_isInitialized) Init();
    }

    public void OnSignalReceived(bool state, Guid guid)
    {
        IsOn = state;
    }

    public bool IsOn
    {
        get { return _currentState; }
        set
        {
            MeshRenderer.material.color = value ? OnColor : OffColor;
            _currentState = value;
        }
    }

    public void Init()
    {
        this._isInitialized = true;
        // Plain assignment replaces any handler the receiver already had.
        this.SignalReceiver.OnSignalReceived = this.OnSignalReceived;
    }
}
