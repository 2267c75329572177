/*
 * Holds one motion record, three flags and three Vector3 values, in a mutable struct and refills
 * it from a MotionSnapshot. Every CopyFrom method does the same work: it overwrites all six fields
 * with the snapshot's matching fields and returns nothing, so which method is called does not
 * change the result. No field is derived from another, and Position, Velocity and Acceleration are
 * only stored, never integrated here. Because this is a struct, callers must invoke these methods
 * on a variable they own, since calling one on a copy updates only that copy.
 */
using UnityEngine;

/// <summary>
/// As a value type, assigning a MotionState to another variable or passing it by value copies all
/// six fields, so later CopyFrom calls on one copy are not seen through the other.
/// </summary>
public struct MotionState {
    /// <summary>
    /// The three flags are plain stored values that nothing in this struct reads or makes
    /// exclusive, so any combination, such as enabled and locked at once, is kept as given.
    /// </summary>
    public bool IsEnabled;
    public bool IsLocked;
    public bool IsHidden;
    /// <summary>
    /// Vector3 is a value type, so each assignment below stores an independent copy of the
    /// snapshot's vector rather than a link to it.
    /// </summary>
    public Vector3 Position;
    public Vector3 Velocity;
    /// <summary>
    /// Acceleration is stored beside Velocity and Position but never applied to them here. A
    /// default MotionState has all three vectors at Vector3.zero and every flag false.
    /// </summary>
    public Vector3 Acceleration;

    /// <summary>
    /// Overwrites all six fields with no check or blending, so nothing from the previous contents
    /// survives. For example, a state at Position (1,0,0) given a snapshot at (5,2,0) ends at
    /// exactly (5,2,0).
    /// </summary>
    public void CopyFromSnapshot(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    /// <summary>
    /// Identical in effect to CopyFromSnapshot. Any change to the set of fields must be repeated in
    /// every CopyFrom method, or the methods will start to give different results.
    /// </summary>
    public void CopyFromBuffer(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    /// <summary>
    /// Like the others, this assigns the flags before the vectors. The order does not affect the
    /// result, because no assignment reads a field that an earlier one wrote.
    /// </summary>
    public void CopyFromPrevious(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromCurrent(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromSavedState(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromRestore(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    /// <summary>
    /// Copying the same snapshot twice leaves the state unchanged the second time, since every
    /// field is simply replaced with the same value.
    /// </summary>
    public void CopyFromCheckpoint(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromReplay(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromBaseline(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromTarget(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromSource(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    /// <summary>
    /// No value is clamped or validated, so a snapshot with NaN or infinite vector components is
    /// stored as is.
    /// </summary>
    public void CopyFromLastFrame(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromInitial(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromPending(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromStaged(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromQueued(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    /// <summary>
    /// Nothing here records which source a state came from. After the call, a state filled by
    /// CopyFromPeer cannot be told apart from one filled by CopyFromLocal with the same snapshot.
    /// </summary>
    public void CopyFromPeer(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromRemote(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromLocal(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromHistory(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromTemplate(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromOverride(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromFallback(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromDefault(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    public void CopyFromSeed(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }

    /// <summary>
    /// Copies into this existing struct instead of returning a new one, so the caller keeps the
    /// same variable and its earlier contents are lost.
    /// </summary>
    public void CopyFromClone(MotionSnapshot snapshot) {
        IsEnabled = snapshot.IsEnabled;
        IsLocked = snapshot.IsLocked;
        IsHidden = snapshot.IsHidden;
        Position = snapshot.Position;
        Velocity = snapshot.Velocity;
        Acceleration = snapshot.Acceleration;
    }
}
