/*
 * Forwards boolean signals and input-removal events, each tagged with a Guid, to optional
 * delegates. Invoking with no delegate assigned does nothing.
 */
using System;
using UnityEngine;

public class MultiSignalReceiver : MonoBehaviour
{
    public Action<bool, Guid> OnSignalReceived;

    public Action<Guid> OnInputRemoved;

    public void InvokeSignalReceived(bool state, Guid guid)
    {
        if (this.OnSignalReceived == null) return;
        this.OnSignalReceived(state, guid);
    }

    public void InvokeInputRemoved(Guid guid)
    {
        if (this.OnInputRemoved == null) return;
        this.OnInputRemoved(guid);
    }
}
