/*
 * Drives a humanoid Animator from the state of the FirstPersonController on the root transform. On
 * Start it caches the controller and animator, turns off root motion, scales both upper arm bones
 * to zero and hashes the eight parameter names. Every LateUpdate it copies the controller's flags,
 * derives a smoothed turn, speed and direction angle, and only then writes all eight values to the
 * Animator, so the parameters carry this frame's state.
 */
using UnityEngine;

namespace SmartFPController
{
    /// <summary>
    /// This script handles Player Avatar's body animations. <br />
    /// It requires an Animator Component with the parameters: IsMoving, IsCrouched, IsClimbing, IsFalling (Bool) and Turn, Radians, NormalizedSpeed, FloorDistance (Float). <br />
    /// The upper arm bones of the Animator are scaled to zero. <br />
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class BodyAnimator : MonoBehaviour
    {
        //// Public Fields
        [SerializeField] public bool isMoving = false;
        /// <summary>
        /// Picks the sign of normalizedSpeed and how the move angle is folded in UpdateMovement.
        /// </summary>
        [SerializeField] public bool isMovedForward = false;
        [SerializeField] public bool isCrouched = false;
        [SerializeField] public bool isClimbing = false;
        [SerializeField] public bool isFalling = false;

        //// Normalized Speed -1f | 1f
        [SerializeField] public float normalizedSpeed = 0;
        /// <summary>
        /// Smoothed movement direction, kept near the range -π/2 to π/2.
        /// </summary>
        [SerializeField] public float radians;
        [SerializeField] public float floorDistance;
        /// <summary>
        /// Smoothed yaw change of the root per frame while standing still, clamped to -2..2.
        /// </summary>
        [SerializeField] public float turn;

        //// Private Fields
        private Transform thisParent;
        private Animator thisAnimator;
        private FirstPersonController fpsController;
        /// <summary>
        /// Yaw of the previous and the current frame, used to measure turning on the spot.
        /// </summary>
        private float rotation;
        private float rotationPreviews;
        private int animatorWalkingId;
        private int animatorCrouchingId;
        private int animatorClimbingId;
        private int animatorFallingId;
        private int animatorFloorDistanceId;
        private int animatorTurnId;
        private int animatorRadiansId;
        private int animatorNormalizedSpeedId;

        /// <summary>
        /// The root transform must carry a FirstPersonController, because every LateUpdate reads
        /// it.
        /// </summary>
        private void Start() {
            thisParent = transform.root;

            fpsController = thisParent.GetComponent<FirstPersonController>();

            SetupAnimator();
            SetupAnimatorIds();
        }

        private void LateUpdate() {
            UpdateState();
            UpdateMovement();
            ApplyAnimatorParameters();
        }

        private void SetupAnimator() {
            //// Setting up the base Animator Component

            thisAnimator = GetComponent<Animator>();
            thisAnimator.applyRootMotion = false;
            // When the character is off screen, bone transforms are not written, but the state
            // machine keeps evaluating.
            thisAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            thisAnimator.updateMode = AnimatorUpdateMode.Normal;

            //// This part removes unwanted bones from the Animator

            thisAnimator.GetBoneTransform(HumanBodyBones.RightUpperArm).localScale = Vector3.zero;
            thisAnimator.GetBoneTransform(HumanBodyBones.LeftUpperArm).localScale = Vector3.zero;
        }

        private void SetupAnimatorIds() {
            animatorWalkingId = Animator.StringToHash("IsMoving");
            animatorCrouchingId = Animator.StringToHash("IsCrouched");
            animatorClimbingId = Animator.StringToHash("IsClimbing");
            animatorFallingId = Animator.StringToHash("IsFalling");
            animatorTurnId = Animator.StringToHash("Turn");
            animatorRadiansId = Animator.StringToHash("Radians");
            animatorNormalizedSpeedId = Animator.StringToHash("NormalizedSpeed");
            animatorFloorDistanceId = Animator.StringToHash("FloorDistance");
        }

        private void ApplyAnimatorParameters() {
            thisAnimator.SetBool(animatorWalkingId, isMoving);
            thisAnimator.SetBool(animatorCrouchingId, isCrouched);
            thisAnimator.SetBool(animatorClimbingId, isClimbing);
            thisAnimator.SetBool(animatorFallingId, isFalling);
            thisAnimator.SetFloat(animatorTurnId, turn);
            thisAnimator.SetFloat(animatorRadiansId, radians);
            thisAnimator.SetFloat(animatorFloorDistanceId, floorDistance);
            thisAnimator.SetFloat(animatorNormalizedSpeedId, normalizedSpeed);
        }

        private void UpdateMovement() {
            float normalizedSpeed = 0f;
            // At a smoothDeltaTime of 0.016, lerpP is about 0.16, so each frame moves about 16% of
            // the way to the target. Lerp clamps t to 1, so a long frame snaps to the target.
            float lerpP = Time.smoothDeltaTime * 10f;

            // In the air or while climbing, the local speed stays 0, so the else branch below lets
            // both values decay toward zero.
            if (fpsController.IsGrounded && !fpsController.IsClimbing) {
                normalizedSpeed = fpsController.SpeedRatio;

                // Example: a SpeedRatio of 0.5 while running gives 1.0, and moving backward flips
                // it to -1.0.
                normalizedSpeed = fpsController.IsRunning ? normalizedSpeed * 2f : normalizedSpeed;
                normalizedSpeed = isMovedForward ? normalizedSpeed : -normalizedSpeed;

                this.normalizedSpeed = Mathf.Lerp(this.normalizedSpeed, normalizedSpeed, lerpP);
            }

            if (normalizedSpeed != 0f) {
                var _ = fpsController.MoveAngle;

                if (isMovedForward) {
                    _ = Mathf.Clamp(_, -Mathf.PI / 2, Mathf.PI / 2);
                } else {
                    // When moving backward, the angle is shifted by π into -π/2..π/2 and then
                    // negated. For example, 2.5 becomes 2.5-π ≈ -0.64, which then becomes 0.64.
                    if (_ > Mathf.PI / 2)
                        _ -= Mathf.PI;
                    else if (_ < -Mathf.PI / 2)
                        _ += Mathf.PI;

                    _ = -_;
                }


                radians = Mathf.Lerp(radians, _, lerpP);
            } else {
                radians = Mathf.Lerp(radians, 0f, lerpP);
                this.normalizedSpeed = Mathf.Lerp(this.normalizedSpeed, 0f, lerpP);
            }

            radians = MathLimiter.ZeroWithin(radians, 1.0E-4f);
            this.normalizedSpeed = MathLimiter.ZeroWithin(this.normalizedSpeed, 1.0E-4f);
        }

        private void UpdateState() {
            isMoving = fpsController.IsMoving;
            isMovedForward = fpsController.IsMovingForward;
            isCrouched = fpsController.IsCrouching;
            isClimbing = fpsController.IsClimbing;
            isFalling = fpsController.IsInAir;

            floorDistance = fpsController.FallDistance;

            // While moving, turning is not measured, so the turn value and the yaw history are
            // cleared.
            if (isMoving)
                rotation = rotationPreviews = turn = 0f;
            else {
                rotation = rotationPreviews;
                rotationPreviews = thisParent.eulerAngles.y;
               
                // DeltaAngle gives the shortest signed difference in degrees. For example, going
                // from 359 to 1 yields 2, not -358.
                var _ = Mathf.DeltaAngle(rotation, rotationPreviews);
                turn = Mathf.Lerp(turn, _, Time.smoothDeltaTime * 10f);
                
                // Small residues are zeroed with a threshold of 0.01 before the result is clamped
                // to -2..2.
                turn = Mathf.Clamp(MathLimiter.ZeroWithin(turn, 0.01f), -2f, 2f);
            }
        }
    }
}
