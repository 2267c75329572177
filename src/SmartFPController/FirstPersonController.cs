/*
 * Drives a first-person character on a CharacterController. Update turns look input into yaw on
 * the body and pitch on the child camera. FixedUpdate then runs fall tracking, movement through
 * CharacterController.Move and footstep timing, in that order. LateUpdate projects the resulting
 * velocity onto the body's axes, and the side and forward factors from that projection scale the
 * next GetTargetSpeed call. Crouch and stand changes are coroutines that resize the collider over
 * several frames, guarded by isChangingCrouch. Ladder triggers switch movement to a climbing mode
 * that follows the ladder's up axis.
 */
using System.Collections;
using UnityEngine;

namespace SmartFPController
{
    //! Main First Person Controller script.
    [RequireComponent(typeof(CharacterController))]
    //! Requirement for FootstepSFXManager script.
    [RequireComponent(typeof(FootstepSFXManager))]
    //! Requirement for CameraHeadBob script.
    [RequireComponent(typeof(CameraHeadBob))]
    public class FirstPersonController : MonoBehaviour
    {
        /// <summary>
        /// Invoked from the IsCrouching setter on every assignment, with the new value, even when
        /// the value did not change.
        /// </summary>
        public System.Action<bool> OnCrouchedChanged;

        // Movement
        //! Is the character currently moving?
        public bool IsMoving { get; private set; }
        //! Is the character moving forward or standing still?
        public bool IsMovingForward { get; private set; }
        [SerializeField]
        private bool canWalk = true;
        [SerializeField]
        [Range(1f, 7f)]
        private float walkSpeed = 4.25f;
        /// <summary>
        /// Multiplier passed to MathLimiter.DirectionFactor in GetTargetSpeed, but only when the
        /// last local velocity pointed backward.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float backwardsSpeed = 0.6f;
        /// <summary>
        /// Multiplier passed to MathLimiter.DirectionFactor with the side factor on every
        /// GetTargetSpeed call.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float sidewaysSpeed = 0.7f;
        /// <summary>
        /// Scales the target speed while airborne without a jump. The airborne branch of
        /// UpdateMovement keeps the previous moveDirection instead of rebuilding it from the target
        /// speed, so there it only shows up in SpeedRatio.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float inAirSpeed = 0.35f;

        // Running
        //! Is the character currently running?
        public bool IsRunning { get; private set; }
        [SerializeField]
        private bool canRun = true;
        /// <summary>
        /// Replaces walkSpeed as the base speed in GetTargetSpeed while IsRunning is true.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float runSpeed = 8.75f;

        // Crouching
        //! Is the character currently crouching?
        public bool IsCrouching
        {
            get => isCrouching;
            // The crouch coroutines set this at the start of a resize, so listeners hear the new
            // state before the collider has finished changing.
            private set
            {
                isCrouching = value;
                if (OnCrouchedChanged != null)
                {
                    OnCrouchedChanged(value);
                }
            }
        }
        [SerializeField]
        private bool canCrouch = true;
        [SerializeField]
        [Range(0f, 1f)]
        private float crouchSpeed = 0.45f;
        /// <summary>
        /// A full collider height; CrouchRoutine puts the center at half of it, so the capsule
        /// bottom stays at the pivot.
        /// </summary>
        [SerializeField]
        [Range(1f, 1.8f)]
        private float crouchHeight = 1.25f;

        // Jumping
        //! Is the character currently jumping?
        public bool IsJumping { get; private set; }
        [SerializeField]
        private bool canJump = true;
        /// <summary>
        /// Upward speed written into moveDirection.y on the jump step; gravity then reduces it each
        /// airborne FixedUpdate.
        /// </summary>
        [SerializeField]
        [Range(1f, 10f)]
        private float jumpForce = 5f;

        // Climbing
        //! Is the character currently on a ladder?
        public bool IsClimbing { get; private set; }
        [SerializeField]
        private bool canClimb = true;
        /// <summary>
        /// Multiplier applied to the base speed while on a ladder; it takes priority over the
        /// crouch and air multipliers.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float climbingSpeed = 0.8f;

        // Head Bob
        [SerializeField]
        private bool useHeadBob = true;
        /// <summary>
        /// Scales the head-bob side and vertical offsets added to the camera position.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float posForce = 0.65f;
        /// <summary>
        /// Scales both the head-bob tilt and sway angles in UpdateLook.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float tiltForce = 0.85f;

