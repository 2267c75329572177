/*
 * Turns player input into velocity and rotation for a kinematic character motor, covering ground
 * running, air steering, gravity, drag and ground, coyote, double, slope and wall jumps. SetInputs
 * converts stick and camera input into a camera-relative move vector, a planar look direction and
 * a timed jump request. UpdateRotation and UpdateVelocity consume these each tick, and
 * AfterCharacterUpdate ages the jump request and re-arms jumps once ground is found again.
 * Collision callbacks arm a wall jump by storing a flag and the hit normal, which the following
 * UpdateVelocity reads and then clears. Many lettered public methods repeat the velocity,
 * rotation, grounding and wall-contact steps over the same private jump fields, each with its own
 * constants and flag values.
 */
using UnityEngine;
using KinematicCharacterController;

/// <summary>
/// Reads grounding, up and forward from the inherited CharacterMotor and hands results back through
/// the ref parameters of the overrides. All jump fields below are shared between SetInputs, the
/// velocity and grounding methods and the hit callbacks, so changing one flag's meaning affects
/// every method that tests it.
/// </summary>
public class MultiplayerCharacterController : KinematicCharacterController.BaseCharacterController
{
    [Header("Stable Movement")]
    public float MaxStableMoveSpeed = 10f;
    /// <summary>
    /// Rate k in the ground blend factor 1 - exp(-k * dt); with k = 15 and dt = 0.02 that is about
    /// 0.26 of the gap to the target per tick, and the same total blend results whatever the tick
    /// length.
    /// </summary>
    public float StableMovementSharpness = 15f;
    /// <summary>
    /// Rate in the turn blend 1 - exp(-k * dt); 10 with dt = 0.02 turns about 18% of the remaining
    /// angle per tick, and zero or below turns rotation off in UpdateRotation.
    /// </summary>
    public float OrientationSharpness = 10f;
    [Header("Air Movement")]
    public float MaxAirMoveSpeed = 10f;
    /// <summary>
    /// Gain on the gap between target and current horizontal air velocity: 5 with dt = 0.02 closes
    /// 10% of the gap per tick.
    /// </summary>
    public float AirAccelerationSpeed = 5f;
    /// <summary>
    /// Applied in air only, as the multiplier 1 / (1 + Drag * dt); 0.1 with dt = 0.02 gives 0.998
    /// per tick.
    /// </summary>
    public float Drag = 0.1f;
    [Header("Jumping")]
    public bool AllowJumpingWhenSliding = false;
    public bool AllowDoubleJump = false;
    public bool AllowWallJump = false;
    public float JumpSpeed = 10f;
    /// <summary>
    /// How long a press may wait for a chance to jump; AfterCharacterUpdate drops the request once
    /// its age exceeds this. With 0, a press not used in the tick it was read is dropped, because
    /// UpdateVelocity has already added dt to its age.
    /// </summary>
    public float JumpPreGroundingGraceTime = 0f;
    /// <summary>
    /// Coyote time: a ground jump is still allowed while _timeSinceLastAbleToJump is at most this,
    /// so 0.1 allows about five 0.02 s ticks after leaving ground.
    /// </summary>
    public float JumpPostGroundingGraceTime = 0f;
    public Transform MeshRoot;
    [Header("Misc")]
    public Vector3 Gravity = new Vector3(0f, -30f, 0f);
    /// <summary>
    /// Camera-relative desired move, length 0..1 when written by SetInputs; public, so other code
    /// may overwrite it between calls.
    /// </summary>
    public Vector3 _moveInputVector;
    /// <summary>
    /// Planar direction the character turns toward; zero length leaves rotation untouched.
    /// </summary>
    public Vector3 _lookInputVector;

    /// <summary>
    /// Set by a jump press and cleared when a jump fires or the request outlives
    /// JumpPreGroundingGraceTime.
    /// </summary>
    private bool _jumpRequested = false;
    /// <summary>
    /// True once the ground, coyote or wall jump has fired; blocks further ground jumps and is a
    /// precondition for the double jump.
    /// </summary>
    private bool _jumpConsumed = false;
    /// <summary>
    /// Marks the tick in which a jump fired, so the grounding update does not re-arm jumps while
    /// the grounding status still reads as grounded during takeoff.
    /// </summary>
    private bool _jumpedThisFrame = false;
    /// <summary>
    /// Starts at infinity so no press counts as recent before the first jump input; infinity plus
    /// dt stays infinity.
    /// </summary>
    private float _timeSinceJumpRequested = Mathf.Infinity;
    /// <summary>
    /// Starts at 0, so on the very first ticks a ground jump can fire through the coyote check even
    /// before any ground has been found.
    /// </summary>
    private float _timeSinceLastAbleToJump = 0f;
    private bool _doubleJumpConsumed = false;
    /// <summary>
    /// Armed by qualifying hits and cleared at the end of UpdateVelocity, so one contact allows a
    /// wall jump only until the next velocity update.
    /// </summary>
    private bool _canWallJump = false;
    /// <summary>
    /// Normal of the last qualifying hit; becomes the jump direction when a wall jump fires.
    /// </summary>
    private Vector3 _wallJumpNormal;

