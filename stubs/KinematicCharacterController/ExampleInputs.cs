// Stand-in for Kinematic Character Controller's example input structs and states, under the names the game's copies
// of the example characters use (garbled ones included).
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

    public struct CharacterInputs3 { public Vector3 MoveVector; }

    public struct DirectionInputs { public Vector3 BIOHIMJJGNE, CLHCAONEJGD; }

    // Move right/forward, camera rotation, jump, crouch down/up, charge.
    public struct CharacterInputState
    {
        public float LIACDEAOJGC, PAOJAFNDKEP;
        public Quaternion MCPJDIPEJJO;
        public bool APCIIALAHGM, EKPDGNKIDOO, COGJDNKNNGH, CDCAMCNEAIC;
    }

    public struct CharacterInputs9
    {
        public float LIACDEAOJGC, PAOJAFNDKEP;
        public Quaternion MCPJDIPEJJO;
        public bool APCIIALAHGM, EKPDGNKIDOO, COGJDNKNNGH;
    }
}