        // Gravity
        [SerializeField]
        [Range(1f, 5f)]
        private float gravityMultiplier = 2f;
        /// <summary>
        /// Falls of this height or less cause no damage. Above it, damage is the height times
        /// fallingDamageMultiplier, rounded: a 4-unit fall at 3.5 sends 14.
        /// </summary>
        [SerializeField]
        [Range(1f, 5f)]
        private float fallingDistanceToDamage = 3f;
        [SerializeField]
        [Range(1f, 10f)]
        private float fallingDamageMultiplier = 3.5f;
        /// <summary>
        /// Method name passed to SendMessage on this GameObject; a missing receiver is not an
        /// error.
        /// </summary>
        [SerializeField]
        private string damageFunction = "TakeDamage";

        // Footstep System
        [SerializeField, Range(0.1f, 1.5f)]
        private float stepInterval = 0.5f;

        // Look
        [SerializeField, Range(0.1f, 1f)]
        private float lookSmooth = 1f;
        /// <summary>
        /// Pitch is clamped to plus or minus this many degrees.
        /// </summary>
        [SerializeField, Range(25f, 90f)]
        private float maxLookAngleY = 65f;

        // Other
        //! The target transform component.
        public Transform CachedTransform { get => cachedTransform; }
        //! The velocity vector of the player.
        public Vector3 Velocity { get => velocity; }
        //! The velocity in local space, sideways and forward.
        public Vector2 LocalVelocity { get => localVelocity; }
        //! The last ground hit.
        public RaycastHit GroundHitInfo { get => groundHit; }
        //! Is the character currently falling?
        public bool IsInAir { get; private set; }
        //! Is the character currently touching the ground?
        public bool IsGrounded { get; private set; }
        //! The current horizontal speed.
        public float Speed { get; private set; }
        //! The current speed relative to the target speed.
        public float SpeedRatio { get; private set; }
        //! The distance to the ground while in the air.
        public float FallDistance { get; private set; }
        //! The angle of the movement relative to the character's facing.
        public float MoveAngle { get; private set; }
        //! The camera offset from the pivot that represent the characters's center.
        [SerializeField]
        private Vector3 cameraOffset = Vector3.up;

        /// <summary>
        /// Cached in Awake; Awake also rewrites its center.
        /// </summary>
        CharacterController controller;
        /// <summary>
        /// Flags from the last Move; PushRigidbody reads them.
        /// </summary>
        CollisionFlags collisionFlags;

        /// <summary>
        /// Shared hit written by the grounded sphere cast, the airborne raycast and the ceiling
        /// check in ToggleCrouch. Footstep, landing and jump sounds read whichever of these wrote
        /// it last.
        /// </summary>
        RaycastHit groundHit;

        Transform cachedTransform;
        Transform cameraTransform;

        /// <summary>
        /// x is accumulated yaw and y is pitch, both in degrees.
        /// </summary>
        Vector2 lookAngles = Vector2.zero;
        Quaternion baseRotation = Quaternion.identity;

        /// <summary>
        /// Persists across FixedUpdates, so gravity accumulates into it while airborne.
        /// </summary>
        Vector3 moveDirection;
        /// <summary>
        /// SmoothDamp state for the crouch resize, shared by CrouchRoutine and StandUpRoutine.
        /// </summary>
        Vector3 centerVelocity;
        Vector3 velocity;
        Vector2 localVelocity;

        /// <summary>
        /// Center used when standing; its y is forced to half the standing height in Awake.
        /// </summary>
        Vector3 standingCenter;

        float standingHeight;
        /// <summary>
        /// Compared against headBob.BobPhase rather than against time.
        /// </summary>
        float nextStepTime; // footsteps timer
        float heightVelocity;

        /// <summary>
        /// fallStartHeight is the y at which the fall began; fallenHeight is how far below that the
        /// character is now.
        /// </summary>
        float fallStartHeight;
        float fallenHeight;

        /// <summary>
        /// Set in LateUpdate and read by GetTargetSpeed in the next FixedUpdate.
        /// </summary>
        float sideFactor;
        float forwardFactor;

        Ladder currentLadder;

