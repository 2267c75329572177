/*
 * Drives a KinematicCharacterMotor through the base controller's callbacks. SetCommands (players)
 * or SetInputs (bots) first fills the private move and look vectors. The motor then calls
 * UpdateRotation and UpdateVelocity, and AfterCharacterUpdate ends each step. A jump fires only
 * while two timers are inside their grace windows, and JumpConsumed blocks a second jump until
 * stable ground is regained. A stun freezes rotation, brakes ground movement toward zero, blocks
 * jumps and counts down after each step.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    /// <summary>
    /// Bot input that SetInputs copies in as given, with no camera projection and no clamping.
    /// </summary>
    public struct BotInput
    {
        public Vector3 MoveAxisForward;
        public Vector3 CameraRotation;
    }

    /// <summary>
    /// The networking example's character: walks where its commands point it (relative to the camera), faces that way,
    /// jumps, and has no control while stunned. Everything that a tick changes is in the state that snapshots keep.
    /// </summary>
    public class MyCharacterController : BaseCharacterController
    {
        public KinematicCharacterMotor Motor;
        public Transform MeshRoot;
        public MyLazerGun LazerGun;
        public MyPlayerController OwningPlayer;

        public float MaxStableMoveSpeed = 10f;
        public float StableMovementSharpness = 15f;
        public float JumpSpeed = 10f;
        /// <summary>
        /// A jump request stays valid for this many seconds, as measured by TimeSinceJumpRequested.
        /// </summary>
        public float JumpPreGraceTime = 0.1f;
        /// <summary>
        /// A jump is still allowed this many seconds after the last stable ground.
        /// </summary>
        public float JumpPostGraceTime = 0.1f;
        public float StunDuration = 1f;
        public Vector3 Gravity = new Vector3(0f, -30f, 0f);

        [System.NonSerialized] public InterpolationPoint FromInterpolationPoint;
        [System.NonSerialized] public InterpolationPoint ToInterpolationPoint;
        [System.NonSerialized] public bool JumpConsumed;
        /// <summary>
        /// Starts at infinity, so no jump can fire until a request sets it to zero.
        /// </summary>
        [System.NonSerialized] public float TimeSinceJumpRequested = Mathf.Infinity;
        [System.NonSerialized] public float TimeSinceLastAbleToJump;
        [System.NonSerialized] public bool IsStunned;
        [System.NonSerialized] public float StunTimeRemaining;

        private Vector3 _moveInputVector;
        private Vector3 _lookInputVector;
        private bool _jumpedThisFrame;
        private int _id = -1;
        private bool _hasOwnership;

        /// <summary>
        /// Links this controller with its Motor before any motor callback can reach it.
        /// </summary>
        private void Awake()
        {
            SetupCharacterMotor(Motor);
        }

        public int GetId() { return _id; }
        public void SetId(int id) { _id = id; }
        public bool GetHasOwnership() { return _hasOwnership; }
        public void SetHasOwnership(bool hasOwnership) { _hasOwnership = hasOwnership; }

        public void SetCommands(ref PlayerSnapshot commands)
        {
            Vector3 cameraForward = Vector3.ProjectOnPlane(commands.Rotation * Vector3.forward, Motor.CharacterUp);
            // When the camera looks along the up axis the projection is near zero and cannot be
            // normalized, so the character's own forward is used instead.
            if (cameraForward.sqrMagnitude < 1e-6f)
            {
                cameraForward = Motor.CharacterForward;
            }
            Quaternion cameraPlanarRotation = Quaternion.LookRotation(cameraForward.normalized, Motor.CharacterUp);
            // Clamping to length 1 keeps diagonals from being faster: PosX=1 and PosY=1 give
            // (1,0,1), which becomes about (0.707,0,0.707). PosY feeds the sideways axis and PosX
            // the forward axis.
            _moveInputVector = cameraPlanarRotation * Vector3.ClampMagnitude(new Vector3(commands.PosY, 0f, commands.PosX), 1f);
            _lookInputVector = cameraForward.normalized;
            // A set IsGrounded restarts the pre-grace timer, which counts as a jump request for
            // UpdateVelocity.
            if (commands.IsGrounded)
            {
                TimeSinceJumpRequested = 0f;
            }
        }

        /// <summary>
        /// Unlike SetCommands, a move vector of length 2 here gives twice MaxStableMoveSpeed on the
        /// ground.
        /// </summary>
        public void SetInputs(ref BotInput inputs)
        {
            _moveInputVector = inputs.MoveAxisForward;
            _lookInputVector = inputs.CameraRotation;
        }

        public void OnHitFX()
        {
            Debug.Log(name + " is hit by a laser");
        }

        public override void BeforeCharacterUpdate(float deltaTime) { }
        public override void PostGroundingUpdate(float deltaTime) { }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            // While stunned, or with no look direction, the rotation is left unchanged. Otherwise
            // the character snaps at once to face the look direction.
            if (!IsStunned && _lookInputVector.sqrMagnitude > 1e-6f)
            {
                currentRotation = Quaternion.LookRotation(_lookInputVector, Motor.CharacterUp);
            }
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (Motor.GroundingStatus.IsStableOnGround)
            {
                // A stunned character on the ground is braked toward zero instead of being stopped
                // at once.
                Vector3 targetVelocity = IsStunned ? Vector3.zero : _moveInputVector * MaxStableMoveSpeed;
                // The smoothing does not depend on frame rate. With sharpness 15 and deltaTime
                // 0.02 the factor is 1-e^-0.3 ≈ 0.26, so about a quarter of the gap closes each
                // step.
                currentVelocity = Vector3.Lerp(currentVelocity, targetVelocity, 1f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else
            {
                // In the air only gravity acts, and move input is ignored.
                currentVelocity += Gravity * deltaTime;
            }

            _jumpedThisFrame = false;
            // With the 0.1 s defaults, a request made 0.05 s ago still jumps after walking off a
            // ledge 0.05 s ago.
            if (!IsStunned && !JumpConsumed && TimeSinceJumpRequested <= JumpPreGraceTime && TimeSinceLastAbleToJump <= JumpPostGraceTime)
            {
                Motor.ForceUnground();
                // Replaces the upward component with exactly JumpSpeed, so a character falling at
                // 5 ends up rising at 10.
                currentVelocity += Motor.CharacterUp * JumpSpeed - Vector3.Project(currentVelocity, Motor.CharacterUp);
                JumpConsumed = true;
                // Setting it back to infinity stops the same request from firing again.
                TimeSinceJumpRequested = Mathf.Infinity;
                // Keeps AfterCharacterUpdate from re-arming the jump on the step it fired, while
                // the motor may still report ground.
                _jumpedThisFrame = true;
            }
        }

        public override void AfterCharacterUpdate(float deltaTime)
        {
            TimeSinceJumpRequested += deltaTime;
            if (Motor.GroundingStatus.IsStableOnGround && !_jumpedThisFrame)
            {
                JumpConsumed = false;
                TimeSinceLastAbleToJump = 0f;
            }
            else
            {
                TimeSinceLastAbleToJump += deltaTime;
            }

            if (IsStunned)
            {
                StunTimeRemaining -= deltaTime;
                // Once the remainder reaches zero the stun clears, and the remainder is set to 0
                // so no negative leftover is kept.
                if (StunTimeRemaining <= 0f)
                {
                    IsStunned = false;
                    StunTimeRemaining = 0f;
                }
            }
        }

        /// <summary>
        /// No collider is filtered out; every collider blocks the character.
        /// </summary>
        public override bool IsColliderValidForCollisions(Collider coll) { return true; }
        public override void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
    }
}
