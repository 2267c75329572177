/*
 * Two-state character controller built on BaseCharacterController. In Default it turns
 * camera-relative input into grounded or air movement, jumps with grace times, double jump and
 * wall jump, crouching, and queued velocity. In Charging it drives the character at a fixed
 * forward velocity until a time limit or a head-on wall hit stops it; it then falls under gravity
 * and returns to Default after StoppedTime. SetInputs stores move, look, jump and crouch requests,
 * UpdateVelocity and UpdateRotation consume them, and BeforeCharacterUpdate and
 * AfterCharacterUpdate advance timers, expire requests and end charges.
 */
using UnityEngine;
using System.Collections.Generic;

namespace KinematicCharacterController.Walkthrough.ChargingState
{
    public class MyCharacterController : BaseCharacterController
    {
        [Header("Stable Movement")]
        public float MaxStableMoveSpeed = 10f;
        /// <summary>
        /// Ground smoothing closes 1 − e^(−sharpness·dt) of the gap to the target each update, so
        /// 15 at dt 0.02 closes about 26%.
        /// </summary>
        public float StableMovementSharpness = 15f;
        /// <summary>
        /// Look smoothing uses the same form, and a value of 0 disables turning toward the look
        /// input.
        /// </summary>
        public float OrientationSharpness = 10f;
        public float MaxStableDistanceFromLedge = 5f;
        [Range(0f, 180f)]
        public float MaxStableDenivelationAngle = 180f;

        [Header("Air Movement")]
        public float MaxAirMoveSpeed = 10f;
        /// <summary>
        /// Air acceleration scales the remaining gap per second, so 5 with a 10 m/s gap at dt 0.02
        /// adds 1 m/s.
        /// </summary>
        public float AirAccelerationSpeed = 5f;
        /// <summary>
        /// Air drag divides velocity by 1 + Drag·dt each update, so 0.1 at dt 0.02 multiplies it by
        /// about 0.998.
        /// </summary>
        public float Drag = 0.1f;
        /// <summary>
        /// Jump speed replaces the upward component of velocity rather than adding to it.
        /// </summary>
        public float JumpSpeed = 10f;

        [Header("Charging")]
        public float ChargeSpeed = 15f;
        /// <summary>
        /// Seconds of charging before an automatic stop.
        /// </summary>
        public float MaxChargeTime = 1.5f;
        /// <summary>
        /// Seconds after the stop before returning to Default.
        /// </summary>
        public float StoppedTime = 1f;

        [Header("Jumping")]
        public bool AllowJumpingWhenSliding;
        public bool AllowDoubleJump = false;
        public bool AllowWallJump = false;
        /// <summary>
        /// A jump press stays pending this long. At 0 it must be used in the first velocity update
        /// after the press, because the timer has already grown by deltaTime when expiry is
        /// checked.
        /// </summary>
        public float JumpPreGroundingGraceTime = 0f;
        /// <summary>
        /// Time after losing jumpable ground during which a first jump is still allowed.
        /// </summary>
        public float JumpPostGroundingGraceTime = 0f;

        [Header("Misc")]
        public List<Collider> IgnoredColliders = new List<Collider>();
        /// <summary>
        /// When set, UpdateRotation turns the character so that its up direction points against
        /// Gravity.
        /// </summary>
        public bool OrientTowardsGravity = false;
        /// <summary>
        /// Gravity also serves as the plane normal for air acceleration, so air control does not
        /// change speed along gravity.
        /// </summary>
        public Vector3 Gravity = new Vector3(0f, -30f, 0f);
        /// <summary>
        /// MeshRoot is scaled to half height while crouched, so it must be assigned before crouch
        /// input arrives.
        /// </summary>
        public Transform MeshRoot;

