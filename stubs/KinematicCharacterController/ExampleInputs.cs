// Stand-in for Kinematic Character Controller's example input structs and states, under the names the game's copies
// of the example characters use.
using UnityEngine;

public struct PlayerInputs
{
    public float MoveAxisRight, MoveAxisForward;
    public Quaternion CameraRotation;
    public bool JumpDown;
}

namespace KinematicCharacterController
{
    public enum CharacterState { Default, Charging }
    public enum CharacterState2 { Default }
    public enum OrientationMode { TowardsCamera, TowardsMovement }

    public struct CameraInput
    {
        public float MoveAxisRight, MoveAxisForward;
        public Quaternion CameraRotation;
    }

    public struct AICharacterInputs { public Vector3 MoveVector; }

    public struct DirectionInputs { public Vector3 MoveVector, LookVector; }

    public struct CharacterInputState
    {
        public float MoveAxisRight, MoveAxisForward;
        public Quaternion CameraRotation;
        public bool JumpDown, CrouchDown, CrouchUp, ChargingDown;
    }

    public struct PlayerCharacterInputs
    {
        public float MoveAxisRight, MoveAxisForward;
        public Quaternion CameraRotation;
        public bool JumpDown, CrouchDown, CrouchUp;
    }
}