        bool isCrouching;
        /// <summary>
        /// Grounded state from the previous FixedUpdate, used to detect landing and leaving the
        /// ground.
        /// </summary>
        bool wasGrounded;
        /// <summary>
        /// Set by TryJump and consumed by the next grounded UpdateMovement.
        /// </summary>
        bool jumpRequested;
        /// <summary>
        /// Blocks jump and crouch input while a resize coroutine is running.
        /// </summary>
        bool isChangingCrouch;

        FootstepSFXManager footstepSFX;
        CameraHeadBob headBob;
        SmartInputManager inputManager;

        private void Awake()
        {
            cachedTransform = transform;
            // Not required by the class attributes; every look and move read goes through it.
            inputManager = GetComponent<SmartInputManager>();
            controller = GetComponent<CharacterController>();
            standingHeight = controller.height;
            standingCenter = controller.center;
            // Puts the capsule bottom at the pivot; for example, height 1.8 gives a center y of
            // 0.9.
            standingCenter.y = standingHeight * .5f;
            controller.center = standingCenter;
            footstepSFX = GetComponent<FootstepSFXManager>();
            headBob = GetComponent<CameraHeadBob>();
        }

        //! Sets variables that allow us to handle the movement of the player.
        void Start()
        {
            // Uses the first Camera found among the children.
            cameraTransform = GetComponentInChildren<Camera>().transform;
            lookAngles.x = cachedTransform.eulerAngles.y;
            lookAngles.y = cameraTransform.localEulerAngles.y;
            // Built from the camera's starting local yaw; it prefixes both the camera and body
            // rotations.
            baseRotation.eulerAngles = new Vector3(0f, lookAngles.y, 0f);
        }

        void Update()
        {
            UpdateLook();
        }

        void FixedUpdate()
        {
            UpdateController();
        }

        private void LateUpdate()
        {
            UpdateLocalVelocity();
        }

        //! Controls the input method.
        void UpdateLook()
        {
            // Scaling by timeScale freezes looking when the game is paused at timeScale 0.
            float lookX = inputManager.lookHorizontal * Time.timeScale;
            float lookY = inputManager.lookVertical * Time.timeScale;
            lookAngles.x += lookX;
            lookAngles.y += lookY;
            lookAngles.y = Mathf.Clamp(lookAngles.y, -maxLookAngleY, maxLookAngleY);
            // Rotating about Vector3.left makes a positive pitch look up.
            Quaternion localAngle = baseRotation * Quaternion.AngleAxis(lookAngles.y + (useHeadBob ? headBob.TiltAngle * tiltForce : 0f), Vector3.left);
            Quaternion localRot = baseRotation * Quaternion.AngleAxis(lookAngles.x + (useHeadBob ? headBob.SwayAngle * tiltForce : 0f), Vector3.up);
            cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, localAngle, lookSmooth);
            cachedTransform.localRotation = Quaternion.Slerp(cachedTransform.localRotation, localRot, lookSmooth);
            // Twice the center y is the capsule top, so the camera drops with the collider while
            // crouching.
            cameraTransform.localPosition = new Vector3()
            {
                x = controller.center.x + cameraOffset.x + (useHeadBob ? headBob.SideOffset * posForce : 0f),
                y = (controller.center.y * 2) + cameraOffset.y + (useHeadBob ? headBob.VerticalOffset * posForce : 0f),
                z = controller.center.z + cameraOffset.z
            };
        }

        /// <summary>
        /// Order matters: UpdateFalling sets IsGrounded for UpdateMovement, and UpdateFootsteps
        /// compares it with wasGrounded before wasGrounded is updated.
        /// </summary>
        void UpdateController()
        {
            UpdateFalling(controller.isGrounded);
            UpdateMovement();
            UpdateFootsteps();
            // On the first step after walking off an edge, clears the grounded downward push of
            // -10 so the fall starts from zero vertical speed.
            if (!IsClimbing && !IsGrounded && !IsJumping && wasGrounded)
            {
                moveDirection.y = 0f;
            }
            wasGrounded = IsGrounded;
        }

