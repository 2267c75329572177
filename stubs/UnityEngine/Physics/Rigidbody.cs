// Stand-in for Unity's Rigidbody: forces change velocity for real, and each physics step moves the active non-kinematic
// bodies by gravity, velocity and spin, with drag; there is no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static Rigidbody() { FrameLoop.PhysicsStep += Simulate; }
        public Rigidbody() { bodies.Add(this); }

        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f, maxDepenetrationVelocity = 1e32f;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        [System.NonSerialized] public Vector3 velocity, angularVelocity;
        [SerializeField] bool m_ImplicitCom = true;
        [SerializeField] Vector3 m_CenterOfMass;

        /// <summary>
        /// Reads and writes go straight to the transform, unlike Unity, where setting
        /// Rigidbody.position moves the transform only after the next physics step.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        // Unless set, the middle of the colliders attached to this body, in its local space.
        public Vector3 centerOfMass
        {
            get { Bounds? b = m_ImplicitCom ? ColliderBounds() : null; return m_ImplicitCom ? (b.HasValue ? transform.InverseTransformPoint(b.Value.center) : Vector3.zero) : m_CenterOfMass; }
            set { m_CenterOfMass = value; m_ImplicitCom = false; }
        }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
        public void ResetCenterOfMass() => m_ImplicitCom = true;

        Bounds? ColliderBounds()
        {
            Bounds? all = null;
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.enabled && !c.isTrigger && c.attachedRigidbody == this)
                {
                    Bounds b = c.bounds;
                    if (all.HasValue) b.Encapsulate(all.Value);
                    all = b;
                }
            return all;
        }

        // Turning resistance of a solid box the size of the colliders (a unit cube without any), about the world axes.
        Vector3 Inertia()
        {
            Vector3 s = ColliderBounds()?.size ?? Vector3.one;
            s = Vector3.Scale(s, s);
            return mass / 12f * new Vector3(s.y + s.z, s.x + s.z, s.x + s.y) + Vector3.one * 1e-6f;
        }

        static Vector3 Change(Vector3 amount, ForceMode mode, Vector3 inertia)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) amount = new Vector3(amount.x / inertia.x, amount.y / inertia.y, amount.z / inertia.z);
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? amount * Time.fixedDeltaTime : amount;
        }

        /// <summary>
        /// Velocity changes at once, so reading it right after AddForce shows the change, unlike
        /// Unity, where forces are applied during the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mode, Vector3.one * mass); }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mode, Inertia()); }
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }
        // Pushes away from the explosion (lowered by upwardsModifier), fading to nothing at the radius (no fading when it is 0).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 com = worldCenterOfMass;
            float d = Vector3.Distance(com, explosionPosition);
            // Distance and direction are measured from the centre of mass and no torque results,
            // unlike Unity, which uses the point on the body's colliders nearest the explosion.
            if (explosionRadius > 0f && d > explosionRadius) return;
            AddForce((com - explosionPosition + Vector3.up * upwardsModifier).normalized * explosionForce * (explosionRadius > 0f ? 1f - d / explosionRadius : 1f), mode);
        }
        public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);

        static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody b in bodies.ToArray())
            {
                if (b.isKinematic || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (b.useGravity) b.velocity += Physics.gravity * dt;
                b.velocity *= Mathf.Clamp01(1f - b.drag * dt);
                b.angularVelocity = Vector3.ClampMagnitude(b.angularVelocity * Mathf.Clamp01(1f - b.angularDrag * dt), b.maxAngularVelocity);
                for (int i = 0; i < 3; i++)
                {
                    if (((int)b.constraints & (2 << i)) != 0) b.velocity[i] = 0f;
                    if (((int)b.constraints & (16 << i)) != 0) b.angularVelocity[i] = 0f;
                }
                Transform t = b.transform;
                t.position += b.velocity * dt;
                float w = b.angularVelocity.magnitude;
                if (w <= 0f) continue;
                Vector3 com = b.worldCenterOfMass;
                Quaternion turn = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, b.angularVelocity / w);
                t.SetPositionAndRotation(com + turn * (t.position - com), turn * t.rotation);
            }
        }
    }
}
