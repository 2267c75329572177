/*
 * Spins a rotor and switches a group of lights on or off in response to signals from a receiver.
 * Awake calls Init unless Init has already set the flag, and Init hooks the receiver callback to
 * set LightsOn. FixedUpdate reads the stored state to decide whether to rotate.
 */
using UnityEngine;

public class Beacon : MonoBehaviour
{
    public float RotationSpeed = 300f;
    public MultiSignalReceiver SignalReceiver;
    public Transform Rotor;
    public System.Collections.Generic.List<GameObject> Lights;

    private bool _enabled;
    private bool _receiverOnValidCell;

    public void Init()
    {
        _receiverOnValidCell = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }

    public void OnSignalReceived(bool enable, System.Guid _)
    {
        LightsOn = enable;
    }

    public bool LightsOn
    {
        get => _enabled;
        set
        {
            _enabled = value;
            foreach (var light in Lights)
            {
                // The Light and the volumetric beam are switched together so the glow and the beam
                // stay in step.
                light.GetComponent<Light>().enabled = value;
                light.GetComponent<VLB.VolumetricLightBeam>().enabled = value;
            }
        }
    }

    public void Awake()
    {
        if (_receiverOnValidCell is false)
        {
            Init();
        }
    }

    private void FixedUpdate()
    {
        if (_enabled)
        {
            // This turns about the beacon's own up axis in world space; at 300 and a 0.02 s step,
            // that is 6 degrees per step.
            Rotor.Rotate(transform.up, Time.deltaTime * RotationSpeed, Space.World);
        }
    }
}
