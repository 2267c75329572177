/*
 * Switches a lamp on or off when a signal receiver fires: the renderer swaps materials, the light
 * objects are toggled, and the stored beam colour goes to every light, volumetric beam and, while
 * on, the emission colour. Awake wires the receiver unless Init already ran.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class FlashLights : MonoBehaviour
{
    public MultiSignalReceiver SignalReceiver;
    public MeshRenderer MeshRenderer;
    public Material OffMaterial;
    public Material OnMaterial;
    public List<GameObject> Lights = new List<GameObject>();

    private bool m_EnableColor = false;
    private bool m_IsInited = false;
    private Color m_EnableColorValue = Color.white;

    public bool IsOn
    {
        get { return m_EnableColor; }
        set
        {
            MeshRenderer.material = value ? OnMaterial : OffMaterial;

            for (int i = 0; i < Lights.Count; i++)
            {
                Lights[i].SetActive(value);
            }

            m_EnableColor = value;
            
            // Reapplies the beam colour to the just-assigned on material; the off material is left
            // as it is.
            if (value)
            {
                MeshRenderer.material.SetColor("_EmissionColor", BeamColor);
            }
        }
    }

    public Color BeamColor
    {
        get { return m_EnableColorValue; }
        set
        {
            m_EnableColorValue = value;
            foreach (var light in Lights)
            {
                light.GetComponent<Light>().color = value;
                light.GetComponent<VLB.VolumetricLightBeam>().color = value;
            }


            // While off, only the lights get the colour; the emission picks it up the next time
            // IsOn becomes true.
            if (IsOn)
            {
                MeshRenderer.material.SetColor("_EmissionColor", value);
            }
        }
    }

    public void Init()
    {
        m_IsInited = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }

    public void Awake()
    {
        // The flag keeps Awake from wiring the receiver again if Init was called first.
        if (!m_IsInited)
        {
            Init();
        }
    }

    public void OnSignalReceived(bool value, Guid id)
    {
        IsOn = value;
    }
}
