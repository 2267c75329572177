/*
 * Turns received signals into a head light's on/off state and color. Each signal sets IsOn, which
 * swaps the mesh material, shows or hides the light object and reapplies emission. Init can run
 * before Awake; the flag stops it running twice.
 */
using System;
using UnityEngine;
using VLB;

public class HeadLight : MonoBehaviour
{
    public MultiSignalReceiver SignalReceiver;
    public MeshRenderer MeshRenderer;
    public Material OffMaterial;
    public Material OnMaterial;
    public GameObject Light;
    private Color _lightColor = Color.white;
    private bool _enabled;
    private bool _initialized;

    public void Awake()
    {
        if (!_initialized) Init();
    }

    public void Init()
    {
        _initialized = true;
        // Plain assignment replaces any handler already set on the receiver.
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }

    public Color LightColor
    {
        get => _lightColor;
        set
        {
            _lightColor = value;
            Light.GetComponent<Light>().color = value;
            Light.GetComponent<VolumetricLightBeam>().color = value;
            if (IsOn)
            {
                MeshRenderer.material.SetColor("_EmissionColor", value);
            }
        }
    }

    public bool IsOn
    {
        get => _enabled;
        set
        {
            MeshRenderer.material = value ? OnMaterial : OffMaterial;
            Light.SetActive(value);
            _enabled = value;
            if (value)
            {
                // Runs after the material swap so the newly assigned material takes the current
                // color.
                MeshRenderer.material.SetColor("_EmissionColor", LightColor);
            }
        }
    }

    public void OnSignalReceived(bool toggle, Guid source)
    {
        // The value sets the state directly rather than flipping it, and the source is ignored.
        IsOn = toggle;
    }
}
