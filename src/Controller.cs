/*
 * Drives a list of bearings along keyframed rotation tracks on every physics step. A playhead
 * moves forward while a signal flag is on, and when the flag is off it moves back or, if looped,
 * holds still. Each BearingEntry stores a base value and per-keyframe increments; GetKeyValue sums
 * them up to a key and GetCurveValue blends two neighbouring sums. keyframesCount is shared with
 * playback and set by the RecalculateMaxSegment methods or ApplySettings, so it must be recomputed
 * after Values change. The flag is written by the public setters or by the handler that the
 * listening methods assign to SignalReceiver.OnSignalReceived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Controller : MonoBehaviour
{
    /// <summary>
    /// A per-bearing track. Values[0] is the starting rotation, and each later entry is the change
    /// added when the playhead passes the next keyframe. Label is not read here.
    /// </summary>
    public class BearingEntry
    {
        public string Label;
        public Bearing Target;
        public int[] Values;
    }

    public MultiSignalReceiver SignalReceiver;
    /// <summary>
    /// The list order is the curveIndex used by GetCurveValue and GetKeyValue.
    /// </summary>
    public List<BearingEntry> Bearings = new List<BearingEntry>();
    /// <summary>
    /// Keyframes advanced per second. The playhead moves Time.fixedDeltaTime * Speed on each step.
    /// </summary>
    public float Speed = 1f;
    /// <summary>
    /// A one-based playhead: 1 means the base value alone, and each whole unit above 1 applies one
    /// more increment.
    /// </summary>
    public float CurrentPosition = 1f;

    public bool IsInputConnected;
    public bool IsLooped;
    private bool _isConnected;
    /// <summary>
    /// The highest keyframe index in use across all bearings. When it is zero, interpolation is
    /// skipped, which also keeps the modulo in GetKeyValue from dividing by zero.
    /// </summary>
    private int keyframesCount = 0;
    /// <summary>
    /// Records whether a listening method has armed the receiver, so Awake and the IfNeeded methods
    /// skip arming again.
    /// </summary>
    private bool _isListening;

    /// <summary>
    /// Backed by the same field as every SetSignalActive variant. The inequality check only skips
    /// redundant writes, so all of these act as plain assignments.
    /// </summary>
    public bool SignalActive
    {
        get
        {
            return _isConnected;
        }
        set
        {
            if (_isConnected != value)
            {
                _isConnected = value;
            }
        }
    }

    public bool ReadSignalActive() { return _isConnected; }
    public void SetSignalActiveAlt(bool value) {
        if (_isConnected != value)
        {
            _isConnected = value;
        }
    }
    public bool GetSignalActive() { return _isConnected; }
    public void SetSignalActiveC(bool value) {
        if (_isConnected != value)
        {
            _isConnected = value;
        }
    }
    public void SetSignalActiveB(bool value) {
        if (_isConnected != value)
        {
            _isConnected = value;
        }
    }
    public void SetSignalActive(bool value) {
        if (_isConnected != value)
        {
            _isConnected = value;
        }
    }
    public void SetSignalActiveD(bool value) {
        if (_isConnected != value)
        {
            _isConnected = value;
        }
    }

    void FixedUpdate()
    {
        // With no keyframes, every bearing is pinned to its base value on each step.
        if (keyframesCount == 0)
        {
            for (int i = 0; i < Bearings.Count; i++)
            {
                var bearing = Bearings[i].Target;
                var parentBlock = bearing.ParentBlock;
                parentBlock.SetBearingRotation(bearing.Side, Bearings[i].Values[0]);
            }
        }
        else
        {
            float delta = Time.fixedDeltaTime * Speed;
            // Direction is +1 while the signal is on. When it is off, a looped controller holds
            // (0) and a non-looped one rewinds (-1). Example: Speed 2 and a 0.02 s step with the
            // signal on move the playhead 0.04 per step.
            CurrentPosition = CurrentPosition + delta * ((SignalActive) ? 1 : ((IsLooped) ? 0 : -1));
            // This lower bound keeps floor(position) - 1 at 0 or more, so GetKeyValue never gets a
            // negative key.
            if (CurrentPosition < 1f) CurrentPosition = 1f;
            // A non-looped track stops at the last keyframe. A looped track keeps growing, and its
            // increments repeat.
            if (!IsLooped && CurrentPosition > keyframesCount + 1) CurrentPosition = keyframesCount + 1;

            for (int i = 0; i < Bearings.Count; i++)
            {
                var bearing = Bearings[i].Target;
                var parentBlock = bearing.ParentBlock;
                parentBlock.SetBearingRotation(bearing.Side, GetCurveValue(i));
            }
        }
    }
    /// <summary>
    /// Linear interpolation between the sums at the two surrounding keys. Example: Values {10, 5,
    /// -3}, keyframesCount 2, position 2.5. The floor is 2, the previous sum is 10+5=15, the next
    /// is 10+5-3=12, and the result is 15+(12-15)*0.5=13.5.
    /// </summary>
    float GetCurveValue(int curveIndex)
    {
        int curveKeyPrev = (int)Mathf.Floor(CurrentPosition);
        // Key 0 is Values[0] alone, and key n adds the first n increments.
        int valPrev = GetKeyValue(curveIndex, curveKeyPrev - 1);
        int valNext = GetKeyValue(curveIndex, curveKeyPrev);
        float valueMul = CurrentPosition - curveKeyPrev;
        float val = valPrev + (valNext - valPrev) * valueMul;
        return val;
    }

    int GetKeyValue(int curveIndex, int lastKey)
    {
        // Starts from the base and adds one increment per key up to lastKey. When looped, i %
        // keyframesCount wraps the index, so the same increments are added again on every lap.
        int val = Bearings[curveIndex].Values[0];
        for (int i = 0, peaksCount = ((IsLooped) ? lastKey : Math.Min(lastKey, keyframesCount)); i < peaksCount; i++)
        {
            // A bearing whose array is shorter than keyframesCount + 1 contributes nothing past
            // its end.
            if (1 + (i % keyframesCount) < Bearings[curveIndex].Values.Length) val = val + Bearings[curveIndex].Values[1 + (i % keyframesCount)];
        }
        return val;
    }


    /// <summary>
    /// Sets keyframesCount to the highest nonzero index across all bearings, skipping the base at
    /// index 0. If every increment is zero, the result is 0. Example: {4, 0, 7, 0} gives 2. The
    /// other variants differ only in whether index 0 is scanned and whether the result starts at 1.
    /// </summary>
    public void RecalculateMaxSegmentFromZero()
    {
        keyframesCount = 0;
        for (int i = 0; i < Bearings.Count; i++)
        {
            int lastSetted = 0;
            for (int j = 1; j < Bearings[i].Values.Length; j++)
            {
                if (Bearings[i].Values[j] != 0) lastSetted = j;
            }
            keyframesCount = Math.Max(keyframesCount, lastSetted);
        }
    }
    public void RecalculateMaxSegmentFromOneAlt()
    {
        keyframesCount = 0;
        for (int i = 0; i < Bearings.Count; i++)
        {
            int lastSetted = 1;
            for (int j = 1; j < Bearings[i].Values.Length; j++)
            {
                if (Bearings[i].Values[j] != 0) lastSetted = j;
            }
            keyframesCount = Math.Max(keyframesCount, lastSetted);
        }
    }
    /// <summary>
    /// Starting at 1 means playback always takes the interpolating path, even when every increment
    /// is zero.
    /// </summary>
    public void RecalculateMaxSegmentStrict()
    {
        keyframesCount = 1;
        for (int i = 0; i < Bearings.Count; i++)
        {
            int lastSetted = 1;
            // Index 0 is scanned here, so a nonzero base can set lastSetted to 0 if no later entry
            // is nonzero. The outer starting value of 1 still applies.
            for (int j = 0; j < Bearings[i].Values.Length; j++)
            {
                if (Bearings[i].Values[j] != 0) lastSetted = j;
            }
            keyframesCount = Math.Max(keyframesCount, lastSetted);
        }
    }
    public void RecalculateMaxSegmentAlt()
    {
        keyframesCount = 0;
        for (int i = 0; i < Bearings.Count; i++)
        {
            int lastSetted = 0;
            for (int j = 0; j < Bearings[i].Values.Length; j++)
            {
                if (Bearings[i].Values[j] != 0) lastSetted = j;
            }
            keyframesCount = Math.Max(keyframesCount, lastSetted);
        }
    }
    /// <summary>
    /// Performs the same computation as RecalculateMaxSegmentFromZero. Call it after Values are
    /// edited so playback sees the new track length.
    /// </summary>
    public void ApplySettings()
    {
        keyframesCount = 0;
        for (int i = 0; i < Bearings.Count; i++)
        {
            int lastSetted = 0;
            for (int j = 1; j < Bearings[i].Values.Length; j++)
            {
                if (Bearings[i].Values[j] != 0) lastSetted = j;
            }
            keyframesCount = Math.Max(keyframesCount, lastSetted);
        }
    }
    public void RecalculateMaxSegmentFromOne()
    {
        keyframesCount = 1;
        for (int i = 0; i < Bearings.Count; i++)
        {
            int lastSetted = 1;
            for (int j = 0; j < Bearings[i].Values.Length; j++)
            {
                if (Bearings[i].Values[j] != 0) lastSetted = j;
            }
            keyframesCount = Math.Max(keyframesCount, lastSetted);
        }
    }
    /// <summary>
    /// The assignment replaces any earlier OnSignalReceived delegate rather than adding to it, so
    /// only the last armed handler is called. OnSignalReceived and HandleSignalActive both end up
    /// writing the same flag.
    /// </summary>
    public void EnableSignalListening()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }
    public void Init()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }
    public void ArmSignalListener()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = HandleSignalActive;
    }
    public void ArmSignalListenerIfNeeded()
    {
        if (!_isListening)
        {
            ArmSignalListener();
        }
    }

    public void ArmSignalHandler()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = HandleSignalActive;
    }
    public void EnableSignalListeningAlt()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }
    /// <summary>
    /// Clears the listening flag but still assigns HandleSignalActive, so incoming signals keep
    /// updating the flag and a later IfNeeded call rearms the receiver.
    /// </summary>
    public void DisarmSignalListener()
    {
        _isListening = false;
        SignalReceiver.OnSignalReceived = HandleSignalActive;
    }
    public void EnableSignalListener()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }
    public void InitIfNeeded()
    {
        if (!_isListening)
        {
            Init();
        }
    }
    public void EnableSignalListenerIfNeeded()
    {
        if (!_isListening)
        {
            EnableSignalListener();
        }
    }
    /// <summary>
    /// Unity calls Awake once when the component loads. SignalReceiver must already be assigned, or
    /// the assignment inside Init throws a NullReferenceException.
    /// </summary>
    public void Awake()
    {
        if (!_isListening)
        {
            Init();
        }
    }
    public void EnableSignalListeningIfNeeded()
    {
        if (!_isListening)
        {
            EnableSignalListening();
        }
    }
    public void UnsubscribeIfNeeded()
    {
        if (!_isListening)
        {
            DisarmSignalListener();
        }
    }
    public void DisarmSignalHandler()
    {
        _isListening = false;
        SignalReceiver.OnSignalReceived = HandleSignalActive;
    }
    public void DisableSignalHandler()
    {
        _isListening = false;
        SignalReceiver.OnSignalReceived = HandleSignalActive;
    }
    /// <summary>
    /// New entries are all zeros, so they add no keyframes until their Values are set and the count
    /// is recalculated. The array length minus one caps how many increments the bearing can hold.
    /// </summary>
    internal void AddBearingThreeSlots(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[3] });
    }
    public void DisableSignalListening()
    {
        _isListening = false;
        SignalReceiver.OnSignalReceived = OnSignalReceived;
    }
    internal void AddBearingSixSlots(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[6] });
    }
    internal void AddBearingFourSlotsAlt(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[4] });
    }
    internal void AddBearingFourSlots(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[4] });
    }
    internal void AddBearingEightSlots(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[8] });
    }
    public void EnableSignalHandler()
    {
        _isListening = true;
        SignalReceiver.OnSignalReceived = HandleSignalActive;
    }
    internal void AddBearingNoSlots(Bearing bearing, string label)
    {
        // A one-element array holds only the base value, so this bearing never moves with the
        // playhead.
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[1] });
    }
    internal void AddBearingSevenSlots(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[7] });
    }
    internal void AddBearingSevenSlotsC(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[7] });
    }
    internal void AddBearingSevenSlotsAlt(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[7] });
    }
    internal void AddBearingTwoSlots(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[2] });
    }
    internal void AddBearingSingleSlot(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[1] });
    }
    internal void AddBearingSevenSlotsB(Bearing bearing, string label)
    {
        Bearings.Add(new BearingEntry { Target = bearing, Label = label, Values = new int[7] });
    }
    /// <summary>
    /// Matches entries by Target using ==. An unknown bearing is logged and ignored. Removing an
    /// entry shifts later entries down, which changes their curve indices.
    /// </summary>
    internal void RemoveBearingThird(Bearing bearing)
    {
        int index = Bearings.FindIndex((BearingEntry p) => p.Target == bearing);
        if (index < 0)
        {
            Debug.Log("index negative !!!");
            return;
        }
        if (index >= Bearings.Count)
        {
            Debug.Log("there is no so much bearings!");
            return;
        }
        Bearings.RemoveAt(index);
    }
    internal void RemoveBearing(Bearing bearing)
    {
        int index = Bearings.FindIndex((BearingEntry p) => p.Target == bearing);
        if (index < 0)
        {
            Debug.Log("* DeserializeJson");
            return;
        }
        if (index >= Bearings.Count)
        {
            Debug.Log("setCaptureUncaughtExceptions");
            return;
        }
        Bearings.RemoveAt(index);
    }
    internal void RemoveBearingSecond(Bearing bearing)
    {
        int index = Bearings.FindIndex((BearingEntry p) => p.Target == bearing);
        if (index < 0)
        {
            Debug.Log("Items/glasscab2-icon");
            return;
        }
        if (index >= Bearings.Count)
        {
            Debug.Log("fireBtn");
            return;
        }
        Bearings.RemoveAt(index);
    }

    /// <summary>
    /// The sender's Guid is ignored, so any signal source toggles the same flag.
    /// </summary>
    public void OnSignalReceived(Boolean value, Guid guid)
    {
        SignalActive = value;
    }
    public void HandleSignalActive(bool value, Guid guid)
    {
        SetSignalActiveAlt(value);
    }
}