        /// <summary>
        /// World-space move direction of length at most 1, set from input only in Default.
        /// </summary>
        public Vector3 _moveInputVector;
        /// <summary>
        /// Planar camera forward, used as the look target.
        /// </summary>
        public Vector3 _lookInputVector;
        /// <summary>
        /// Jump state is a request plus separate consumed flags for the first jump and the double
        /// jump. _jumpedThisFrame stops the grounded reset from undoing a jump made in the same
        /// update.
        /// </summary>
        private bool _jumpRequested = false;
        private bool _doubleJumpConsumed = false;
        /// <summary>
        /// Set by a non-stable hit while airborne, and cleared after each Default velocity update.
        /// </summary>
        private bool _canWallJump = false;
        private bool _jumpConsumed = false;
        private bool _jumpedThisFrame = false;
        private Vector3 _wallJumpNormal;
        /// <summary>
        /// Starts at infinity so that no jump request counts as recent before the first press.
        /// </summary>
        private float _timeSinceJumpRequested = Mathf.Infinity;
        private float _timeSinceLastAbleToJump = 0f;
        /// <summary>
        /// Crouch intent from input is kept apart from the actual crouched size; the two differ
        /// while standing up is blocked.
        /// </summary>
        private bool _shouldBeCrouching = false;
        private bool _isCrouching = false;
        /// <summary>
        /// Velocity queued by AddVelocity, applied once in the next Default update and then
        /// cleared.
        /// </summary>
        private Vector3 _internalVelocityAdd = Vector3.zero;
        /// <summary>
        /// Overlap buffer for the uncrouch test; only whether the returned count is above zero
        /// matters.
        /// </summary>
        private Collider[] _probedColliders = new Collider[8];

        // Charging
        private Vector3 _chargeVelocity = Vector3.zero;
        /// <summary>
        /// _shouldBeStopped zeroes velocity once. _shouldDeaccelerate switches Charging from fixed
        /// velocity to gravity-only motion and starts the stop timer.
        /// </summary>
        private bool _shouldDeaccelerate = false;
        private bool _shouldBeStopped = false;
        private float _timeSinceStartedCharge = 0f;
        private float _timeSinceStopped = 0f;

        /// <summary>
        /// Works on the velocity passed by ref, and whatever is left in currentVelocity is the
        /// result of this update.
        /// </summary>
        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        Vector3 targetMovementVelocity = Vector3.zero;
                        if (CharacterMotor.GroundingStatus.IsStableOnGround)
                        {
                            // Reorient source velocity on current ground slope (this is because we don't want our smoothing to cause any velocity losses in slope changes)
                            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;

                            // Calculate target velocity
                            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                            // The input's right vector crossed with the ground normal gives a
                            // direction along the slope, and the input magnitude is then
                            // reapplied. Full forward input on a 20° slope therefore moves at
                            // MaxStableMoveSpeed along the surface rather than horizontally.
                            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;

                            // Smooth movement Velocity
                            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1f - Mathf.Exp(-StableMovementSharpness * deltaTime));
                        }
                        else
                        {
                            // Add move input
                            if (_moveInputVector.sqrMagnitude > 0f)
                            {
                                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;

                                // Prevent climbing on un-stable slopes with air movement
                                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                                {
                                    // Crossing up with the ground normal and then with up again
                                    // gives the horizontal direction of the slope. Projecting that
                                    // direction out removes air-control movement into or away from
                                    // unstable ground.
                                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                                }

                                // Projecting onto the gravity plane keeps air control from
                                // changing vertical speed.
                                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
                            }

                            // Gravity
                            currentVelocity += Gravity * deltaTime;

                            // Drag
                            currentVelocity *= (1f / (1f + (Drag * deltaTime)));
                        }

