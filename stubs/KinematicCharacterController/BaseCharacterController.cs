// Stand-in for Kinematic Character Controller's controller bases: the callbacks a motor calls on its character each
// step, and the mover controller that gives a PhysicsMover its next pose.
using UnityEngine;

namespace KinematicCharacterController
{
    public abstract class BaseCharacterController : MonoBehaviour
    {
        public KinematicCharacterMotor CharacterMotor { get; private set; }

        public void SetupCharacterMotor(KinematicCharacterMotor motor)
        {
            CharacterMotor = motor;
            motor.CharacterController = this;
        }

        public abstract void BeforeCharacterUpdate(float deltaTime);
        public abstract void PostGroundingUpdate(float deltaTime);
        public abstract void UpdateRotation(ref Quaternion currentRotation, float deltaTime);
        public abstract void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime);
        public abstract void AfterCharacterUpdate(float deltaTime);
        public abstract bool IsColliderValidForCollisions(Collider coll);
        public abstract void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport);
        public abstract void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport);
        public abstract void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport);
        public virtual void OnDiscreteCollisionDetected(Collider hitCollider) { }
    }

    // The mover is the game's PhysicsMover (a MonoBehaviour of the game's assembly).
    public abstract class BaseMoverController : MonoBehaviour
    {
        public MonoBehaviour Mover { get; private set; }
        public void SetupMover(MonoBehaviour mover) { Mover = mover; }
        public abstract void UpdateMovement(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime);
    }

    public struct PhysicsMoverState
    {
        public Vector3 Position, Velocity, AngularVelocity;
        public Quaternion Rotation;
    }
}
