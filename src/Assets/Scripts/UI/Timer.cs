/*
 * Delays a boolean input signal by BufferSize ticks and sends it out through SignalSender, drawing
 * the buffered history on the mesh's material. The receiver callbacks store the newest input in
 * _signalValue. On each "OnTick" that value is appended to Buffer, and the value shifted off the
 * front becomes the output. A 50-sample view of Buffer is then written to the shader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public int BufferSize = 40;

    public MultiSignalReceiver SignalReceiverInput;
    public SignalSender SignalSender;
    public MeshRenderer MeshRenderer;

    /// <summary>
    /// Oldest value sits at index 0 and the newest at the end. After each tick the list holds
    /// exactly BufferSize entries.
    /// </summary>
    public List<bool> Buffer = new List<bool>();
    private bool _signalState;
    private bool _isInitialized;
    private bool _signalValue;

    public bool SignalState
    {
        get
        {
            return _signalState;
        }
        set
        {
            _signalState = value;
            // Setting the state also pushes it to the sender, so the output follows every
            // assignment.
            SignalSender.IsSignalActive = value;
        }
    }

    public void Awake()
    {
        if (!_isInitialized)
        {
            Init();
        }
    }

    public void Init()
    {
        _isInitialized = true;
        // Init marks the object initialized, so Awake will not wire the callbacks a second time.
        SignalReceiverInput.OnSignalReceived = OnSignalReceived;
        SignalReceiverInput.OnInputRemoved = OnInputRemoved;
    }

    public void OnSignalReceived(bool value, System.Guid id)
    {
        _signalValue = value;
    }

    public void OnInputRemoved(System.Guid id)
    {
        SignalState = false;
    }

    private void Start()
    {
        EventBus.AddListener("OnTick", OnTick);
        EventBus.AddListener("OnFirstTick", OnFirstTick);
    }

    private void OnDestroy()
    {
        EventBus.RemoveListener("OnTick", OnTick);
        EventBus.RemoveListener("OnFirstTick", OnFirstTick);
    }

    private void OnFirstTick(EventArgs eventArgs)
    {
        this.SignalSender.IsSignalActive = SignalState;
    }

    private void OnTick(EventArgs eventArgs)
    {
        // Padding on the first tick gives a BufferSize-tick delay: with 40, one entry plus 39
        // leading falses, so that tick's input leaves 40 ticks later.
        Buffer.Add(_signalValue);

        if (Buffer.Count > BufferSize)
        {
            var elementValue = false;
            // Only the last value removed becomes the output.
            int removeCount = Buffer.Count - BufferSize;
            for (int i = 0; i < removeCount; i++)
            {
                elementValue = Buffer[0];
                Buffer.RemoveAt(0);
            }

            SignalState = elementValue;
        }
        else if (Buffer.Count < BufferSize)
        {
            int missingCount = BufferSize - Buffer.Count;
            for (int i = 0; i < missingCount; i++)
            {
                Buffer.Insert(0, false);
            }
        }

        var values = new float[50];
        for (int i = 0; i < 50; i++)
        {
            // With BufferSize 40, i=0 maps to xValue 40, which is past the end, so it draws 0.
            // i=49 maps to floor(39.2)=39, so xValue is 1.
            var xValue = BufferSize - ScaleIndex(i, 50, BufferSize);
            if (Buffer.Count > xValue)
            {
                values[i] = Buffer[xValue] ? 1 : 0;
            }
            else
            {
                values[i] = 0;
            }
        }

        MeshRenderer.material.SetFloatArray("_Buffer", values);
    }

    private int ScaleIndex(int index, int sourceLength, int targetLength)
    {
        // The source-to-target ratio is 40/50=0.8 for the default size.
        float ratio = (float)targetLength / (float)sourceLength;
        int scaledIndex = Mathf.FloorToInt(index * ratio);
        return scaledIndex;
    }
}