        void UpdateFalling(bool grounded)
        {
            IsGrounded = grounded;

            // Below -70 the character is moved to (0, 70, 0). The controller is disabled around
            // the write because an enabled CharacterController overrides direct position changes.
            if (cachedTransform.position.y < -70f)
            {
                controller.enabled = false;
                cachedTransform.position = new Vector3(0f, 70f, 0f);
                controller.enabled = true;
                IsInAir = false;
                fallenHeight = 0f;
            }

            if (IsGrounded)
            {
                if (IsInAir)
                {
                    IsInAir = false;
                    // Damage is checked only on landing; the fall distance is reset either way.
                    if (fallenHeight > fallingDistanceToDamage)
                    {
                        int fallingDamage = Mathf.RoundToInt(fallenHeight * fallingDamageMultiplier);
                        SendMessage(damageFunction, fallingDamage, SendMessageOptions.DontRequireReceiver);
                    }
                    fallenHeight = 0f;
                }
            }
            else
            {
                if (IsInAir)
                {
                    // This goes negative while still above the start height, for example during a
                    // jump's rise.
                    fallenHeight = fallStartHeight - cachedTransform.position.y;
                }
                else if (!IsClimbing)
                {
                    // A fall starts only when not climbing, so leaving a ladder mid-air starts
                    // tracking at that point.
                    IsInAir = true;
                    fallStartHeight = cachedTransform.position.y;
                }
            }
        }

        void UpdateMovement()
        {
            float inputHorizontal = inputManager.moveHorizontal * Time.timeScale;
            float inputVertical = inputManager.moveVertical * Time.timeScale;

            // The -0.1 threshold means standing still counts as moving forward.
            bool isMovingForward = inputVertical > -.1f;
            IsMovingForward = isMovingForward;

            bool isRunningForward = canRun && !IsCrouching && isMovingForward;
            IsRunning = inputManager.runHeld && isRunningForward;

            float targetSpeed = GetTargetSpeed();

            // Movement follows the camera's world yaw, not the body's.
            Quaternion yawRotation = Quaternion.Euler(0f, cameraTransform.eulerAngles.y, 0f);
            Vector3 vertical = yawRotation * new Vector3(0f, 0f, inputVertical);
            Vector3 horizontal = yawRotation * new Vector3(inputHorizontal, 0f, 0f);
            Vector3 intendedDirection = vertical + horizontal;
            // Clamps the input length to 1 without raising small inputs: diagonal (1,1) of length
            // 1.414 becomes 1, while a half stick of 0.5 stays 0.5.
            intendedDirection = intendedDirection.normalized * Mathf.Clamp01(intendedDirection.magnitude);

            if (IsClimbing)
            {
                // Counts as looking up unless the camera points steeply down (forward y at or
                // below -0.4).
                bool targetingUp = cameraTransform.forward.y > -.4f;
                if (isMovingForward)
                {
                    // Forward input climbs along the ladder's up axis when looking up and descends
                    // when looking down.
                    vertical = currentLadder.LadderTransform.up * (targetingUp ? inputVertical : -inputVertical);

                    intendedDirection = vertical + horizontal;

                    // Adds one unit of forward push in two cases: grounded while looking down, or
                    // off the ground while looking up.
                    if (IsGrounded && !targetingUp)
                        intendedDirection += yawRotation * Vector3.forward;
                    else if (!IsGrounded && targetingUp)
                        intendedDirection += yawRotation * Vector3.forward;
                }
                // When backing away, the flat direction from the input is kept, so the character
                // walks off the ladder.
                moveDirection = (intendedDirection) * targetSpeed;
            }
            else if (IsGrounded)
            {
                // Fills groundHit for surface sounds; its boolean result is ignored.
                Physics.SphereCast(cachedTransform.position + controller.center,
                        controller.radius, Vector3.down, out groundHit, controller.height * .5f);

                moveDirection = (intendedDirection) * targetSpeed;
                // A constant downward push keeps the controller touching the ground so isGrounded
                // stays true on the next Move.
                moveDirection.y = -10f;

                if (jumpRequested)
                {
                    footstepSFX.PlayJumpingSound(groundHit);

                    IsJumping = true;
                    jumpRequested = false;
                    moveDirection.y = jumpForce;
                }
                FallDistance = 0f;
            }
            else
            {
                // Gravity adds to the stored vertical speed each step; horizontal speed keeps its
                // last grounded value.
                moveDirection += Physics.gravity * gravityMultiplier * Time.fixedDeltaTime;
                // Unlimited-range cast; if nothing is below, FallDistance keeps its previous
                // value.
                if (Physics.Raycast(cachedTransform.position, Vector3.down, out groundHit))
                {
                    FallDistance = MathLimiter.ZeroWithin(groundHit.distance, 0.0001f);
                }
            }

            // With canWalk off, no Move happens at all, so gravity is not applied either.
            if (canWalk)
            {
                collisionFlags = controller.Move(moveDirection * Time.fixedDeltaTime);
            }

            velocity = controller.velocity;
            // Vertical speed counts only while climbing.
            velocity.y = IsClimbing ? velocity.y : 0f;

            Speed = velocity.magnitude;
            // For example, 2.125 measured against a target of 4.25 gives 0.5.
            SpeedRatio = Speed / targetSpeed;
            bool isMovingActually = Speed > .01f;
            IsMoving = IsClimbing ? isMovingActually : IsGrounded && isMovingActually;
        }