                        // Handle jumping
                        {
                            // Cleared each update and set when a jump fires; AfterCharacterUpdate
                            // reads it.
                            _jumpedThisFrame = false;
                            _timeSinceJumpRequested += deltaTime;
                            // A double jump needs AllowDoubleJump, a first jump already consumed,
                            // no double jump yet and no jumpable ground. A regular jump needs a
                            // wall-jump chance, or an unconsumed jump together with jumpable
                            // ground or a time within the post-grounding grace period.
                            if (_jumpRequested)
                            {
                                // See if we actually are allowed to jump
                                if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
                                {
                                    // Force leaving ground
                                    CharacterMotor.ForceUnground();

                                    // Add to the return velocity and reset jump state
                                    currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                                    // The upward component is replaced, not added: falling at
                                    // (0,-8,3) with up (0,1,0) and JumpSpeed 10 gives (0,10,3).
                                    _jumpRequested = false;
                                    _doubleJumpConsumed = true;
                                    _jumpedThisFrame = true;
                                }

                                // For example, with a 0.1 s grace time, a player who walked off an
                                // edge 0.05 s ago can still jump.
                                if (_canWallJump || (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround) || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
                                {
                                    // Calculate jump direction before ungrounding
                                    Vector3 jumpDirection = CharacterMotor.CharacterUp;
                                    // A wall jump pushes along the stored wall normal, while the
                                    // subtraction still removes only the upward component.
                                    if (_canWallJump)
                                    {
                                        jumpDirection = _wallJumpNormal;
                                    }
                                    else if (CharacterMotor.GroundingStatus.FoundAnyGround && !CharacterMotor.GroundingStatus.IsStableOnGround)
                                    {
                                        // On unstable ground the jump goes along the ground
                                        // normal, away from the slope.
                                        jumpDirection = CharacterMotor.GroundingStatus.GroundNormal;
                                    }

                                    // Force leaving ground
                                    CharacterMotor.ForceUnground();

                                    // Add to the return velocity and reset jump state
                                    currentVelocity += (jumpDirection * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                                    _jumpRequested = false;
                                    _jumpConsumed = true;
                                    _jumpedThisFrame = true;
                                }
                            }
                            // A wall-jump chance lasts only until this update, so a new hit must
                            // raise it again.
                            _canWallJump = false;
                        }

                        // Take into account additive velocity
                        if (_internalVelocityAdd.sqrMagnitude > 0f)
                        {
                            // Several AddVelocity calls made since the last update arrive here
                            // together as one sum.
                            currentVelocity += _internalVelocityAdd;
                            _internalVelocityAdd = Vector3.zero;
                        }
                    }
                    break;
                case CharacterState.Charging:
                    {
                        // The stop zeroes velocity once. Later updates only add gravity, so the
                        // character drops straight down until Default resumes.
                        if (_shouldBeStopped)
                        {
                            currentVelocity = Vector3.zero;
                            _shouldBeStopped = false;
                        }

                        // Gravity
                        if (_shouldDeaccelerate)
                        {
                            currentVelocity += Gravity * deltaTime;
                        }
                        else
                        {
                            // Velocity is overwritten each update, so gravity and hits do not bend
                            // a charge before it stops.
                            currentVelocity = _chargeVelocity;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Charging ignores added velocity, and nothing is queued for later.
        /// </summary>
        public void AddVelocity(Vector3 velocity)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        _internalVelocityAdd += velocity;
                        break;
                    }
            }
        }

