/*
 * Broadcasts an on/off state to every listed receiver, tagged with the GUID of this object's
 * MultiBlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignalSender : MonoBehaviour
{
    public List<MultiSignalReceiver> SignalReceivers = new();
    private bool _isSignalActive;

    public bool IsSignalActive
    {
        get => _isSignalActive;
        set
        {
            // Receivers are notified on every set, even when the value is unchanged.
            _isSignalActive = value;

            // Requires a MultiBlock on the same object.
            var signalGuid = GetComponent<MultiBlock>().GUID;
            foreach (var Receiver in SignalReceivers)
                Receiver.OnSignalReceived.Invoke(value, signalGuid);
        }
    }
}