        //! Controls the step system.
        void UpdateFootsteps()
        {
            // On the landing step, the next footstep is pushed one interval away so it does not
            // follow the landing sound at once, and the jump state is cleared.
            if (!wasGrounded && IsGrounded)
            {
                footstepSFX.PlayLandingSound(groundHit);
                nextStepTime = headBob.BobPhase + stepInterval;
                IsJumping = false;
                moveDirection.y = 0f;
                return;
            }

            // Ties the step rate to the head-bob phase.
            if (headBob.BobPhase > nextStepTime)
            {
                nextStepTime = headBob.BobPhase + stepInterval;
                if (IsGrounded)
                    footstepSFX.PlayFootStepSound(groundHit);
                else if (IsClimbing)
                    currentLadder.PlayLadderFootstepSound();
            }
        }

        //! Computes the movement relative to the character's facing.
        void UpdateLocalVelocity()
        {
            // For example, moving straight backward gives a negative y, a MoveAngle near ±π and a
            // forward factor near -1.
            localVelocity.x = Vector3.Dot(cachedTransform.right, velocity);
            localVelocity.y = Vector3.Dot(cachedTransform.forward, velocity);
            // Angle from the body's forward in radians, positive toward the right.
            MoveAngle = Mathf.Atan2(localVelocity.x, localVelocity.y);
            sideFactor = MathLimiter.ZeroWithin(Mathf.Sin(MoveAngle), 0.0001f);
            forwardFactor = MathLimiter.ZeroWithin(Mathf.Cos(MoveAngle), 0.0001f);
        }

        float GetTargetSpeed()
        {
            // At most one state multiplier applies, in priority order climbing, crouching, then
            // air. A crouched walk gives 4.25 × 0.45 = 1.9125 before the direction factors.
            float speed = IsRunning ? runSpeed : walkSpeed;

            if (IsClimbing)
                speed *= climbingSpeed;
            else if (IsCrouching)
                speed *= crouchSpeed;
            else if (IsInAir && !IsJumping)
                speed *= inAirSpeed;

            if (forwardFactor < 0f)
                speed *= MathLimiter.DirectionFactor(backwardsSpeed, forwardFactor);

            speed *= MathLimiter.DirectionFactor(sidewaysSpeed, sideFactor);

            return speed;
        }

        // Movement stuffs

        //! Method that controls what happens when the 'Jump' button has been pressed.
        internal void TryJump()
        {
            // Jumps are ignored on ladders, during a crouch resize and while airborne.
            if (IsClimbing || isChangingCrouch || !IsGrounded)
            {
                return;
            }

            // Pressing jump while crouched tries to stand instead, subject to the ceiling check.
            if (IsCrouching)
            {
                ToggleCrouch();
                return;
            }

            if (canJump && canWalk && !jumpRequested && !IsJumping)
            {
                jumpRequested = true;
            }
        }


        //! Method that controls what happens when the 'Crouch' button has been pressed.
        internal void ToggleCrouch()
        {
            // Crouch changes start only on the ground, off ladders and when no resize is running.
            if (!canCrouch || IsClimbing || isChangingCrouch || !IsGrounded)
            {
                return;
            }

            // Set before the ceiling check, so a blocked stand-up must clear it again.
            isChangingCrouch = true;
            // Standing up first casts upward from 0.75 above the pivot for a quarter of the
            // standing height; any hit cancels it.
            if (IsCrouching)
            {
                // Roof-ceiling check
                if (Physics.SphereCast(cachedTransform.position + Vector3.up * 0.75f,
                    controller.radius, Vector3.up, out groundHit, standingHeight * .25f))
                {
                    isChangingCrouch = false;
                    return;
                }
                StartCoroutine(StandUpRoutine());
            }
            else
            {
                StartCoroutine(CrouchRoutine());
            }
        }

