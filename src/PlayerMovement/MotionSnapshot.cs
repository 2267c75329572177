/*
 * A value-type record of movement flags together with a position, velocity and acceleration.
 */
using UnityEngine;

public struct MotionSnapshot {
    public bool IsEnabled;
    public bool IsLocked;
    public bool IsHidden;
    public Vector3 Position;
    public Vector3 Velocity;
    public Vector3 Acceleration;
}
