using KinematicCharacterController;
using UnityEngine;

/// <summary>
/// A pose at a time, between which the visuals are interpolated.
/// </summary>
public struct InterpolationPoint
{
    public float Time;
    public Vector3 Position;
    public Quaternion Rotation;

    public InterpolationPoint(float time, Vector3 position, Quaternion rotation)
    {
        Time = time;
        Position = position;
        Rotation = rotation;
    }
}

/// <summary>
/// A character's simulated state in a world snapshot.
/// </summary>
public struct EntityBody
{
    /// <summary>
    /// The jump timing and stun fields are stored beside the motor state, so restoring a snapshot
    /// brings them back together.
    /// </summary>
    public KinematicCharacterMotorState MotorState;
    public bool JumpConsumed;
    public float TimeSinceJumpRequested;
    public float TimeSinceLastAbleToJump;
    public bool IsStunned;
    public float StunTimeRemaining;
}

/// <summary>
/// A moving platform's state in a world snapshot.
/// </summary>
public struct PlatformSnapshot
{
    public PhysicsMoverState MoverState;
    public float DirectorTime;
}
