// Stand-in for Unity's colliders (Collider, BoxCollider, SphereCollider, MeshCollider, TerrainCollider, CharacterController)
// and collision records: boxes and spheres are met exactly by rays, other shapes by their world bounds; a character
// controller moves by its motion, stops on the ground below it and tells the triggers it enters and leaves.
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point, moveDirection;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        // The world-space box around the collider.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // Where a ray (a sphere of the radius) from origin along the unit dir first meets the collider; false when it starts inside.
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
        {
            Bounds b = bounds;
            return CastBox(b.center, Quaternion.identity, b.extents, origin, dir, radius, out distance, out normal);
        }

        // Slab test against the box of half-size half turned by rot about center, grown by the radius.
        internal static bool CastBox(Vector3 center, Quaternion rot, Vector3 half, Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (origin - center), d = inv * dir;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            distance = 0f; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float h = half[i] + radius;
                if (Mathf.Abs(d[i]) < 1e-8f) { if (Mathf.Abs(o[i]) > h) return false; continue; }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Mathf.Min(exit, t2);
            }
            if (axis < 0 || enter < 0f || enter > exit) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            distance = enter;
            normal = rot * n;
            return true;
        }

        // The world-space box around a local box moved by the transform.
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            Vector3 e = size * 0.5f;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }

        internal Vector3 WorldScale { get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => WorldBounds(transform, center, size);
        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
            => CastBox(transform.TransformPoint(center), transform.rotation, Vector3.Scale(WorldScale, size) * 0.5f, origin, dir, radius, out distance, out normal);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float WorldRadius { get { Vector3 s = WorldScale; return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius));
        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), m = origin - c;
            float r = WorldRadius + castRadius, b = Vector3.Dot(m, dir), q = m.sqrMagnitude - r * r, disc = b * b - q;
            distance = 0f; normal = Vector3.zero;
            if (q < 0f || b > 0f || disc < 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            normal = (origin + dir * distance - c).normalized;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        public override Bounds bounds => sharedMesh == null ? base.bounds : WorldBounds(transform, sharedMesh.bounds.center, sharedMesh.bounds.size);
    }

    // A flat terrain: its collider is the ground rectangle of the terrain data's size at the transform's height.
    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;
        public override Bounds bounds => terrainData == null ? base.bounds
            : new Bounds(transform.position + new Vector3(terrainData.size.x, 0f, terrainData.size.z) * 0.5f, new Vector3(terrainData.size.x, 0f, terrainData.size.z));
    }

    public class CharacterController : Collider
    {
        const float SkinWidth = 0.08f;
        public Vector3 center;
        public float height = 2f, radius = 0.5f;
        [System.NonSerialized] public Vector3 velocity;
        public override Bounds bounds => WorldBounds(transform, center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius));
        public bool isGrounded => Ground(out float gap) && gap <= SkinWidth;

        // Moves by the motion; a downward move stops on the ground below (no other collisions are resolved); triggers are told.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            CollisionFlags flags = CollisionFlags.None;
            if (motion.y <= 0f && Ground(out float gap) && gap <= -motion.y) { motion.y = -gap; flags = CollisionFlags.Below; }
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            Touch();
            return flags;
        }

        // The triggers this move entered or left get OnTriggerEnter/OnTriggerExit, on this object and on theirs.
        readonly System.Collections.Generic.HashSet<Collider> inside = new System.Collections.Generic.HashSet<Collider>();
        void Touch()
        {
            Bounds b = bounds;
            foreach (Collider c in FindObjectsOfType<Collider>())
            {
                bool now = c != this && c.isTrigger && c.enabled && c.bounds.Intersects(b);
                if (now == inside.Contains(c)) continue;
                if (now) inside.Add(c); else inside.Remove(c);
                string message = now ? "OnTriggerEnter" : "OnTriggerExit";
                gameObject.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
                c.gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
            }
        }

        // The drop from the bottom of the controller to the first other collider straight below its centre.
        bool Ground(out float gap)
        {
            Bounds b = bounds;
            foreach (RaycastHit hit in Physics.Cast(b.center, 0f, Vector3.down, Mathf.Infinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                if (hit.collider != this) { gap = hit.distance - b.extents.y; return true; }
            gap = 0f;
            return false;
        }
    }
}
