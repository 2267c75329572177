// Stand-in for Unity's Mesh, CombineInstance and MeshFilter: geometry is kept, and normals, bounds and mesh combining are computed for real.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
        public Vector4 lightmapScaleOffset;
        public Vector4 realtimeLightmapScaleOffset;
    }

    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private int[][] m_SubMeshes = { new int[0] };
        [SerializeField] private Bounds m_Bounds;
        public IndexFormat indexFormat = IndexFormat.UInt16;

        public Mesh() { name = ""; }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = Copy(value); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = Copy(value); }
        public Vector2[] uv2 { get => (Vector2[])m_UV2.Clone(); set => m_UV2 = Copy(value); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = Copy(value); }
        public Color32[] colors32 { get => Array.ConvertAll(m_Colors, c => (Color32)c); set => m_Colors = value == null ? new Color[0] : Array.ConvertAll(value, c => (Color)c); }
        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        public int subMeshCount
        {
            get => m_SubMeshes.Length;
            set
            {
                var s = new int[Math.Max(0, value)][];
                for (int i = 0; i < s.Length; i++) s[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0];
                m_SubMeshes = s;
            }
        }

        // All sub-meshes one after another; setting makes a single sub-mesh and recomputes the bounds, as Unity does.
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (int[] s in m_SubMeshes) all.AddRange(s);
                return all.ToArray();
            }
            // Neither the length nor the indices are checked here, while Unity rejects a list
            // whose length is not a multiple of 3 or that refers to vertices the mesh does not
            // have.
            set { m_SubMeshes = new[] { Copy(value) }; RecalculateBounds(); }
        }

        public int[] GetTriangles(int submesh)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Length) throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
            return (int[])m_SubMeshes[submesh].Clone();
        }
        public void SetTriangles(int[] triangles, int submesh) => SetTriangles(triangles, submesh, true);
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Length) { Debug.LogError("Failed setting triangles. Submesh index is out of bounds."); return; }
            if (triangles != null && triangles.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
            // Only the length is checked here; Unity also rejects indices that refer to vertices
            // beyond the mesh's vertex count.
            m_SubMeshes[submesh] = Copy(triangles);
            if (calculateBounds) RecalculateBounds();
        }
        public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles.ToArray(), submesh, true);

        /// <summary>
        /// Empty here; in Unity this hints that the mesh will be updated often, so it is kept in
        /// buffers suited to frequent changes.
        /// </summary>
        public void MarkDynamic() { }

        public void Clear() => Clear(true);
        /// <summary>
        /// keepVertexLayout is ignored here; in Unity, passing true keeps the vertex attribute
        /// layout while the data is cleared.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0];
            m_UV = new Vector2[0]; m_UV2 = new Vector2[0]; m_Colors = new Color[0];
            m_SubMeshes = new[] { new int[0] };
            m_Bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = default(Bounds); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Area-weighted face normals summed per vertex; vertices are not welded, so split vertices keep hard edges.
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            foreach (int[] tris in m_SubMeshes)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                    n[a] += face; n[b] += face; n[c] += face;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        internal Mesh Duplicate(string newName)
        {
            var m = new Mesh { name = newName, indexFormat = indexFormat, m_Bounds = m_Bounds };
            m.m_Vertices = Copy(m_Vertices); m.m_Normals = Copy(m_Normals);
            m.m_UV = Copy(m_UV); m.m_UV2 = Copy(m_UV2); m.m_Colors = Copy(m_Colors);
            m.m_SubMeshes = Array.ConvertAll(m_SubMeshes, s => Copy(s));
            return m;
        }

        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true, false);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true, false);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) => CombineMeshes(combine, mergeSubMeshes, useMatrices, false);
        // Every vertex of each source mesh is moved by its matrix (normals by the inverse transpose, winding flipped for mirroring
        // matrices); its chosen sub-mesh becomes one sub-mesh of the result, or all go into one when mergeSubMeshes is true.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData)
        {
            var parts = new List<CombineInstance>();
            foreach (CombineInstance ci in combine)
                if (ci.mesh == null) Debug.LogError("Combine mesh instance is null");
                else parts.Add(ci);
            bool hasNormals = parts.Exists(p => p.mesh.m_Normals.Length > 0), hasUV = parts.Exists(p => p.mesh.m_UV.Length > 0);
            bool hasUV2 = parts.Exists(p => p.mesh.m_UV2.Length > 0), hasColors = parts.Exists(p => p.mesh.m_Colors.Length > 0);
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var uvs2 = new List<Vector2>(); var cols = new List<Color>();
            var subs = new List<int[]>(); var merged = new List<int>();
            foreach (CombineInstance ci in parts)
            {
                Mesh src = ci.mesh;
                Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
                // rows of the cofactor matrix of the upper 3x3: the inverse transpose scaled by the determinant
                Vector3 c0 = new Vector3(m.m11 * m.m22 - m.m12 * m.m21, m.m12 * m.m20 - m.m10 * m.m22, m.m10 * m.m21 - m.m11 * m.m20);
                Vector3 c1 = new Vector3(m.m02 * m.m21 - m.m01 * m.m22, m.m00 * m.m22 - m.m02 * m.m20, m.m01 * m.m20 - m.m00 * m.m21);
                Vector3 c2 = new Vector3(m.m01 * m.m12 - m.m02 * m.m11, m.m02 * m.m10 - m.m00 * m.m12, m.m00 * m.m11 - m.m01 * m.m10);
                float det = m.m00 * c0.x + m.m01 * c0.y + m.m02 * c0.z;
                float sign = det < 0f ? -1f : 1f;
                int start = verts.Count, count = src.m_Vertices.Length;
                for (int i = 0; i < count; i++)
                {
                    verts.Add(m.MultiplyPoint3x4(src.m_Vertices[i]));
                    if (hasNormals)
                    {
                        Vector3 n = i < src.m_Normals.Length ? src.m_Normals[i] : Vector3.zero;
                        norms.Add(new Vector3(Vector3.Dot(c0, n), Vector3.Dot(c1, n), Vector3.Dot(c2, n)).normalized * sign);
                    }
                    if (hasUV) uvs.Add(i < src.m_UV.Length ? src.m_UV[i] : Vector2.zero);
                    // The lightmap UVs are copied unchanged: hasLightmapData and each
                    // lightmapScaleOffset are ignored here, while Unity scales and offsets them
                    // when hasLightmapData is true.
                    if (hasUV2) uvs2.Add(i < src.m_UV2.Length ? src.m_UV2[i] : Vector2.zero);
                    if (hasColors) cols.Add(i < src.m_Colors.Length ? src.m_Colors[i] : Color.white);
                }
                int[] tris = ci.subMeshIndex >= 0 && ci.subMeshIndex < src.m_SubMeshes.Length ? src.m_SubMeshes[ci.subMeshIndex] : new int[0];
                var moved = new int[tris.Length];
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    moved[i] = tris[i] + start;
                    moved[i + 1] = tris[det < 0f ? i + 2 : i + 1] + start;
                    moved[i + 2] = tris[det < 0f ? i + 1 : i + 2] + start;
                }
                if (mergeSubMeshes) merged.AddRange(moved); else subs.Add(moved);
            }
            Clear();
            m_Vertices = verts.ToArray(); m_Normals = norms.ToArray(); m_UV = uvs.ToArray(); m_UV2 = uvs2.ToArray(); m_Colors = cols.ToArray();
            if (verts.Count > 65535 && indexFormat == IndexFormat.UInt16) indexFormat = IndexFormat.UInt32;
            m_SubMeshes = mergeSubMeshes ? new[] { merged.ToArray() } : subs.ToArray();
            if (m_SubMeshes.Length == 0) m_SubMeshes = new[] { new int[0] };
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        Mesh owned;   // the copy this filter made or was given through .mesh; a clone of the object makes its own

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        // Like Unity: the first read copies the shared mesh for this filter alone (or makes a new one when there is none).
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) owned = m_Mesh = new Mesh();
                else if (!ReferenceEquals(owned, m_Mesh)) owned = m_Mesh = m_Mesh.Duplicate(m_Mesh.name + " Instance");
                return m_Mesh;
            }
            set => owned = m_Mesh = value;
        }
    }
}
