/*
 * Evaluates a logic gate on each "OnTick" event. It folds the boolean inputs gathered from a
 * MultiSignalReceiver with the operator chosen by Type, then pushes the result to a SignalSender
 * and to the mesh's emission color. Receiver callbacks write into the current input map between
 * ticks, and each tick then copies that map into a snapshot. Every evaluation after the first
 * reads that snapshot, so an input change shows up one tick later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Logic : MonoBehaviour
{
    public MultiSignalReceiver SignalReceiverInput;
    public SignalSender SignalSender;
    
    public MeshRenderer MeshRenderer;
    public Color OffColor;
    public Color OnColor;

    private bool _on;
    /// <summary>
    /// Holds the latest signal for each input id; OnSignalReceived writes entries and
    /// OnInputRemoved deletes them.
    /// </summary>
    private Dictionary<Guid,bool> _inputs = new Dictionary<Guid,bool>();
    private Dictionary<Guid,bool> _prevInputs = new Dictionary<Guid, bool>();
    /// <summary>
    /// Stays true only until the first fold; from then on, evaluations read _prevInputs.
    /// </summary>
    private bool _lastInputsIsCurrent = true;
    private bool _inited;

    public GateKind Type = GateKind.And;

    private void Start()
    {
        EventBus.AddListener("OnTick", Tick);
        EventBus.AddListener("OnFirstTick", OnFirstTick);
    }

    /// <summary>
    /// Left-folds the input values with func, seeded with the first value, and returns false when
    /// there are no inputs. For Xor, the inputs true, true, true fold to (true != true) != true =
    /// true, which is odd parity.
    /// </summary>
    private bool IfTypeNotX(Func<bool,bool,bool> func)
    {
        var result = false;
        var isFirst = false;
        var inputs = _lastInputsIsCurrent ? _inputs : _prevInputs;

        _lastInputsIsCurrent = false;
        foreach (var input in inputs)
            if (!isFirst)
            {
                result = input.Value;
                isFirst = true;
            }
            else
                result = func(result, input.Value);

        return result;
    }

    private void Tick(EventArgs e)
    {
        // Used only for the emptiness guard on the negated kinds, and it must be chosen before
        // IfTypeNotX clears the flag.
        var inputs = _lastInputsIsCurrent ? _inputs : _prevInputs;

        switch (Type)
        {
            case GateKind.And:
                Output = IfTypeNotX((a, b) => a && b);
                break;
            case GateKind.Or:
                Output = IfTypeNotX((a, b) => a || b);
                break;
            case GateKind.Xor:
                Output = IfTypeNotX((a, b) => a != b);
                break;
            case GateKind.Nand:
                // Without the Count check, an empty gate would output true, because the fold
                // returns false for no inputs.
                Output = !IfTypeNotX((a, b) => a && b) && inputs.Count>0;
                break;
            case GateKind.Nor:
                Output = !IfTypeNotX((a, b) => a || b) && inputs.Count>0;
                break;
            case GateKind.Nxor:
                Output = !IfTypeNotX((a, b) => a != b) && inputs.Count>0;
                break;
        }

        // The snapshot is taken after evaluation, which creates the one-tick delay.
        _prevInputs.Clear();
        foreach (var inp in _inputs) _prevInputs.Add(inp.Key, inp.Value);
    }

    private void OnFirstTick(EventArgs e)
    {
        // Re-sends the current Output so the sender state matches it on the first tick.
        this.SignalSender.IsSignalActive = Output;   
    }

    public void Init()
    {
        _inited = true;
        SignalReceiverInput.OnSignalReceived = OnSignalReceived;
        SignalReceiverInput.OnInputRemoved = OnInputRemoved;
    }

    /// <summary>
    /// Other code may call Init earlier; _inited stops it from running a second time.
    /// </summary>
    public void Awake()
    {
        if(!_inited)
            Init();
    }

    public void OnInputRemoved(Guid id)
    {
        _inputs.Remove(id);
    }

    public void OnSignalReceived(bool signalOn, Guid id)
    {
        _inputs[id] = signalOn;
    }

    private void OnDestroy()
    {
        EventBus.RemoveListener("OnTick", Tick);
        EventBus.RemoveListener("OnFirstTick", OnFirstTick);
    }

    public bool Output
    {
        get => _on;
        set
        {
            MeshRenderer.material.SetColor("_EmissionColor", value?OnColor:OffColor);
            _on = value;
            this.SignalSender.IsSignalActive = value;
        }
    }
    
    public enum GateKind
    {
        And,
        Or,
        Xor,
        Nand,
        Nor,
        Nxor,
    }
}