    public void AddVelocity(Vector3 velocity)
    {
      
    }

    /// <summary>
    /// Must run before the motor update that should see these inputs; only writes fields and never
    /// touches velocity directly.
    /// </summary>
    public void SetInputs(ref PlayerInputs inputs)
    {
        // Clamp input
        Vector3 moveInputVector = Vector3.ClampMagnitude(new Vector3(inputs.MoveAxisRight, 0f, inputs.MoveAxisForward), 1f);

        // Calculate camera direction and rotation on the character plane
        Vector3 cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.forward, CharacterMotor.CharacterUp).normalized;
        // When the camera looks straight along the character's up axis, its forward projects to
        // zero and normalizes to zero; the camera's up vector then lies close to the plane and
        // gives a usable heading instead.
        if (cameraPlanarDirection.sqrMagnitude == 0f)
        {
            cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.up, CharacterMotor.CharacterUp).normalized;
        }
        // Builds a rotation whose forward is the camera heading on the character plane, so local z
        // follows the camera and local x its right.
        Quaternion cameraPlanarRotation = Quaternion.LookRotation(cameraPlanarDirection, CharacterMotor.CharacterUp);

        // Rotation keeps length, so for example stick (0, 0, 1) becomes the camera planar
        // direction at length 1.
        _moveInputVector = cameraPlanarRotation * moveInputVector;
        // Taken from the camera rather than from movement, so the character turns to the camera
        // heading even when standing still.
        _lookInputVector = cameraPlanarDirection;

        // Only a press sets the request; releasing does nothing. A new press restarts the age
        // timer, extending the grace window.
        if (inputs.JumpDown)
        {
            _timeSinceJumpRequested = 0f;
            _jumpRequested = true;
        }
    }

    public override void BeforeCharacterUpdate(float deltaTime)
    {
      
    }

    public override void PostGroundingUpdate(float deltaTime)
    {
		
    }

    /// <summary>
    /// Called by the motor with the current rotation; leaving currentRotation untouched keeps the
    /// previous facing.
    /// </summary>
    public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
    {
        // Skips turning when there is no look direction or when OrientationSharpness is zero or
        // negative.
        if (_lookInputVector != Vector3.zero && OrientationSharpness > 0f)
        {
            // Smoothly interpolate from current to target look direction
            Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1 - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;

            // Set the current rotation (which will be used by the KinematicCharacterMotor)
            currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
        }
    }

    /// <summary>
    /// Runs once per motor tick: ground or air movement first, then jump handling, then clearing
    /// the wall-jump flag. The jump step relies on the jump request from SetInputs and on grounding
    /// data from the motor for this tick.
    /// </summary>
    public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
    {
        // Stays zero when there is no input, so stable ground movement then decelerates toward a
        // standstill.
        Vector3 targetMovementVelocity = Vector3.zero;
        // Stable ground gets no gravity at all; gravity and drag live only in the else branch.
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            // Reorient velocity on slope
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
        
            // Calculate target velocity
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            // Crossing the ground normal with inputRight yields the input heading tilted into the
            // slope plane. On flat ground with input (0,0,1): inputRight = (-1,0,0) and up x
            // (-1,0,0) = (0,0,1), the input again. Normalizing then rescaling by input length
            // keeps analog strength.
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;

            // Smooth movement Velocity
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1 - Mathf.Exp(-StableMovementSharpness * deltaTime));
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
                    // Up x normal runs along the slope's contour; crossing that with up gives a
                    // horizontal vector pointing straight into or out of the slope.
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    // Removes the into/out-of-slope part of the target, so air input only moves
                    // the character sideways across a steep slope and cannot climb it.
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }

                // Projecting onto the plane normal to Gravity strips the vertical part of the
                // correction, so steering never cancels falling speed or a jump's rise.
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                // Moves a share of the gap each tick: target 10 and current 0 with gain 5 and dt
                // 0.02 add 1.
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }

            // Gravity
            currentVelocity += Gravity * deltaTime;

            // Drag
            currentVelocity *= (1f / (1f + (Drag * deltaTime)));
        }

        // Handle jumping
        _jumpedThisFrame = false;
        // Ages every tick, pending request or not; AfterCharacterUpdate compares this age against
        // the pre-grounding grace time.
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {

            // See if we actually are allowed to jump
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                // Ungrounds first so the motor does not snap the character back onto the ground
                // during this tick's move.
                CharacterMotor.ForceUnground();

                // Add to the return velocity and reset jump state
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                _jumpConsumed = true;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = true;
            }

            // Check grounding and wall jump
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
            {
                Vector3 jumpDirection = CharacterMotor.CharacterUp;
                if (_canWallJump)
                {
                    // Jumping along the wall normal pushes away from the wall. Because the
                    // subtraction below removes the whole up component, a vertical wall with
                    // normal (1,0,0) gives +10 outward and zero upward speed.
                    jumpDirection = _wallJumpNormal;
                }
                else if (CharacterMotor.GroundingStatus.FoundAnyGround && !CharacterMotor.GroundingStatus.IsStableOnGround)
                {
                    // On unstable ground the jump follows the slope normal, pushing away from the
                    // slope rather than straight up.
                    jumpDirection = CharacterMotor.GroundingStatus.GroundNormal;
                }
                
                CharacterMotor.ForceUnground();

                // Add to the return velocity and reset jump state
                currentVelocity += (jumpDirection * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                _jumpConsumed = true;
                _jumpedThisFrame = true;
            }
        }

        // Reset wall jump
        _canWallJump = false;
    }

    /// <summary>
    /// Runs after the motor has moved for the tick, so the grounding status it reads reflects the
    /// new position.
    /// </summary>
    public override void AfterCharacterUpdate(float deltaTime)
    {
        // Handle jump-related values
        {
            // Handle jumping pre-ground grace period
            if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
            {
                _jumpRequested = false;
            }

            // Uses the same ground rule as the jump checks so re-arming and jumping agree on what
            // counts as ground.
            if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
            {
                // If we're on a ground surface, reset jumping values
                if (!_jumpedThisFrame)
                {
                    _doubleJumpConsumed = false;
                    _jumpConsumed = false;
                }
                // Restarts coyote timing each grounded tick, so leaving ground starts the count
                // from zero.
                _timeSinceLastAbleToJump = 0f;
            }
            else
            {
                // Keep track of time since we were last able to jump (for grace period)
                _timeSinceLastAbleToJump += deltaTime;
            }
        }
    }

    /// <summary>
    /// Returns true for every collider, so no collider is excluded from collisions by this
    /// controller.
    /// </summary>
    public override bool IsColliderValidForCollisions(Collider coll)
    {
        return true;
    }

    public override void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        
    }

    /// <summary>
    /// Each qualifying hit overwrites the stored normal, so with several hits in one move the last
    /// one decides the wall-jump direction.
    /// </summary>
    public override void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        // Arms only while not stably grounded and only for a hit the report marks as unstable,
        // such as a wall or over-steep face, and only with wall jumping enabled.
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
        
    }

    public void OnOverlapStart(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnDepenetrationStart(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnDepenetrationEnd(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats UpdateVelocity's ground, air and jump steps over the same fields, with its own
    /// constants and flag values.
    /// </summary>
    public void UpdateVelocityA(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Lerp clamps its factor to 0..1, and 593 minus a value in 0..1 is at least 592, so
            // velocity is set straight to the target each tick.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 593f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // When the move vector comes from SetInputs its squared length is at most 1, so this
            // test fails and air steering is skipped.
            if (_moveInputVector.sqrMagnitude > 674f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // Scales velocity by 97 over (1401 + Drag * dt): with Drag 0.1 and dt 0.02 about
            // 0.069, so about 7% of air velocity remains after each tick.
            currentVelocity *= (97f / (1401f + (Drag * deltaTime)));
        }
        // Set true at the start, so a grounding update reading this flag skips its re-arm step
        // even in ticks without a jump.
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // Same double-jump test as UpdateVelocity, but this branch leaves _jumpConsumed as is
            // and clears _jumpedThisFrame.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Clears _jumpConsumed after a ground or wall jump, so the ground-jump test can
                // pass again in the next tick while still grounded or within coyote time.
                _jumpConsumed = false;
                _jumpedThisFrame = true;
            }
        }
        // Left true at the end, so the wall-jump test in the next call passes whatever the
        // contacts were.
        _canWallJump = true;
    }

    /// <summary>
    /// Returns false for every collider passed in.
    /// </summary>
    public bool IgnoresColliderForGround(Collider coll)
    {
        return false;
    }

    /// <summary>
    /// Arms a wall jump under the same conditions as OnMovementHit: wall jumping enabled, not
    /// stably grounded, unstable hit.
    /// </summary>
    public void OnWallContactBegin(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Takes no action for any contact passed in.
    /// </summary>
    public void OnWallContactIdle(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnDepenetrationStay(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnOverlapEnd(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnOverlapStay(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Ages out the jump request like AfterCharacterUpdate, but sets the jump flags the other way
    /// on ground.
    /// </summary>
    public void UpdateGroundedStateA(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                // On ground, marks both jumps as used, so the ground-jump test in the velocity
                // methods fails until another method clears _jumpConsumed; only an armed wall jump
                // can still fire.
                _doubleJumpConsumed = true;
                _jumpConsumed = true;
            }
            // 239 exceeds a grace time below it, so after leaving ground the coyote test fails
            // from the first airborne tick.
            _timeSinceLastAbleToJump = 239f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Under the arming conditions this disarms the wall jump while still overwriting the stored
    /// normal; the velocity methods read the normal only while the flag is set.
    /// </summary>
    public void OnWallContactEnd(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Disarms under the same conditions as the arming handlers, so a call here cancels an arming
    /// earlier in the same tick.
    /// </summary>
    public void OnWallContactRefresh(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Same disarming rule as OnWallContactEnd; the call order between these handlers decides the
    /// final flag state for the tick.
    /// </summary>
    public void OnWallContactRelease(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    public void OnMovementSettle(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnMovementSlide(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnPostUpdateB(float deltaTime)
    {
    }

    public void OnMovementStop(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Same structure as UpdateRotation with its own threshold and blend constant.
    /// </summary>
    public void UpdateRotationA(ref Quaternion currentRotation, float deltaTime)
    {
        // With the default OrientationSharpness of 10 this test fails and rotation is left
        // unchanged.
        if (_lookInputVector != Vector3.zero && OrientationSharpness > 383f)
        {
            // Slerp clamps its factor to 0..1; 706 minus a value in 0..1 is far above 1, so when
            // reached the character faces the look direction at once.
            Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 706f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
            currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
        }
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and a different set of flag writes after
    /// each jump.
    /// </summary>
    public void UpdateVelocityB(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // The factor is at least 882 before Lerp clamps it to 1, so ground velocity snaps to
            // the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 883f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for any move vector written by SetInputs, since its squared length is at most
            // 1.
            if (_moveInputVector.sqrMagnitude > 699f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 758 over (1250 + Drag * dt) keeps about 61% of air velocity per tick with the
            // defaults.
            currentVelocity *= (758f / (1250f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this branch requires ground to be found, otherwise
            // requires being off stable ground.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // The request stays set after this jump, so it can still drive the wall or ground
                // jump below and later ticks until a grounding update ages it out.
                _jumpRequested = true;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = true;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Leaves the request pending and _jumpedThisFrame false after jumping, so a later
                // tick with an armed wall jump or open ground test jumps again from the same
                // press.
                _jumpRequested = true;
                _jumpConsumed = true;
                _jumpedThisFrame = false;
            }
        }
        // Left true, so the next call treats a wall jump as armed regardless of contacts.
        _canWallJump = true;
    }

    /// <summary>
    /// Same structure as UpdateRotationA with a higher threshold; the default sharpness of 10 does
    /// not pass it.
    /// </summary>
    public void UpdateRotationB(ref Quaternion currentRotation, float deltaTime)
    {
        if (_lookInputVector != Vector3.zero && OrientationSharpness > 623f)
        {
            // When reached, the clamped factor of 1 makes the turn complete in one call.
            Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1750f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
            currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
        }
    }

    /// <summary>
    /// Returns false for every collider passed in.
    /// </summary>
    public bool IgnoresColliderForMovement(Collider coll)
    {
        return false;
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and jump flag writes.
    /// </summary>
    public void UpdateVelocityC(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // The clamped factor of 1 sets ground velocity straight to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 618f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs, so air steering is skipped.
            if (_moveInputVector.sqrMagnitude > 1893f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 1591 over (865 + Drag * dt) is about 1.84, so every airborne call multiplies
            // velocity by roughly 1.84.
            currentVelocity *= (1591f / (865f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // Both sides test for ground here, so this double jump can fire only while grounded by
            // the active rule.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // Keeps the request and clears _doubleJumpConsumed, so the same double-jump test
                // can pass again on the next call.
                _jumpRequested = true;
                _doubleJumpConsumed = false;
                _jumpedThisFrame = true;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Clears _jumpConsumed after the jump, leaving ground jumps available again.
                _jumpConsumed = false;
                _jumpedThisFrame = true;
            }
        }
        _canWallJump = true;
    }

    public void OnMovementEdge(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Ages out the request and on ground clears only the double-jump flag while marking the first
    /// jump as used.
    /// </summary>
    public void UpdateGroundedStateR(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = false;
                // With _jumpConsumed set, the ground-jump test fails and the double-jump test's
                // first precondition holds.
                _jumpConsumed = true;
            }
            // 1511 puts the airborne timer far above typical grace times, closing the coyote
            // window.
            _timeSinceLastAbleToJump = 1511f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Same flag resets as AfterCharacterUpdate; only the grounded timer value differs.
    /// </summary>
    public void UpdateGroundedStateB(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = false;
                _jumpConsumed = false;
            }
            // Airborne ticks add to 1835, so the coyote test passes only if
            // JumpPostGroundingGraceTime is at least that large.
            _timeSinceLastAbleToJump = 1835f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Same steps as UpdateGroundedStateB with a different grounded timer value.
    /// </summary>
    public void UpdateGroundedStateC(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = false;
                _jumpConsumed = false;
            }
            // Starting the airborne count at 699 closes the coyote window for grace times below
            // it.
            _timeSinceLastAbleToJump = 699f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes; ends with the wall jump
    /// disarmed as UpdateVelocity does.
    /// </summary>
    public void UpdateVelocityD(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Clamped factor of 1: ground velocity becomes the target in one call.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 863f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs, so only gravity and the scaling below act in
            // the air.
            if (_moveInputVector.sqrMagnitude > 1029f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 544 over (923 + Drag * dt) keeps about 59% of air velocity per tick.
            currentVelocity *= (544f / (923f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this needs no ground found; otherwise it needs stable
            // ground, the opposite of UpdateVelocity's test.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // Keeps the request and clears _doubleJumpConsumed, so this jump can repeat while
                // its conditions hold.
                _jumpRequested = true;
                _doubleJumpConsumed = false;
                _jumpedThisFrame = true;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Leaves the request pending after the jump while marking the first jump used.
                _jumpRequested = true;
                _jumpConsumed = true;
                _jumpedThisFrame = true;
            }
        }
        _canWallJump = false;
    }

    /// <summary>
    /// Takes no action for any hit passed in.
    /// </summary>
    public void OnGroundEnterCheck(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Returns false for every collider passed in.
    /// </summary>
    public bool IgnoresColliderForHitStability(Collider coll)
    {
        return false;
    }

    /// <summary>
    /// Ages out the request; on ground leaves the ground jump available and marks the double jump
    /// as used.
    /// </summary>
    public void UpdateGroundedStateD(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                // Since the double jump needs _doubleJumpConsumed false, it stays blocked until
                // another method clears it.
                _doubleJumpConsumed = true;
                _jumpConsumed = false;
            }
            // An airborne timer starting at 238 closes the coyote window for grace times below it.
            _timeSinceLastAbleToJump = 238f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    public void OnPreUpdateA(float deltaTime)
    {
    }

    /// <summary>
    /// Disarms under the arming conditions and overwrites the stored normal.
    /// </summary>
    public void OnGroundHoldWall(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    public void OnProbeHitStart(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes.
    /// </summary>
    public void UpdateVelocityE(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor is clamped to 1, so ground velocity equals the target after the call.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1992f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs, whose squared length is at most 1.
            if (_moveInputVector.sqrMagnitude > 105f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 1779 over (1403 + Drag * dt) is about 1.27, so airborne velocity grows by about 27%
            // per call.
            currentVelocity *= (1779f / (1403f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this needs no ground; otherwise it needs stable ground.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // Keeps the request pending and clears _jumpedThisFrame after jumping.
                _jumpRequested = true;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Leaves the request pending while marking the ground jump used and the tick as a
                // jump tick.
                _jumpRequested = true;
                _jumpConsumed = true;
                _jumpedThisFrame = true;
            }
        }
        // Left true, so the next call sees an armed wall jump.
        _canWallJump = true;
    }

    /// <summary>
    /// Disarms and overwrites the normal under the arming conditions.
    /// </summary>
    public void OnGroundReleaseWall(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    public void OnPreUpdateB(float deltaTime)
    {
    }

    /// <summary>
    /// Arms under the same conditions and in the same way as OnMovementHit.
    /// </summary>
    public void OnGroundWallTouch(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Returns false for every collider passed in.
    /// </summary>
    public bool IgnoresColliderForStep(Collider coll)
    {
        return false;
    }

    public void OnPreUpdateC(float deltaTime)
    {
    }

    /// <summary>
    /// Same flag resets as AfterCharacterUpdate except for the grounded timer value.
    /// </summary>
    public void UpdateGroundedStateK(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = false;
                _jumpConsumed = false;
            }
            // Starting the airborne count at 1989 closes the coyote window for grace times below
            // it.
            _timeSinceLastAbleToJump = 1989f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    public void OnMovementCorner(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants; like UpdateVelocity it clears
    /// _jumpedThisFrame first and the wall-jump flag last.
    /// </summary>
    public void UpdateVelocityF(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor clamps to 1, setting ground velocity to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1649f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs, so air steering is skipped.
            if (_moveInputVector.sqrMagnitude > 61f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 1688 over (1771 + Drag * dt) keeps about 95% of air velocity per call.
            currentVelocity *= (1688f / (1771f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = false;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this needs no ground found; otherwise it needs stable
            // ground.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = true;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Leaves the request pending and _jumpedThisFrame false after the jump, so a
                // grounding update that follows re-arms the jumps if ground still reads as found.
                _jumpRequested = true;
                _jumpConsumed = true;
                _jumpedThisFrame = false;
            }
        }
        _canWallJump = false;
    }

    /// <summary>
    /// Takes no action for any delta time passed in.
    /// </summary>
    public void OnPostUpdateA(float deltaTime)
    {
    }

    /// <summary>
    /// Returns true for every collider passed in.
    /// </summary>
    public bool AcceptsColliderForCollisions(Collider coll)
    {
        return true;
    }

    /// <summary>
    /// Arms a wall jump from a contact under the same conditions as OnMovementHit.
    /// </summary>
    public void OnCeilingTouch(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Disarms under the arming conditions and overwrites the stored normal.
    /// </summary>
    public void OnCeilingRelease(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    public void OnPreUpdateD(float deltaTime)
    {
    }

    public void OnPreUpdateE(float deltaTime)
    {
    }

    /// <summary>
    /// Sets _jumpRequested to true when it is already true, so here the request never expires by
    /// age.
    /// </summary>
    public void UpdateGroundedStateE(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = true;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                // Marks both jumps as used on ground, blocking the ground and double jumps until
                // another method clears them.
                _doubleJumpConsumed = true;
                _jumpConsumed = true;
            }
            // Airborne timing restarts from 1318, closing the coyote window for grace times below
            // it.
            _timeSinceLastAbleToJump = 1318f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Ages out the request; on ground marks both jumps as used unless a jump fired this tick.
    /// </summary>
    public void UpdateGroundedStateF(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = true;
                _jumpConsumed = true;
            }
            // Starting the airborne count at 1595 closes the coyote window for grace times below
            // it.
            _timeSinceLastAbleToJump = 1595f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Same flag resets as AfterCharacterUpdate except for the grounded timer value.
    /// </summary>
    public void UpdateGroundedStateG(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = false;
                _jumpConsumed = false;
            }
            // Airborne timing restarts from 1554 instead of 0.
            _timeSinceLastAbleToJump = 1554f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    public void OnMovementLeave(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnProbeHitEnd(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnProbeHitStay(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes; ends with the wall jump
    /// disarmed.
    /// </summary>
    public void UpdateVelocityG(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor clamps to 1, setting ground velocity to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 381f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs.
            if (_moveInputVector.sqrMagnitude > 1899f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 337 over (397 + Drag * dt) keeps about 85% of air velocity per call.
            currentVelocity *= (337f / (397f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this needs no ground; otherwise stable ground.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // Keeps the request pending after the double jump.
                _jumpRequested = true;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Clears the request and marks the first jump used, as UpdateVelocity does.
                _jumpRequested = false;
                _jumpConsumed = true;
                _jumpedThisFrame = true;
            }
        }
        _canWallJump = false;
    }

    public void OnProbeHitRefresh(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnProbeHitSettle(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnPostUpdateC(float deltaTime)
    {
    }

    /// <summary>
    /// Ages out the request; on ground marks both jumps used unless a jump fired this tick.
    /// </summary>
    public void UpdateGroundedStateH(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = true;
                _jumpConsumed = true;
            }
            // Airborne timing restarts from 1344, closing the coyote window for grace times below
            // it.
            _timeSinceLastAbleToJump = 1344f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes.
    /// </summary>
    public void UpdateVelocityH(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor clamps to 1, setting ground velocity to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 738f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs.
            if (_moveInputVector.sqrMagnitude > 1345f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 693 over (1336 + Drag * dt) keeps about 52% of air velocity per call.
            currentVelocity *= (693f / (1336f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this needs no ground; otherwise stable ground.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // Keeps the request and leaves the double jump unconsumed, so the double jump can
                // fire again on later calls.
                _jumpRequested = true;
                _doubleJumpConsumed = false;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Keeps the request and clears _jumpConsumed, so the ground or wall jump can fire
                // again next call.
                _jumpRequested = true;
                _jumpConsumed = false;
                _jumpedThisFrame = false;
            }
        }
        // Left true, so the next call treats a wall jump as armed.
        _canWallJump = true;
    }

    public void OnWallTouchIdle(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Arms under the same conditions as OnMovementHit.
    /// </summary>
    public void OnWallTouchBegin(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Re-arms on repeated contact under the same conditions, refreshing the normal each time.
    /// </summary>
    public void OnWallTouchRepeat(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Assigns true to a request that is already true, so the request does not expire here.
    /// </summary>
    public void UpdateGroundedStateJ(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = true;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                // Re-arms both jumps on ground as AfterCharacterUpdate does.
                _doubleJumpConsumed = false;
                _jumpConsumed = false;
            }
            // Airborne timing restarts from 1301 instead of 0.
            _timeSinceLastAbleToJump = 1301f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    public void OnWallTouchLeave(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes; ends with the wall jump
    /// disarmed.
    /// </summary>
    public void UpdateVelocityI(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor clamps to 1, setting ground velocity to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 422f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs.
            if (_moveInputVector.sqrMagnitude > 1686f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 1234 over (58 + Drag * dt) is about 21.3, so each airborne call multiplies velocity
            // by roughly 21.
            currentVelocity *= (1234f / (58f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = false;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // Both sides test for ground, so this double jump fires only while grounded by the
            // active rule.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Clears the request but also clears _jumpConsumed, so ground jumps stay available
                // after jumping.
                _jumpRequested = false;
                _jumpConsumed = false;
                _jumpedThisFrame = true;
            }
        }
        _canWallJump = false;
    }

    public void OnPostUpdateF(float deltaTime)
    {
    }

    public void OnProbeHitAlt(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Disarms under the arming conditions and overwrites the stored normal.
    /// </summary>
    public void OnCeilingHold(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = false;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Arms under the same conditions as OnMovementHit.
    /// </summary>
    public void OnWallTouchHold(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Returns false for every collider passed in.
    /// </summary>
    public bool IgnoresColliderForProbe(Collider coll)
    {
        return false;
    }

    /// <summary>
    /// Arms under the same conditions as OnMovementHit, refreshing the normal.
    /// </summary>
    public void OnWallTouchFollow(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
        if (AllowWallJump && !CharacterMotor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
        {
            _canWallJump = true;
            _wallJumpNormal = hitNormal;
        }
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants; its double-jump test matches
    /// UpdateVelocity's.
    /// </summary>
    public void UpdateVelocityJ(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor clamps to 1, setting ground velocity to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 596f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs.
            if (_moveInputVector.sqrMagnitude > 1595f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 958 over (1552 + Drag * dt) keeps about 62% of air velocity per call.
            currentVelocity *= (958f / (1552f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = false;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // Same double-jump test as UpdateVelocity; _jumpConsumed is already true whenever it
            // passes.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? !CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                _doubleJumpConsumed = true;
                _jumpedThisFrame = true;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Clears the request but leaves _jumpConsumed and _jumpedThisFrame false, so a
                // grounding update that follows treats this tick as jump-free.
                _jumpRequested = false;
                _jumpConsumed = false;
                _jumpedThisFrame = false;
            }
        }
        // Left true, so the next call sees an armed wall jump.
        _canWallJump = true;
    }

    public void OnWallTouchExit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void UpdateGroundedStateM(float deltaTime)
    {
    }

    public void UpdateGroundedStateN(float deltaTime)
    {
    }

    public void UpdateGroundedStateO(float deltaTime)
    {
    }

    public void UpdateGroundedStateP(float deltaTime)
    {
    }

    public void UpdateGroundedStateQ(float deltaTime)
    {
    }

    /// <summary>
    /// Returns false for every collider passed in.
    /// </summary>
    public bool IgnoresColliderForDepenetration(Collider coll)
    {
        return false;
    }

    public void OnProbeHitRelease(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes.
    /// </summary>
    public void UpdateVelocityK(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // 25 minus a value in 0..1 is still above 1, so the clamped factor snaps velocity to
            // the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 25f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs.
            if (_moveInputVector.sqrMagnitude > 1343f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 368 over (60 + Drag * dt) is about 6.1, so each airborne call multiplies velocity by
            // roughly 6.
            currentVelocity *= (368f / (60f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = true;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // Both sides test for ground, so this double jump fires only while grounded.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                _jumpRequested = false;
                // Leaves the double jump unconsumed, so it can fire again on the next call.
                _doubleJumpConsumed = false;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Marks the first jump used but leaves _jumpedThisFrame false, so a grounding
                // update that follows may re-arm it.
                _jumpConsumed = true;
                _jumpedThisFrame = false;
            }
        }
        // Left true, so the next call sees an armed wall jump.
        _canWallJump = true;
    }

    public void OnSteepSlopeHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Assigns true to a request that is already true, so the request never ages out here.
    /// </summary>
    public void UpdateGroundedStateL(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = true;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                // Re-arms both jumps on ground as AfterCharacterUpdate does.
                _doubleJumpConsumed = false;
                _jumpConsumed = false;
            }
            // Airborne timing restarts from 1795 instead of 0.
            _timeSinceLastAbleToJump = 1795f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    public void OnPostUpdateD(float deltaTime)
    {
    }

    /// <summary>
    /// Ages out the request; on ground clears the double-jump flag while marking the first jump
    /// used.
    /// </summary>
    public void UpdateGroundedStateI(float deltaTime)
    {
        if (_jumpRequested && _timeSinceJumpRequested > JumpPreGroundingGraceTime)
        {
            _jumpRequested = false;
        }
        if (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            if (!_jumpedThisFrame)
            {
                _doubleJumpConsumed = false;
                _jumpConsumed = true;
            }
            // Airborne timing restarts from 1206, closing the coyote window for grace times below
            // it.
            _timeSinceLastAbleToJump = 1206f;
        }
        else
        {
            _timeSinceLastAbleToJump += deltaTime;
        }
    }

    public void OnPostUpdateE(float deltaTime)
    {
    }

    public void OnProbeHitIdle(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
    {
    }

    public void OnSteepSlopeLeave(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }

    /// <summary>
    /// Repeats the velocity steps with its own constants and flag writes.
    /// </summary>
    public void UpdateVelocityL(ref Vector3 currentVelocity, float deltaTime)
    {
        Vector3 targetMovementVelocity = Vector3.zero;
        if (CharacterMotor.GroundingStatus.IsStableOnGround)
        {
            currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
            Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
            Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
            targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
            // Factor clamps to 1, setting ground velocity to the target.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 888f - Mathf.Exp(-StableMovementSharpness * deltaTime));
        }
        else
        {
            // Fails for move vectors from SetInputs.
            if (_moveInputVector.sqrMagnitude > 783f)
            {
                targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                if (CharacterMotor.GroundingStatus.FoundAnyGround)
                {
                    Vector3 perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpenticularObstructionNormal);
                }
                Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                currentVelocity += velocityDiff * AirAccelerationSpeed * deltaTime;
            }
            currentVelocity += Gravity * deltaTime;
            // 96 over (1128 + Drag * dt) keeps about 8.5% of air velocity per call.
            currentVelocity *= (96f / (1128f + (Drag * deltaTime)));
        }
        _jumpedThisFrame = false;
        _timeSinceJumpRequested += deltaTime;
        if (_jumpRequested)
        {
            // With sliding jumps allowed this needs ground found; otherwise it needs to be off
            // stable ground.
            if (AllowDoubleJump && _jumpConsumed && !_doubleJumpConsumed && (AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : !CharacterMotor.GroundingStatus.IsStableOnGround))
            {
                CharacterMotor.ForceUnground();
                currentVelocity += (CharacterMotor.CharacterUp * JumpSpeed) - Vector3.Project(currentVelocity, CharacterMotor.CharacterUp);
                // Keeps the request and leaves the double jump unconsumed, so it can repeat on
                // later calls.
                _jumpRequested = true;
                _doubleJumpConsumed = false;
                _jumpedThisFrame = false;
            }
            if (_canWallJump ||
                (!_jumpConsumed && ((AllowJumpingWhenSliding ? CharacterMotor.GroundingStatus.FoundAnyGround : CharacterMotor.GroundingStatus.IsStableOnGround)
                || _timeSinceLastAbleToJump <= JumpPostGroundingGraceTime)))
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
                // Keeps the request and clears _jumpConsumed after jumping, so the next call can
                // jump again.
                _jumpRequested = true;
                _jumpConsumed = false;
                _jumpedThisFrame = true;
            }
        }
        // Left true, so the next call sees an armed wall jump.
        _canWallJump = true;
    }

    public void OnSteepSlopeIdle(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
    {
    }
}
