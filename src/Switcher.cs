/*
 * Drives a two-lamp on/off switch with a number label: setting IsOn swaps both lamp materials and
 * passes the state to SignalSender, while setting Index rewrites the label.
 */
using System;
using UnityEngine;

public class Switcher : MonoBehaviour
{
    [SerializeField] private bool _isOn;

    [SerializeField] private int _index;

    /// <summary>
    /// An index of -1 blanks the label instead of showing "-1".
    /// </summary>
    public int Index { get { return _index; } set{ _index = value; if (_index != -1) { IndexText.text = _index.ToString(); } else { IndexText.text = string.Empty; } } }
    /// <summary>
    /// Exactly one lamp gets its lit material. Values set on _isOn in the Inspector skip this
    /// setter, so the visuals update only once IsOn is assigned.
    /// </summary>
    public bool IsOn { get { return _isOn; } set{ _isOn = value; if (value) { OffLamp.material = OffLampOff; OnLamp.material = OnLampOn; } else { OffLamp.material = OffLampOn; OnLamp.material = OnLampOff; } this.SignalSender.IsSignalActive = value; } }
    public MeshRenderer OnLamp;
    public MeshRenderer OffLamp;
    public Material OnLampOff;
    public Material OnLampOn;
    public Material OffLampOff;
    public Material OffLampOn;
    public TextMesh IndexText;
    public SignalSender SignalSender;
}
