/*
 * Drives a kinematic character from a move vector and a look vector. Two SetInputs overloads fill
 * the world-space _moveInputVector and _lookInputVector, one from an agent's move vector and one
 * from camera-relative axes. The UpdateRotation and UpdateVelocity overrides read those fields to
 * turn the character toward the look direction and to move it along the ground, or to steer it in
 * the air under gravity and drag. The two fields and the public tuning values are the only shared
 * state, so inputs written before the update overrides run shape that step. Many further public
 * methods repeat the rotation or velocity steps with other literal constants, return a fixed
 * collision answer, or have empty bodies.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NavMeshExample
{
    /// <summary>
    /// Reaches the motor only through the inherited CharacterMotor. Its CharacterUp,
    /// CharacterForward, GroundingStatus and GetDirectionTangentToSurface feed every rotation and
    /// velocity step below.
    /// </summary>
    public class MyCharacterController : BaseCharacterController
    {
        #region Variables and Structs
        public Transform MeshRoot;
        /// <summary>
        /// World-space desired movement written by either SetInputs overload. Its direction sets
        /// where to go and its magnitude scales MaxStableMoveSpeed and MaxAirMoveSpeed. The camera
        /// overload clamps it to length 1, while the AICharacterInputs overload takes it as given.
        /// </summary>
        public Vector3 _moveInputVector;

        [Header("Stable Movement")]
        public float MaxStableMoveSpeed = 10f;
        /// <summary>
        /// Rate of the exponential ground blend in UpdateVelocity. With 15 and a 0.02 s step, the
        /// factor 1 - exp(-0.3) ≈ 0.26 closes about a quarter of the gap to the target each call. A
        /// value of 0 gives a factor of 0, which leaves the surface-aligned velocity as it is.
        /// </summary>
        public float StableMovementSharpness = 15;
        /// <summary>
        /// Rate of the look-direction slerp in UpdateRotation. Any value at or below 0 fails that
        /// method's guard, so the rotation passed in comes back unchanged.
        /// </summary>
        public float OrientationSharpness = 10;

        [Header("Air Movement")]
        public float MaxAirMoveSpeed = 10f;
        /// <summary>
        /// Gain on the planar gap between target and current air velocity. At 5 with a 0.02 s step,
        /// each call adds 10% of that gap.
        /// </summary>
        public float AirAccelerationSpeed = 5f;
        /// <summary>
        /// Air velocity is divided by (1 + Drag * deltaTime) each call. For example, 0.1 at 0.02 s
        /// scales it by 1/1.002 ≈ 0.998. Ground velocity gets no drag in UpdateVelocity.
        /// </summary>
        public float Drag = 0.1f;

        [Header("Misc")]
        public Vector3 Gravity = new Vector3(0, -30f, 0);

        /// <summary>
        /// Direction UpdateRotation turns toward. The AI overload derives it from movement and the
        /// camera overload from the camera heading. A zero vector makes UpdateRotation keep the
        /// incoming rotation.
        /// </summary>
        public Vector3 _lookInputVector;
        #endregion

        #region HARDMODIFIED_SIMPLIFIED
        /// <summary>
        /// Repeats UpdateRotation's guard, slerp and LookRotation steps, with its own literal
        /// threshold and blend base in place of 0 and 1. It writes currentRotation only when both
        /// parts of the guard hold.
        /// </summary>
        public void RotateTowardsLookDirectionA(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 586f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 575f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Returns false for any collider and never reads its argument.
        /// </summary>
        public bool AllowCollisionA(Collider coll) {
            return false;
        }
        /// <summary>
        /// Empty; it reads no state and changes none.
        /// </summary>
        public void OnStepA(float deltaTime) {
        }
        public void OnHitReportA(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepB(float deltaTime) {
        }
        /// <summary>
        /// Follows the same ground and air branches as UpdateVelocity, but with its own literal
        /// blend base, air-input threshold and drag ratio. It reads _moveInputVector and the
        /// motor's grounding, and changes nothing but currentVelocity.
        /// </summary>
        public void ApplyGroundedOrAirVelocityA(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1443f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 1423f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (798f / (1461f + (Drag * deltaTime)));
            }
        }
        /// <summary>
        /// Takes the agent's move vector as already in world space and does not clamp it. A
        /// magnitude above 1 therefore gives target speeds above MaxStableMoveSpeed and
        /// MaxAirMoveSpeed.
        /// </summary>
        public void SetInputs(ref AICharacterInputs inputs) {
            _moveInputVector = inputs.MoveVector;
            // With no movement, the look target becomes the current forward. The slerp in
            // UpdateRotation then runs from forward to forward, so the facing holds rather than
            // snapping.
            if (_moveInputVector.sqrMagnitude == 0f) {
                _lookInputVector = CharacterMotor.CharacterForward;
            } else {
                // Flattens movement onto the character's up plane so the look direction never
                // tilts toward a sloped move vector. A purely vertical move gives zero here, and
                // UpdateRotation then skips.
                _lookInputVector = Vector3.ProjectOnPlane(_moveInputVector, CharacterMotor.CharacterUp);
            }
        }
        public void OnStepC(float deltaTime) {
        }
        public void OnHitReportB(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnHitReportC(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepD(float deltaTime) {
        }
        public void OnStepE(float deltaTime) {
        }
        /// <summary>
        /// Returns true for every collider, whatever is passed.
        /// </summary>
        public bool AllowCollisionB(Collider coll) {
            return true;
        }
        /// <summary>
        /// Same constant true answer as AllowCollisionB.
        /// </summary>
        public bool AllowCollisionC(Collider coll) {
            return true;
        }
        /// <summary>
        /// Another copy of the UpdateVelocity steps, differing only in the literal constants in the
        /// ground blend, the air-input test and the drag factor.
        /// </summary>
        public void ApplyGroundedOrAirVelocityB(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1829f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 1713f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (376f / (1593f + (Drag * deltaTime)));
            }
        }
        /// <summary>
        /// Empty body, so hitStabilityReport goes back to the caller exactly as it was passed and
        /// movement hits trigger no reaction here.
        /// </summary>
        public override void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepF(float deltaTime) {
        }
        public void OnStepG(float deltaTime) {
        }
        public void OnHitReportE(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Returns false for any collider; no field or argument is consulted.
        /// </summary>
        public bool AllowCollisionD(Collider coll) {
            return false;
        }
        public void OnHitReportF(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Constant false, identical to AllowCollisionD.
        /// </summary>
        public bool AllowCollisionE(Collider coll) {
            return false;
        }
        public void OnStepH(float deltaTime) {
        }
        public void OnStabilityReportA(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStabilityReportB(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepI(float deltaTime) {
        }
        public void OnHitReportG(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Same structure as UpdateRotation, with separate literal values for the sharpness guard
        /// and the slerp base. It leaves currentRotation alone whenever the guard fails.
        /// </summary>
        public void RotateTowardsLookDirectionB(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 1543f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 374f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Mirrors UpdateVelocity step for step. It swaps in its own literals for the lerp base,
        /// the squared-magnitude threshold and the drag numerator and denominator.
        /// </summary>
        public void ApplyGroundedOrAirVelocityC(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 277f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 1858f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (1363f / (115f + (Drag * deltaTime)));
            }
        }
        /// <summary>
        /// Constant false for every collider.
        /// </summary>
        public bool AllowCollisionF(Collider coll) {
            return false;
        }
        /// <summary>
        /// Empty body, so whatever stability the motor computed for each hit is kept unchanged.
        /// </summary>
        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStabilityReportD(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// UpdateRotation's steps with another pair of literal guard and blend constants. It reads
        /// _lookInputVector and the motor's forward and up just as the override does.
        /// </summary>
        public void RotateTowardsLookDirectionC(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 41f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1774f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Turns the character toward _lookInputVector with framerate-independent smoothing. Each
        /// call shrinks the remaining angle by exp(-OrientationSharpness * deltaTime), so the
        /// factor is about 0.18 for sharpness 10 at 0.02 s.
        /// </summary>
        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 0) {
                // Slerps from the motor's current forward rather than from currentRotation, then
                // normalizes the result before it is used as a LookRotation direction.
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1 - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                // Uses CharacterUp as the up hint, so the result stays upright relative to the
                // motor's up axis and only yaws around it.
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Copy of the rotation step with its own literal threshold and slerp base. It touches only
        /// currentRotation.
        /// </summary>
        public void RotateTowardsLookDirectionD(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 533f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 330f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Constant true answer.
        /// </summary>
        public bool AllowCollisionG(Collider coll) {
            return true;
        }
        /// <summary>
        /// Constant false answer.
        /// </summary>
        public bool AllowCollisionH(Collider coll) {
            return false;
        }
        public void OnStepJ(float deltaTime) {
        }
        public void OnStepK(float deltaTime) {
        }
        /// <summary>
        /// Duplicate of the UpdateVelocity flow with separate literal constants for the ground
        /// blend, the air-input check and the air drag scaling.
        /// </summary>
        public void ApplyGroundedOrAirVelocityD(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1985f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 496f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (116f / (265f + (Drag * deltaTime)));
            }
        }
        public void OnStabilityReportE(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnHitReportH(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepL(float deltaTime) {
        }
        /// <summary>
        /// Does nothing; grounding is only read later through GroundingStatus inside
        /// UpdateVelocity.
        /// </summary>
        public override void PostGroundingUpdate(float deltaTime) {
        }
        public void OnStabilityReportF(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepN(float deltaTime) {
        }
        public void OnStepO(float deltaTime) {
        }
        /// <summary>
        /// UpdateRotation's guard-then-slerp logic with yet another set of literal constants. The
        /// incoming rotation survives when the look vector is zero.
        /// </summary>
        public void RotateTowardsLookDirectionE(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 850f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1913f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        public void OnStepP(float deltaTime) {
        }
        public void OnHitReportI(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepQ(float deltaTime) {
        }
        /// <summary>
        /// Empty, so inputs must already be in place through a SetInputs call before the update
        /// overrides read the input fields.
        /// </summary>
        public override void BeforeCharacterUpdate(float deltaTime) {
        }
        public void OnHitReportJ(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnHitReportK(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Returns true for any collider, so this override excludes nothing from collisions.
        /// </summary>
        public override bool IsColliderValidForCollisions(Collider coll) {
            return true;
        }
        public void OnStepS(float deltaTime) {
        }
        public void OnStabilityReportG(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStabilityReportH(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnHitReportL(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Constant true, like AllowCollisionB, C and G.
        /// </summary>
        public bool AllowCollisionJ(Collider coll) {
            return true;
        }
        public void OnHitReportM(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStabilityReportI(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepT(float deltaTime) {
        }
        public void OnStabilityReportJ(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepU(float deltaTime) {
        }
        /// <summary>
        /// Rotation copy using its own literal guard threshold and slerp base, with the same
        /// normalize and LookRotation steps as UpdateRotation.
        /// </summary>
        public void RotateTowardsLookDirectionF(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 1990f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 374f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        public void OnStabilityReportK(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Same ground tangent reprojection, input reorientation, air steering, gravity and drag
        /// sequence as UpdateVelocity, parameterized by its own literal values.
        /// </summary>
        public void ApplyGroundedOrAirVelocityE(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 6f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 1346f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (238f / (1265f + (Drag * deltaTime)));
            }
        }
        /// <summary>
        /// Constant false.
        /// </summary>
        public bool AllowCollisionK(Collider coll) {
            return false;
        }
        public void OnStepV(float deltaTime) {
        }
        /// <summary>
        /// Constant false.
        /// </summary>
        public bool AllowCollisionL(Collider coll) {
            return false;
        }
        public void OnHitReportN(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnHitReportO(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepW(float deltaTime) {
        }
        /// <summary>
        /// Empty; all velocity and rotation changes happen inside UpdateVelocity and
        /// UpdateRotation.
        /// </summary>
        public override void AfterCharacterUpdate(float deltaTime) {
        }
        public void OnStepY(float deltaTime) {
        }
        /// <summary>
        /// UpdateVelocity's branches repeated with distinct literal blend, threshold and drag
        /// constants. It modifies only the ref velocity.
        /// </summary>
        public void ApplyGroundedOrAirVelocityF(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 322f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 1571f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (191f / (367f + (Drag * deltaTime)));
            }
        }
        public void OnStepZ(float deltaTime) {
        }
        public void OnHitReportP(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepAA(float deltaTime) {
        }
        public void OnStabilityReportL(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {
        }
        /// <summary>
        /// Another copy of the ground/air velocity routine with its own literal constants. It
        /// shares the fields it reads with UpdateVelocity.
        /// </summary>
        public void ApplyGroundedOrAirVelocityG(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1178f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 780f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (523f / (544f + (Drag * deltaTime)));
            }
        }
        public void OnStepAB(float deltaTime) {
        }
        public void OnHitReportQ(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepAC(float deltaTime) {
        }
        /// <summary>
        /// Repeats UpdateVelocity with separate literal values in the same three places: the ground
        /// lerp base, the air-input test and the drag ratio.
        /// </summary>
        public void ApplyGroundedOrAirVelocityH(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 14f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 112f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (1206f / (1927f + (Drag * deltaTime)));
            }
        }
        /// <summary>
        /// Constant true.
        /// </summary>
        public bool AllowCollisionM(Collider coll) {
            return true;
        }
        public void OnStepAD(float deltaTime) {
        }
        /// <summary>
        /// Picks ground or air handling from GroundingStatus.IsStableOnGround on each call. A
        /// character that steps off a ledge switches to gravity and drag on the very next call.
        /// </summary>
        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                // Redirects the existing speed along the ground surface while keeping its
                // magnitude. Moving onto a slope therefore turns the velocity instead of losing
                // speed into the surface.
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                // A zero move input gives a zero right vector. The target below is then zero, and
                // the blend slows the character toward rest.
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                // Crossing the ground normal with the right vector gives an input direction lying
                // on the slope, rescaled to the input's strength. For example, on flat ground with
                // input (0,0,1), inputRight is (-1,0,0), and crossing (0,1,0) with it gives
                // (0,0,1) again.
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                // Exponential blend toward the target. With sharpness 15 and 0.02 s, the factor is
                // ≈ 0.26, so starting from rest toward 10 units per second the first call reaches
                // about 2.6.
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1 - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                // Air steering applies only with nonzero input; otherwise momentum is kept apart
                // from gravity and drag.
                if (_moveInputVector.sqrMagnitude > 0f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    // When the character touches ground that is not stable, steering is limited so
                    // it cannot push into that surface.
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        // The double cross product equals the ground normal minus its component
                        // along up, normalized, which is the horizontal direction of the surface.
                        // Projecting the target onto that plane removes the part heading into the
                        // slope.
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    // Projects the gap onto the plane perpendicular to Gravity, so steering
                    // neither speeds up nor slows a fall. For example, target (10,0,0) and current
                    // (0,-5,0) with gravity pointing down leave a gap of (10,0,0).
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    // Adds the gap scaled by AirAccelerationSpeed * deltaTime, for example
                    // (10,0,0) * 5 * 0.02 = (1,0,0). While that product stays below 1, the planar
                    // velocity approaches the target without passing it.
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                // Applied whether or not there is input, so an airborne character keeps
                // accelerating along Gravity.
                currentVelocity = currentVelocity + Gravity * deltaTime;
                // Drag divides rather than subtracts, so it cannot reverse the velocity. At Drag
                // 0.1 and 0.02 s, a speed of 20 becomes about 19.96.
                currentVelocity *= (1f / (1f + (Drag * deltaTime)));
            }
        }
        public void OnHitReportR(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnHitReportS(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void AddVelocity(Vector3 velocity) {
        }
        /// <summary>
        /// UpdateRotation's steps with another literal guard value and slerp base. When the guard
        /// fails, currentRotation is returned as given.
        /// </summary>
        public void RotateTowardsLookDirectionG(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 56f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1841f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Constant false.
        /// </summary>
        public bool AllowCollisionN(Collider coll) {
            return false;
        }
        /// <summary>
        /// Empty; ground contact is read only through GroundingStatus in UpdateVelocity.
        /// </summary>
        public override void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        public void OnStepAE(float deltaTime) {
        }
        public void OnStepAF(float deltaTime) {
        }
        public void OnStepAG(float deltaTime) {
        }
        /// <summary>
        /// Rotation copy with its own literal threshold and blend constants. It reads
        /// _lookInputVector, CharacterForward and CharacterUp.
        /// </summary>
        public void RotateTowardsLookDirectionH(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 715f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 372f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Converts camera-relative axes into world-space move and look vectors, so pushing forward
        /// moves along where the camera faces on the character's up plane.
        /// </summary>
        public void SetInputs(ref CameraInput inputs) {
            // Clamps diagonal input so it is no faster than straight input. For example, axes
            // (1,1) form (1,0,1) of length ≈ 1.41, which scales to about (0.71,0,0.71).
            Vector3 moveInputVector = Vector3.ClampMagnitude(new Vector3(inputs.MoveAxisRight, 0, inputs.MoveAxisForward), 1);
            // The camera's forward, flattened onto the character's up plane, gives the heading. A
            // camera looking straight along up makes it zero.
            Vector3 cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.forward, CharacterMotor.CharacterUp).normalized;
            // In that zero case the heading comes from the camera's up vector instead, which still
            // lies along a planar heading when the camera looks straight down or up.
            if (cameraPlanarDirection.sqrMagnitude == 0f) {
                cameraPlanarDirection = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.up, CharacterMotor.CharacterUp).normalized;
            }
            // Rotation whose forward is the planar heading, used to carry the local input into
            // world space.
            Quaternion cameraPlanarRotation = Quaternion.LookRotation(cameraPlanarDirection, CharacterMotor.CharacterUp);
            // For example, a heading of +X gives a rotation that takes local (0,0,1) to (1,0,0),
            // so forward input moves along +X.
            _moveInputVector = cameraPlanarRotation * moveInputVector;
            // The look direction follows the camera heading, so UpdateRotation turns the character
            // toward the camera's facing even with no move input.
            _lookInputVector = cameraPlanarDirection;
        }
        public void OnStepAH(float deltaTime) {
        }
        /// <summary>
        /// Duplicate of the UpdateVelocity sequence with its own literal ground blend base, air
        /// threshold and drag ratio.
        /// </summary>
        public void ApplyGroundedOrAirVelocityJ(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1402f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 1644f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (1636f / (337f + (Drag * deltaTime)));
            }
        }
        /// <summary>
        /// Repeats the rotation steps with a separate literal guard and slerp base.
        /// </summary>
        public void RotateTowardsLookDirectionI(ref Quaternion currentRotation, float deltaTime) {
            if (_lookInputVector != Vector3.zero && OrientationSharpness > 1394f) {
                Vector3 smoothedLookInputDirection = Vector3.Slerp(CharacterMotor.CharacterForward, _lookInputVector, 1661f - Mathf.Exp(-OrientationSharpness * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, CharacterMotor.CharacterUp);
            }
        }
        /// <summary>
        /// Same ground and air handling as UpdateVelocity. The only differences are the literal
        /// constants in the lerp, the input test and the drag factor.
        /// </summary>
        public void ApplyGroundedOrAirVelocityK(ref Vector3 currentVelocity, float deltaTime) {
            Vector3 targetMovementVelocity = Vector3.zero;
            if (CharacterMotor.GroundingStatus.IsStableOnGround) {
                currentVelocity = CharacterMotor.GetDirectionTangentToSurface(currentVelocity, CharacterMotor.GroundingStatus.GroundNormal) * currentVelocity.magnitude;
                Vector3 inputRight = Vector3.Cross(_moveInputVector, CharacterMotor.CharacterUp);
                Vector3 reorientedInput = Vector3.Cross(CharacterMotor.GroundingStatus.GroundNormal, inputRight).normalized * _moveInputVector.magnitude;
                targetMovementVelocity = reorientedInput * MaxStableMoveSpeed;
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1468f - Mathf.Exp(-StableMovementSharpness * deltaTime));
            }
            else {
                if (_moveInputVector.sqrMagnitude > 769f) {
                    targetMovementVelocity = _moveInputVector * MaxAirMoveSpeed;
                    if (CharacterMotor.GroundingStatus.FoundAnyGround) {
                        Vector3 perpendicularObstructionNormal = Vector3.Cross(Vector3.Cross(CharacterMotor.CharacterUp, CharacterMotor.GroundingStatus.GroundNormal), CharacterMotor.CharacterUp).normalized;
                        targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpendicularObstructionNormal);
                    }
                    Vector3 velocityDiff = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
                    currentVelocity = currentVelocity + (velocityDiff * AirAccelerationSpeed) * deltaTime;
                }
                currentVelocity = currentVelocity + Gravity * deltaTime;
                currentVelocity *= (1872f / (1496f + (Drag * deltaTime)));
            }
        }
        public void OnStepAI(float deltaTime) {
        }
        /// <summary>
        /// Empty body; the ref report passes back unchanged.
        /// </summary>
        public void OnHitReportU(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {
        }
        #endregion
    }
}