        //! Disables the controller and shrinks the CharacterController.
        internal void DisableController()
        {
            // Disabling this component stops its Update, FixedUpdate and LateUpdate; the collider
            // shrinks to 0.1.
            enabled = false;
            controller.height = 0.1f;
            controller.radius = 0.1f;
        }


        //! A coroutine created to smoothly change the crouch state of the player, by changing the height and center of the CharacterController's values.
        IEnumerator CrouchRoutine()
        {
            // Keeps the standing center's x and z and lowers only y.
            Vector3 targetCenter = standingCenter;
            targetCenter.y = crouchHeight * .5f;
            IsCrouching = true;
            // Runs once per frame, then snaps to the exact target values.
            while (SmoothResize(targetCenter, crouchHeight))
                yield return null;
            controller.height = crouchHeight;
            controller.center = targetCenter;
            isChangingCrouch = false;
        }

        //! Same as above, back to the standing height.
        IEnumerator StandUpRoutine()
        {
            Vector3 targetCenter = standingCenter;
            IsCrouching = false;
            while (SmoothResize(targetCenter, standingHeight))
                yield return null;
            controller.height = standingHeight;
            controller.center = targetCenter;
            isChangingCrouch = false;
        }

        //! Changes the values of the CharacterController smoothly; returns true while the target has not been reached.
        bool SmoothResize(Vector3 targetCenter, float targetHeight)
        {
            // Smoothing time of five fixed steps, for example 0.1 seconds at a 0.02 step.
            float fraction = Time.fixedDeltaTime * 5f;
            controller.height = Mathf.SmoothDamp(controller.height, targetHeight, ref heightVelocity, fraction);
            controller.center = Vector3.SmoothDamp(controller.center, targetCenter, ref centerVelocity, fraction);
            // The loop ends when the center magnitudes match to three decimals; height is not
            // compared.
            float currentMagnitude = MathLimiter.Round(controller.center.magnitude, 3);
            float targetMagnitude = MathLimiter.Round(targetCenter.magnitude, 3);
            return currentMagnitude != targetMagnitude;
        }

        //! When the player collides with something while the CharacterController is active, this function will inherit the velocity of the character, allowing the player to push rigidbodies AKA bump into things and knock them away.
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            PushRigidbody(hit);
        }
        private void PushRigidbody(ControllerColliderHit hit)
        {
            // Skips pushing when the last Move touched only the ground below.
            if (collisionFlags == CollisionFlags.Below) { return; }
            Rigidbody controlledObject = hit.collider.attachedRigidbody;
            // Dividing by mass makes heavier bodies move less, since VelocityChange ignores mass.
            // For example, speed 4 and mass 2 give a velocity change of 4 × 1.25 / 2 = 2.5 along
            // the hit direction.
            if (controlledObject != null && !controlledObject.isKinematic)
            { controlledObject.AddForceAtPosition(hit.moveDirection * (controller.velocity.magnitude * 1.25f / controlledObject.mass), hit.point, ForceMode.VelocityChange); }
        }

        //! Detects when the CharacterController enters any trigger.
        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<Ladder>())
            {
                EnterLadder(other);
            }
        }

        //! Detects when the CharacterController exits any trigger.
        private void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<Ladder>())
            {
                ExitLadder();
            }
        }

        //! Grabs the ladder for the players, and also stops the player from moving.
        void EnterLadder(Collider ladderTrigger)
        {
            // Leaves IsClimbing false when climbing is turned off.
            if (!canClimb) return;
            currentLadder = ladderTrigger.GetComponent<Ladder>();
            if (currentLadder == null) return;

            // A crouched character is stood up before climbing.
            if (IsCrouching) ToggleCrouch();

            // Hands this object's AudioSource to the ladder for its climbing sounds.
            currentLadder.AssignAudioSource(GetComponent<AudioSource>());
            // Clears momentum and fall tracking, so grabbing a ladder mid-fall deals no damage.
            moveDirection = Vector3.zero;
            IsClimbing = true;
            IsInAir = false;
            fallenHeight = 0f;
        }

        //! Allows us to stop managing the ladder grab.
        void ExitLadder()
        {
            // Leaves any in-progress fall untracked; UpdateFalling starts a new fall on the next
            // airborne step.
            if (IsClimbing)
            {
                IsClimbing = false;
                currentLadder = null;
            }
        }
    }
}
