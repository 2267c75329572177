/*
 * Moves a kinematic rigidbody along a pose supplied by a mover controller. Awake configures the
 * rigidbody, sets up the controller and seeds both previous and target pose from the rigidbody.
 * Each VelocityUpdate asks the controller for the next target pose and turns the step from
 * previous to target into linear and angular velocity. The Set methods teleport the mover and
 * reset both poses, so the next step measures motion from the new spot. The mover registers with
 * KinematicCharacterSystem while enabled, and GetState and ApplyState snapshot and restore its
 * pose and velocities.
 */
using UnityEngine;

namespace KinematicCharacterController
{
    /// <summary>
    /// Drives a kinematic rigidbody from a BaseMoverController.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class PhysicsMover : MonoBehaviour
    {
        [PhysicsMoverAttribute]
        public Rigidbody Rigidbody;
        public BaseMoverController MoverController;

        public int SimulationIndex { get; set; }
        public Vector3 StoredPosition { get; set; }
        public Quaternion StoredRotation { get; set; }
        public Transform MoverTransform { get; private set; }
        public Vector3 PreviousPosition { get; private set; }
        public Quaternion PreviousRotation { get; private set; }

        public Vector3 TargetPosition
        {
            get { return _targetPosition; }
            private set { _targetPosition = value; }
        }

        public Quaternion TargetRotation
        {
            get { return _targetRotation; }
            private set { _targetRotation = value; }
        }


        private void Reset()
        {
            ValidateData();
        }

        private void Awake()
        {
            MoverTransform = this.transform;
            ValidateData();
            // MoverController must be assigned before Awake, or this call fails on a null
            // reference; it runs before the poses are seeded from the rigidbody.
            this.MoverController.SetupMover(this);

            TargetPosition = Rigidbody.position;
            TargetRotation = Rigidbody.rotation;

            // Previous and target start equal, so the first update measures motion from the pose
            // the rigidbody has now.
            PreviousPosition = Rigidbody.position;
            PreviousRotation = Rigidbody.rotation;
        }

        public void ValidateData()
        {
            // Runs from Reset, OnValidate and Awake, so inspector edits cannot leave the body
            // non-kinematic, affected by gravity or drag, or capped in angular speed.
            Rigidbody = this.gameObject.GetComponent<Rigidbody>();
            Rigidbody.centerOfMass = Vector3.zero;
            Rigidbody.useGravity = false;
            Rigidbody.drag = 0f;
            Rigidbody.angularDrag = 0f;
            Rigidbody.maxAngularVelocity = float.PositiveInfinity;
            Rigidbody.maxDepenetrationVelocity = float.PositiveInfinity;
            Rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            Rigidbody.isKinematic = true;
            Rigidbody.constraints = RigidbodyConstraints.None;
            Rigidbody.interpolation = (KinematicCharacterSystem.InterpolationMethod == InterpolationMode.Unity ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None);
        }

        public void VelocityUpdate(float deltaTime)
        {
            // The last target becomes the previous pose, and the controller writes the new target
            // straight into the backing fields through the out parameters.
            this.PreviousPosition = TargetPosition;
            this.PreviousRotation = TargetRotation;
            this.MoverController.UpdateMovement(out _targetPosition, out _targetRotation, deltaTime);

            // With a zero or negative deltaTime no division happens and the rigidbody keeps its
            // last velocities.
            if (deltaTime > 0f)
            {
                Rigidbody.velocity = (TargetPosition - PreviousPosition) / deltaTime;
                // This is the world-space rotation that carries the previous orientation onto the
                // target one.
                Quaternion deltaRotation = TargetRotation * Quaternion.Inverse(PreviousRotation);
                float deltaAngle;
                Vector3 deltaAxis;
                deltaRotation.ToAngleAxis(out deltaAngle, out deltaAxis);
                // ToAngleAxis gives an angle from 0 to 360, so 350 degrees becomes -10 about the
                // same axis, the shorter turn.
                if (deltaAngle > 180f)
                {
                    deltaAngle -= 360f;
                }
                // A zero angle, or an infinite or NaN axis from a near-identity rotation, gives
                // zero spin; otherwise degrees become radians per second, so 90 degrees over 0.02
                // s gives about 78.5 rad/s about the axis.
                Rigidbody.angularVelocity = (deltaAngle == 0f || float.IsInfinity(deltaAxis.x) || float.IsNaN(deltaAxis.x)) ? Vector3.zero : (Mathf.Deg2Rad * deltaAngle * deltaAxis) / deltaTime;
            }
        }

        public void SetPosition(Vector3 position)
        {
            // Interpolation is off while the pose is written so the body is not blended from its
            // old pose, then restored to the system's setting.
            this.Rigidbody.interpolation = RigidbodyInterpolation.None;
            MoverTransform.position = position;
            // Instantly move to position
            this.Rigidbody.position = position;
            PreviousPosition = position;
            // The target must match too, since the next VelocityUpdate copies it into the previous
            // pose.
            TargetPosition = position;
            this.Rigidbody.interpolation = (KinematicCharacterSystem.InterpolationMethod == InterpolationMode.Unity ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None);
        }

        public void SetRotation(Quaternion rotation)
        {
            this.Rigidbody.interpolation = RigidbodyInterpolation.None;
            MoverTransform.rotation = rotation;
            // Instantly move to rotation
            this.Rigidbody.rotation = rotation;
            PreviousRotation = rotation;
            TargetRotation = rotation;
            this.Rigidbody.interpolation = (KinematicCharacterSystem.InterpolationMethod == InterpolationMode.Unity ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.Rigidbody.interpolation = RigidbodyInterpolation.None;
            MoverTransform.SetPositionAndRotation(position, rotation);
            this.Rigidbody.position = position;
            this.Rigidbody.rotation = rotation;
            PreviousPosition = position;
            PreviousRotation = rotation;
            TargetPosition = position;
            TargetRotation = rotation;
            this.Rigidbody.interpolation = (KinematicCharacterSystem.InterpolationMethod == InterpolationMode.Unity ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None);
        }

        private void OnValidate()
        {
            ValidateData();
        }

        private void OnEnable()
        {
            // The system is created first so that registration has somewhere to go.
            KinematicCharacterSystem.EnsureCreation();
            KinematicCharacterSystem.RegisterPhysicsMover(this);
        }

        private void OnDisable()
        {
            KinematicCharacterSystem.UnregisterPhysicsMover(this);
        }

        public void ApplyState(PhysicsMoverState state)
        {
            // The teleport does not touch velocities, so the saved ones are written afterwards.
            this.SetPositionAndRotation(state.Position, state.Rotation);
            this.Rigidbody.velocity = state.Velocity;
            this.Rigidbody.angularVelocity = state.AngularVelocity;
        }

        public PhysicsMoverState GetState()
        {
            // The snapshot holds the target pose, the controller's latest output, rather than the
            // rigidbody's own pose.
            return new PhysicsMoverState
            {
                Position = TargetPosition,
                Rotation = TargetRotation,
                Velocity = this.Rigidbody.velocity,
                AngularVelocity = this.Rigidbody.angularVelocity
            };
        }

        /// <summary>
        /// Backing fields exist so the controller can fill them through out parameters.
        /// </summary>
        private Vector3 _targetPosition;

        private Quaternion _targetRotation;

    }
}

public class PhysicsMoverAttribute : PropertyAttribute { }
