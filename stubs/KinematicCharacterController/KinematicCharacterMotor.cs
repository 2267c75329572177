// Stand-in for Kinematic Character Controller's motor and its reports: a capsule (feet at the transform) moved each
// physics step by the velocity its BaseCharacterController returns, grounded by a ray down, stopped by what it runs
// into, and sending trigger enters and exits as the physics engine would for its kinematic body.
using System.Collections.Generic;
using UnityEngine;

namespace KinematicCharacterController
{
    public struct CharacterGroundingReport
    {
        public bool FoundAnyGround, IsStableOnGround, SnappingPrevented;
        public Vector3 GroundNormal, InnerGroundNormal, OuterGroundNormal, GroundPoint;
        public Collider GroundCollider;
    }

    public struct HitStabilityReport
    {
        public bool IsStable;
    }

    // What a rollback simulation saves of a motor and puts back.
    public struct KinematicCharacterMotorState
    {
        public Vector3 Position, BaseVelocity;
        public Quaternion Rotation;
        public float MustUngroundTime;
        public CharacterGroundingReport GroundingStatus;
    }

    public class KinematicCharacterMotor : MonoBehaviour
    {
        public BaseCharacterController CharacterController;
        public float CapsuleRadius = 0.5f, CapsuleHeight = 2f, CapsuleYOffset = 1f;
        public float MaxStableSlopeAngle = 60f, GroundSnapDistance = 0.5f, SkinWidth = 0.02f;
        public LayerMask StableGroundLayers = -1, CollidableLayers = -1;
        public Vector3 BaseVelocity;
        public CharacterGroundingReport GroundingStatus, LastGroundingStatus;
        public Collider Capsule { get; private set; }
        public Vector3 TransientPosition { get; private set; }
        public Quaternion TransientRotation { get; private set; }
        public Vector3 CharacterUp => TransientRotation * Vector3.up;
        public Vector3 CharacterForward => TransientRotation * Vector3.forward;
        public Vector3 CharacterRight => TransientRotation * Vector3.right;

        float _mustUngroundTime;
        readonly HashSet<Collider> _triggers = new HashSet<Collider>();

        void Awake()
        {
            TransientPosition = transform.position;
            TransientRotation = transform.rotation;
            Capsule = GetComponent<Collider>();
            if (CharacterController != null) CharacterController.SetupCharacterMotor(this);
        }

        void OnEnable() { KinematicCharacterSystem.EnsureCreation(); KinematicCharacterSystem.CharacterMotors.Add(this); }
        void OnDisable() => KinematicCharacterSystem.CharacterMotors.Remove(this);

        public void SetBaseVelocity(Vector3 velocity) { BaseVelocity = velocity; }
        public Vector3 GetVelocity() => BaseVelocity;
        public KinematicCharacterMotorState GetState() => new KinematicCharacterMotorState { Position = TransientPosition, Rotation = TransientRotation,
            BaseVelocity = BaseVelocity, MustUngroundTime = _mustUngroundTime, GroundingStatus = GroundingStatus };
        public void ApplyState(KinematicCharacterMotorState state, bool bypassInterpolation = true)
        {
            SetPositionAndRotation(state.Position, state.Rotation, bypassInterpolation);
            BaseVelocity = state.BaseVelocity;
            _mustUngroundTime = state.MustUngroundTime;
            GroundingStatus = LastGroundingStatus = state.GroundingStatus;
        }

        public void SetCapsuleDimensions(float radius, float height, float yOffset) { CapsuleRadius = radius; CapsuleHeight = height; CapsuleYOffset = yOffset; }
        public void ForceUnground(float time = 0.1f) { _mustUngroundTime = time; }
        public Vector3 GetDirectionTangentToSurface(Vector3 direction, Vector3 surfaceNormal) => Vector3.Cross(surfaceNormal, Vector3.Cross(direction, CharacterUp)).normalized;

        /// <summary>
        /// bypassInterpolation is ignored in this stub, so the pose jumps at once; the library uses
        /// it to reset its interpolation start pose.
        /// </summary>
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation, bool bypassInterpolation = true)
        {
            transform.SetPositionAndRotation(position, rotation);
            TransientPosition = position;
            TransientRotation = rotation;
        }

        // How many collidable colliders (other than the character's) the capsule at that pose touches, listed into results.
        public int CharacterOverlap(Vector3 position, Quaternion rotation, Collider[] results, LayerMask layers, QueryTriggerInteraction triggerInteraction, float inflate = 0f)
        {
            int n = 0;
            foreach (Collider c in Touching(position, rotation, inflate))
                if (n < results.Length && (layers & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && triggerInteraction == QueryTriggerInteraction.Ignore)
                    && CharacterController.IsColliderValidForCollisions(c)) results[n++] = c;
            return n;
        }

