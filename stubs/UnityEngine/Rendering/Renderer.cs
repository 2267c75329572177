// Stand-in for Unity's renderers (Renderer, MeshRenderer, LineRenderer, Projector): materials with Unity's per-renderer copies, bounds and line points are kept; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private bool m_Enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        Material[] owned = new Material[0];   // the copies this renderer made; a clone of the object makes its own, as in Unity
        MaterialPropertyBlock block;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Always false here, since nothing is drawn; in Unity it is true while any camera sees the
        /// renderer.
        /// </summary>
        public bool isVisible => false;

        // Reading .material(s) copies each shared material once for this renderer alone, named "<name> (Instance)".
        Material Instance(int i)
        {
            Material m = m_Materials[i];
            if (m == null || (i < owned.Length && ReferenceEquals(owned[i], m))) return m;
            if (owned.Length < m_Materials.Length) Array.Resize(ref owned, m_Materials.Length);
            return owned[i] = m_Materials[i] = new Material(m) { name = m.name + " (Instance)" };
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length == 0 ? null : m_Materials[0];
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        public Material material
        {
            get => m_Materials.Length == 0 ? null : Instance(0);
            set { sharedMaterial = value; if (owned.Length == 0) owned = new Material[1]; owned[0] = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Instance(i); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; owned = (Material[])m_Materials.Clone(); }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { block = null; return; }
            block = new MaterialPropertyBlock();
            foreach (var p in properties.values) block.values[p.Key] = p.Value;
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (block != null) foreach (var p in block.values) dest.values[p.Key] = p.Value;
        }

        internal virtual Mesh BoundsMesh => null;
        // The world-space box around the mesh's local bounds moved by the transform (a point at the position when there is no mesh).
        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = mesh.bounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh BoundsMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f == null ? null : f.sharedMesh; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;

        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i]; }
    }

    public class Projector : Behaviour
    {
        public Material material;
    }
}