        public override void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
        }

        // States
        public CharacterState CurrentState { get; private set; }

        private void Start()
        {
            // Start the controller in the default state
            TransitionToState(CharacterState.Default);
        }

        /// <summary>
        /// Exit runs with the old state before the change, and entry runs with the new one after
        /// it. A transition to the current state still runs both, so a second ChargingDown restarts
        /// the charge.
        /// </summary>
        public void TransitionToState(CharacterState newState)
        {
            CharacterState tmpInitialState = CurrentState;
            OnStateExit(tmpInitialState, newState);
            CurrentState = newState;
            OnStateEnter(newState, tmpInitialState);
        }

        public void OnStateEnter(CharacterState state, CharacterState fromState)
        {
            switch (state)
            {
                case CharacterState.Default:
                    {
                        break;
                    }
                case CharacterState.Charging:
                    {
                        // The direction is fixed at entry: facing +Z with ChargeSpeed 15 gives
                        // (0,0,15) for the whole charge.
                        _chargeVelocity = CharacterMotor.CharacterForward * ChargeSpeed;
                        _shouldDeaccelerate = false;
                        _timeSinceStartedCharge = 0f;
                        _timeSinceStopped = 0f;
                        break;
                    }
            }
        }

        /// <summary>
        /// No state has exit work; the Default case is empty.
        /// </summary>
        public void OnStateExit(CharacterState state, CharacterState toState)
        {
            switch (state)
            {
                case CharacterState.Default:
                    {
                        break;
                    }
            }
        }

        public void OnHitStabilityReported(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
        {
        }

        /// <summary>
        /// Runs the same per-state steps as AfterCharacterUpdate.
        /// </summary>
        public void UpdateStateTimers(float deltaTime)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        // Handle jumping pre-ground grace period
                        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
                        {
                            _jumpRequested = false;
                        }

                        // Handle jumping while sliding
                        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                        {
                            // Skipping the reset on the update of a jump stops ground that is
                            // still reported in that update from giving the jump back.
                            if (!_jumpedThisFrame)
                            {
                                _doubleJumpConsumed = false;
                                _jumpConsumed = false;
                            }
                            _timeSinceLastAbleToJump = 0f;
                        }
                        else
                        {
                            // Keep track of time since we were last able to jump (for grace period)
                            _timeSinceLastAbleToJump += deltaTime;
                        }

                        // Handle uncrouching
                        if (_isCrouching && !_shouldBeCrouching)
                        {
                            // Tries the standing dimensions (0.5, 2, 1) and reverts to the
                            // crouched (0.5, 1, 0.5) if anything overlaps, so standing waits until
                            // there is room.
                            CharacterMotor.SetCapsuleDimensions(0.5f, 2f, 1f);
                            if (CharacterMotor.CharacterOverlap(CharacterMotor.TransientPosition, CharacterMotor.TransientRotation, _probedColliders, CharacterMotor.CollidableLayers, QueryTriggerInteraction.Ignore, 0f) > 0)
                            {
                                CharacterMotor.SetCapsuleDimensions(0.5f, 1f, 0.5f);
                            }
                            else
                            {
                                MeshRoot.localScale = new Vector3(1f, 1f, 1f);
                                _isCrouching = false;
                            }
                        }
                        break;
                    }
                case CharacterState.Charging:
                    {
                        // Automatically stop if enough time has passed
                        if (!_shouldDeaccelerate && _timeSinceStartedCharge > MaxChargeTime)
                        {
                            // When the time limit is reached, the character stops once and starts
                            // falling.
                            _shouldBeStopped = true;
                            _shouldDeaccelerate = true;
                        }

                        // Automatically transition to default state after exiting full stop
                        if (_timeSinceStopped > StoppedTime)
                        {
                            // For example, with MaxChargeTime 1.5 and StoppedTime 1, an
                            // unobstructed charge returns to Default after a little over 2.5 s.
                            TransitionToState(CharacterState.Default);
                        }
                        break;
                    }
            }
        }

        // Evnironment Collision Handling
        public override void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        // Handle wall jumps
                        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
                        {
                            // Remember wall-jump validity and jump angle
                            _canWallJump = true;
                            // Only unstable hits while not stably grounded count, and the stored
                            // normal is used by the next velocity update.
                            _wallJumpNormal = hitNormal;
                        }
                        break;
                    }

                case CharacterState.Charging:
                    {
                        // A dot product above 0.5 means the wall faces the charge within 60°.
                        // Charging +Z into normal (0,0,-1) gives 1 and stops, while a wall hit at
                        // 70° gives about 0.34 and the charge continues.
                        if (!_shouldDeaccelerate && !hitStabilityReport.IsStable && Vector3.Dot(-hitNormal, _chargeVelocity.normalized) > 0.5f)
                        {
                            _shouldBeStopped = true;
                            _shouldDeaccelerate = true;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Uses the same tests as OnMovementHit, but Default clears the wall-jump flag while
        /// storing the normal, and Charging starts falling without the one-time stop.
        /// </summary>
        public void HandleMovementHitReset(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
                        {
                            _canWallJump = false;
                            _wallJumpNormal = hitNormal;
                        }
                        break;
                    }

                case CharacterState.Charging:
                    {
                        if (!_shouldDeaccelerate && !hitStabilityReport.IsStable && Vector3.Dot(-hitNormal, _chargeVelocity.normalized) > 0.5f)
                        {
                            _shouldBeStopped = false;
                            _shouldDeaccelerate = true;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Ignored colliders are skipped by ground probing.
        /// </summary>
        public bool CanGroundProbeHit(Collider hitCollider)
        {
            if (IgnoredColliders.Contains(hitCollider))
            {
                return false;
            }

            return true;
        }

        public bool IsColliderAlwaysValid(Collider hitCollider)
        {
            if (IgnoredColliders.Contains(hitCollider))
            {
                return true;
            }

            return true;
        }

        public bool IsColliderBlockedForCharacter(Collider hitCollider)
        {
            if (IgnoredColliders.Contains(hitCollider))
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Ignored colliders are excluded from collision.
        /// </summary>
        public override bool IsColliderValidForCollisions(Collider coll)
        {
            if (IgnoredColliders.Contains(coll))
            {
                return false;
            }

            return true;
        }

        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
        { }

        public override void PostGroundingUpdate(float deltaTime)
        { }

        /// <summary>
        /// Charge timers advance here, before movement, and the stop timer counts only once
        /// deceleration has begun.
        /// </summary>
        public override void BeforeCharacterUpdate(float deltaTime)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        break;
                    }
                case CharacterState.Charging:
                    {
                        // Update times
                        _timeSinceStartedCharge += deltaTime;
                        if (_shouldDeaccelerate)
                        {
                            _timeSinceStopped += deltaTime;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets the same entry values as OnStateEnter; TransitionToStateDirect uses it.
        /// </summary>
        public void ApplyStateEntryValues(CharacterState state, CharacterState fromState)
        {
            switch (state)
            {
                case CharacterState.Default:
                    {
                        break;
                    }
                case CharacterState.Charging:
                    {
                        _chargeVelocity = CharacterMotor.CharacterForward * ChargeSpeed;
                        _shouldDeaccelerate = false;
                        _timeSinceStartedCharge = 0f;
                        _timeSinceStopped = 0f;
                        break;
                    }
            }
        }

        /// <summary>
        /// Same as AddVelocity, but reads the state through GetCurrentState.
        /// </summary>
        public void AddPendingVelocityChecked(Vector3 velocity)
        {
            CharacterState currentState = GetCurrentState();
            switch (currentState)
            {
                case CharacterState.Default:
                    {
                        _internalVelocityAdd += velocity;
                        break;
                    }
            }
        }

        // Rotation
        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        // Zero look input or zero sharpness keeps the current facing. Otherwise
                        // the forward swings toward the look direction by 1 − e^(−sharpness·dt) of
                        // the angle.
                        if (_lookInputVector != Vector3.zero && OrientationSharpness > 0f)
                        {
                            // Smoothly interpolate from current to target look direction
                            Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1 - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;

                            // Set the current rotation (which will be used by the KinematicCharacterMotor)
                            currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
                        }

                        Vector3 currentUp = (currentRotation * Vector3.up);
                        // The gravity alignment is applied after the look rotation. With Gravity
                        // (0,-30,0) the target up is (0,1,0), and the rotation from the current up
                        // to it is prepended.
                        if (OrientTowardsGravity)
                        {
                            // Rotate from current up to invert gravity
                            currentRotation = Quaternion.FromToRotation(currentUp, -Gravity) * currentRotation;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs after the character has moved. Default expires stale jump requests, resets jump
        /// flags on jumpable ground and retries uncrouching; Charging checks the time limit and the
        /// return to Default.
        /// </summary>
        public override void AfterCharacterUpdate(float deltaTime)
        {
            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        // Handle jumping pre-ground grace period
                        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
                        {
                            _jumpRequested = false;
                        }

                        // Handle jumping while sliding
                        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                        {
                            // If we're on a ground surface, reset jumping values
                            if (!_jumpedThisFrame)
                            {
                                _doubleJumpConsumed = false;
                                _jumpConsumed = false;
                            }
                            _timeSinceLastAbleToJump = 0f;
                        }
                        else
                        {
                            // Keep track of time since we were last able to jump (for grace period)
                            _timeSinceLastAbleToJump += deltaTime;
                        }

                        // Handle uncrouching
                        if (_isCrouching && !_shouldBeCrouching)
                        {
                            // Do an overlap test with the character's standing height to see if there are any obstructions
                            CharacterMotor.SetCapsuleDimensions(0.5f, 2f, 1f);
                            if (CharacterMotor.CharacterOverlap(CharacterMotor.TransientPosition, CharacterMotor.TransientRotation, _probedColliders, CharacterMotor.CollidableLayers, QueryTriggerInteraction.Ignore, 0f) > 0)
                            {
                                // If obstructions, just stick to crouching dimensions
                                CharacterMotor.SetCapsuleDimensions(0.5f, 1f, 0.5f);
                            }
                            else
                            {
                                // If no obstructions, uncrouch
                                MeshRoot.localScale = new Vector3(1f, 1f, 1f);
                                _isCrouching = false;
                            }
                        }
                        break;
                    }
                case CharacterState.Charging:
                    {
                        // Automatically stop if enough time has passed
                        if (!_shouldDeaccelerate && _timeSinceStartedCharge > MaxChargeTime)
                        {
                            _shouldBeStopped = true;
                            _shouldDeaccelerate = true;
                        }

                        // Automatically transition to default state after exiting full stop
                        if (_timeSinceStopped > StoppedTime)
                        {
                            TransitionToState(CharacterState.Default);
                        }
                        break;
                    }
            }
        }

        // Input
        public void SetInputs(ref CharacterInputState inputs)
        {
            // Handle state transition from input
            if (inputs.ChargingDown)
            {
                // Because Charging is entered first, the switch below skips the Default case.
                // Move, look, jump and crouch input in the same call is dropped, and the last move
                // vector stays stored.
                TransitionToState(CharacterState.Charging);
            }

            // Clamp input
            Vector3 moveInputVector = Vector3.ClampMagnitude(new Vector3(inputs.MoveAxisRight, 0f, inputs.MoveAxisForward), 1f);

            // Calculate camera direction and rotation on the character plane
            Vector3 cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.forward, CharacterMotor.CharacterUp).normalized;
            // A camera looking straight up or down projects to zero, so its up axis supplies the
            // planar direction instead.
            if (cameraPlanarDirection.sqrMagnitude == 0f)
            {
                cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.up, CharacterMotor.CharacterUp).normalized;
            }
            // Clamped input such as (1,0,1), which becomes about (0.707,0,0.707), is rotated by
            // this into world space below.
            Quaternion cameraPlanarRotation = Quaternion.LookRotation(cameraPlanarDirection, CharacterMotor.CharacterUp);

            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        // Move and look inputs
                        _moveInputVector = cameraPlanarRotation * moveInputVector;
                        _lookInputVector = cameraPlanarDirection;

                        // Jumping input
                        if (inputs.JumpDown)
                        {
                            // The pre-grounding grace timer counts from the press.
                            _timeSinceJumpRequested = 0f;
                            _jumpRequested = true;
                        }

                        // Crouching input
                        if (inputs.CrouchDown)
                        {
                            _shouldBeCrouching = true;

                            // Crouching shrinks the capsule and halves the mesh height at once.
                            // Standing up is deferred to the timer pass, which first checks for
                            // room.
                            if (!_isCrouching)
                            {
                                _isCrouching = true;
                                CharacterMotor.SetCapsuleDimensions(0.5f, 1f, 0.5f);
                                MeshRoot.localScale = new Vector3(1f, 0.5f, 1f);
                            }
                        }
                        else if (inputs.CrouchUp)
                        {
                            // Releasing crouch only records the intent to stand.
                            _shouldBeCrouching = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs the same steps as UpdateVelocity, reading the state through GetCurrentState.
        /// </summary>
        public void ApplyVelocityUpdate(ref Vector3 currentVelocity, float deltaTime)
        {
            switch (GetCurrentState())
            {
                case CharacterState.Default:
                    {
                        Vector3 targetMovementVelocity = Vector3.zero;
                        if (CharacterMotor.GroundingStatus.IsStableOnGround)
                        {
                            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;

                            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;

                            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1f - Mathf.Exp(-StableMovementSharpness * deltaTime));
                        }
                        else
                        {
                            if (_moveInputVector.sqrMagnitude > 0f)
                            {
                                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;

                                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                                {
                                    Vector3 obstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, obstructionNormal);
                                }

                                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
                            }

                            currentVelocity += Gravity * deltaTime;
                            currentVelocity *= (1f / (1f + (Drag * deltaTime)));
                        }

                        _jumpedThisFrame = false;
                        _timeSinceJumpRequested += deltaTime;
                        if (_jumpRequested)
                        {
                            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
                            {
                                CharacterMotor.ForceUnground();
                                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                                _jumpRequested = false;
                                _doubleJumpConsumed = true;
                                _jumpedThisFrame = true;
                            }

                            if (_canWallJump || (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround) || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
                            {
                                Vector3 jumpDirection = CharacterMotor.CharacterUp;
                                if (_canWallJump)
                                {
                                    jumpDirection = _wallJumpNormal;
                                }
                                else if (CharacterMotor.GroundingStatus.FoundAnyGround && !CharacterMotor.GroundingStatus.IsStableOnGround)
                                {
                                    jumpDirection = CharacterMotor.GroundingStatus.GroundNormal;
                                }

                                CharacterMotor.ForceUnground();
                                currentVelocity += (jumpDirection * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                                _jumpRequested = false;
                                _jumpConsumed = true;
                                _jumpedThisFrame = true;
                            }
                        }
                        // The wall-jump chance is cleared on every Default update here as well.
                        _canWallJump = false;

                        if (_internalVelocityAdd.sqrMagnitude > 0f)
                        {
                            currentVelocity += _internalVelocityAdd;
                            _internalVelocityAdd = Vector3.zero;
                        }
                        break;
                    }
                case CharacterState.Charging:
                    {
                        if (_shouldBeStopped)
                        {
                            currentVelocity = Vector3.zero;
                            _shouldBeStopped = false;
                        }

                        if (_shouldDeaccelerate)
                        {
                            currentVelocity += Gravity * deltaTime;
                        }
                        else
                        {
                            currentVelocity = _chargeVelocity;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs the same steps as SetInputs, but the charge transition goes through
        /// TransitionToStateDirect.
        /// </summary>
        public void ApplyPlayerInputs(ref CharacterInputState inputs)
        {
            if (inputs.ChargingDown)
            {
                TransitionToStateDirect(CharacterState.Charging);
            }

            Vector3 moveInputVector = Vector3.ClampMagnitude(new Vector3(inputs.MoveAxisRight, 0f, inputs.MoveAxisForward), 1f);

            Vector3 cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.forward, CharacterMotor.CharacterUp).normalized;
            if (cameraPlanarDirection.sqrMagnitude == 0f)
            {
                cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.up, CharacterMotor.CharacterUp).normalized;
            }
            Quaternion cameraPlanarRotation = Quaternion.LookRotation(cameraPlanarDirection, CharacterMotor.CharacterUp);

            switch (CurrentState)
            {
                case CharacterState.Default:
                    {
                        _moveInputVector = cameraPlanarRotation * moveInputVector;
                        _lookInputVector = cameraPlanarDirection;

                        if (inputs.JumpDown)
                        {
                            _timeSinceJumpRequested = 0f;
                            _jumpRequested = true;
                        }

                        if (inputs.CrouchDown)
                        {
                            _shouldBeCrouching = true;

                            if (!_isCrouching)
                            {
                                _isCrouching = true;
                                CharacterMotor.SetCapsuleDimensions(0.5f, 1f, 0.5f);
                                MeshRoot.localScale = new Vector3(1f, 0.5f, 1f);
                            }
                        }
                        else if (inputs.CrouchUp)
                        {
                            _shouldBeCrouching = false;
                        }
                        break;
                    }
            }
        }

        // State management

        public void TransitionToStateDirect(CharacterState newState)
        {
            // Keeps the order of TransitionToState: exit, then set the state, then apply the entry
            // values.
            CharacterState tmpInitialState = CurrentState;
            OnStateExit(tmpInitialState, newState);
            SetCurrentState(newState);
            ApplyStateEntryValues(newState, tmpInitialState);
        }

        /// <summary>
        /// Another Default-only velocity queue into the same accumulator; Charging drops the value.
        /// </summary>
        public void AddPendingVelocity(Vector3 velocity)
        {
            CharacterState currentState = GetCurrentState();
            switch (currentState)
            {
                case CharacterState.Default:
                    {
                        _internalVelocityAdd += velocity;
                        break;
                    }
            }
        }

        private void SetCurrentState(CharacterState state)
        {
            CurrentState = state;
        }

        public CharacterState GetCurrentState()
        {
            return CurrentState;
        }
    }
}