        /// <summary>
        /// This stub tests an axis-aligned box around the capsule against the bounds of every
        /// enabled collider in the scene, where the library runs a capsule overlap query; only the
        /// box's centre follows the rotation.
        /// </summary>
        List<Collider> Touching(Vector3 position, Quaternion rotation, float inflate)
        {
            var box = new Bounds(position + rotation * Vector3.up * CapsuleYOffset, new Vector3(2f * CapsuleRadius, CapsuleHeight, 2f * CapsuleRadius) + Vector3.one * (2f * inflate));
            var found = new List<Collider>();
            foreach (Collider c in FindObjectsOfType<Collider>())
                if (c.enabled && !c.transform.IsChildOf(transform) && c.bounds.Intersects(box)) found.Add(c);
            return found;
        }

        // Before the move: the controller's first callback, then the ground under the feet.
        public void UpdatePhase1(float deltaTime)
        {
            // No overlap resolution or moving-platform handling happens in this stub's phase,
            // unlike the library's.
            CharacterController.BeforeCharacterUpdate(deltaTime);
            LastGroundingStatus = GroundingStatus;
            GroundingStatus = new CharacterGroundingReport { GroundNormal = CharacterUp, InnerGroundNormal = CharacterUp, OuterGroundNormal = CharacterUp };
            if (_mustUngroundTime > 0f) _mustUngroundTime -= deltaTime;
            else if (Cast(TransientPosition + CharacterUp * CapsuleRadius, -CharacterUp, CapsuleRadius + (LastGroundingStatus.IsStableOnGround ? GroundSnapDistance : SkinWidth), out RaycastHit hit))
            {
                HitStabilityReport report = Stability(hit);
                GroundingStatus = new CharacterGroundingReport { FoundAnyGround = true, IsStableOnGround = report.IsStable, GroundNormal = hit.normal,
                    InnerGroundNormal = hit.normal, OuterGroundNormal = hit.normal, GroundPoint = hit.point, GroundCollider = hit.collider };
                CharacterController.OnGroundHit(hit.collider, hit.normal, hit.point, ref report);
                if (report.IsStable) TransientPosition -= CharacterUp * (hit.distance - CapsuleRadius);
            }
            CharacterController.PostGroundingUpdate(deltaTime);
        }

        // The move: rotation and velocity from the controller, then the sweep that stops at what it meets and slides along it.
        public void UpdatePhase2(float deltaTime)
        {
            Quaternion rotation = TransientRotation;
            CharacterController.UpdateRotation(ref rotation, deltaTime);
            TransientRotation = rotation;
            CharacterController.UpdateVelocity(ref BaseVelocity, deltaTime);
            Vector3 move = BaseVelocity * deltaTime;
            for (int i = 0; i < 3 && move.sqrMagnitude > 1e-10f; i++)
            {
                float lift = Vector3.Dot(move, CharacterUp) < 0f ? CapsuleRadius : CapsuleYOffset;
                if (!Cast(TransientPosition + CharacterUp * lift, move, move.magnitude + CapsuleRadius, out RaycastHit hit))
                {
                    TransientPosition += move;
                    break;
                }
                HitStabilityReport report = Stability(hit);
                CharacterController.OnMovementHit(hit.collider, hit.normal, hit.point, ref report);
                Vector3 travel = move.normalized * Mathf.Max(0f, hit.distance - CapsuleRadius);
                TransientPosition += travel;
                move = Vector3.ProjectOnPlane(move - travel, hit.normal);
                BaseVelocity = Vector3.ProjectOnPlane(BaseVelocity, hit.normal);
            }
            CharacterController.AfterCharacterUpdate(deltaTime);
            transform.SetPositionAndRotation(TransientPosition, TransientRotation);
            UpdateTriggers();
        }

        /// <summary>
        /// This stub casts a ray from one point where the library sweeps the capsule. It takes the
        /// first valid hit that RaycastAll gives, and Unity does not order those hits by distance.
        /// </summary>
        bool Cast(Vector3 from, Vector3 direction, float distance, out RaycastHit found)
        {
            foreach (RaycastHit hit in Physics.RaycastAll(from, direction, distance, CollidableLayers, QueryTriggerInteraction.Ignore))
                if (!hit.collider.transform.IsChildOf(transform) && CharacterController.IsColliderValidForCollisions(hit.collider)) { found = hit; return true; }
            found = default;
            return false;
        }

        HitStabilityReport Stability(RaycastHit hit)
        {
            var report = new HitStabilityReport { IsStable = Vector3.Angle(CharacterUp, hit.normal) <= MaxStableSlopeAngle && (StableGroundLayers & (1 << hit.collider.gameObject.layer)) != 0 };
            CharacterController.ProcessHitStabilityReport(hit.collider, hit.normal, hit.point, TransientPosition, TransientRotation, ref report);
            return report;
        }

        void UpdateTriggers()
        {
            if (Capsule == null) return;
            var now = new HashSet<Collider>(Touching(TransientPosition, TransientRotation, 0f).FindAll(c => c.isTrigger));
            foreach (Collider c in now)
                if (_triggers.Add(c)) { c.SendMessage("OnTriggerEnter", Capsule, SendMessageOptions.DontRequireReceiver); SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver); }
            foreach (Collider c in new List<Collider>(_triggers))
                if (!now.Contains(c))
                {
                    _triggers.Remove(c);
                    if (c != null) { c.SendMessage("OnTriggerExit", Capsule, SendMessageOptions.DontRequireReceiver); SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver); }
                }
        }
    }
}
