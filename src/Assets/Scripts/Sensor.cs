/*
 * Each physics step casts a short ray and drives a lamp, a sound and a signal from whether it hits
 * anything. In switch mode each new hit toggles the state; otherwise the state just follows the
 * hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sensor : MonoBehaviour
{
    [SerializeField] private bool _isOn;
    public bool SwitchMode;
    bool _wasHit;

    public int RayLength = 1;
    public SignalSender SignalSender;
    public MeshRenderer Lamp;
    public Material LampOff, LampOn;
    public Transform Ray;
    public LayerMask RaycastLayerMask;

    public AudioSource AudioSource;
    public AudioClip OnSound, OffSound;

    public List<Engine> Engines = new List<Engine>();
    public List<JetEngine> JetEngines = new List<JetEngine>();
    public List<Controller> Controllers = new List<Controller>();

    public bool IsOn
    {
        get => _isOn;
        set
        {
            _isOn = value;
            Lamp.material = value ? LampOn : LampOff;
            // Checked before the signal is set below, so the sound plays only when the state
            // actually changes.
            if (SignalSender.IsSignalActive != value)
            {
                AudioSource.clip = value ? OnSound : OffSound;
                AudioSource.Play();
            }
            SignalSender.IsSignalActive = value;
        }
    }

    void FixedUpdate()
    {
        // Length is halved, so a RayLength of 1 reaches 0.5 units along Ray's up axis.
        bool isOn = Physics.Raycast(Ray.position, Ray.up, RayLength * .5f, RaycastLayerMask);
        bool state = IsOn;
        if (SwitchMode)
        {
            // Toggles only on the first step of a hit, so a hit held over many steps flips the
            // state once.
            if (isOn && !_wasHit)
            {
                state = !state;
            }

            _wasHit = isOn;
        }
        else state = isOn;

        // The setter runs only on a change, so the lamp is not reassigned every step.
        if (state != IsOn)
            IsOn = state;
    }
}
