// Stand-in for Unity's Material, Shader and MaterialPropertyBlock: named properties, keywords and render queues are kept and read back; nothing is shaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> idNames = new List<string>();
        public int renderQueue = 2000;
        /// <summary>
        /// Fixed at true, unlike Unity, which gives false for a shader the graphics device cannot
        /// run.
        /// </summary>
        public bool isSupported => true;

        Shader() { }

        // Every name is found (there are no shader assets to miss); the same name gives the same Shader.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) { id = idNames.Count + 1; ids[name] = id; idNames.Add(name); }
            return id;
        }
        /// <summary>
        /// An ID that did not come from PropertyToID maps to one shared name, so such IDs all read
        /// and write the same slot, unlike Unity, where each ID stands for its own property.
        /// </summary>
        internal static string IDToName(int id) => id > 0 && id <= idNames.Count ? idNames[id - 1] : "";
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public bool isEmpty => values.Count == 0;
        public void Clear() => values.Clear();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.IDToName(nameID), value);
        public void SetColor(string name, Color value) => values[name] = (Vector4)value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.IDToName(nameID), value);
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.IDToName(nameID), value);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.IDToName(nameID), value);

        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public float GetFloat(int nameID) => GetFloat(Shader.IDToName(nameID));
        public Color GetColor(string name) => GetVector(name);
        public Color GetColor(int nameID) => GetVector(Shader.IDToName(nameID));
        public Vector4 GetVector(string name) => values.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
        public Vector4 GetVector(int nameID) => GetVector(Shader.IDToName(nameID));
        public Texture GetTexture(string name) => values.TryGetValue(name, out object v) ? v as Texture : null;
        public Texture GetTexture(int nameID) => GetTexture(Shader.IDToName(nameID));
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private int m_CustomRenderQueue = -1;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly List<string> keywords = new List<string>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
            // A new material holds only a white _Color, whatever its shader, unlike Unity, where
            // it starts with every property its shader declares at that shader's defaults.
            props["_Color"] = (Vector4)Color.white;
        }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get => m_Shader; set => m_Shader = value; }
        public int renderQueue { get => m_CustomRenderQueue >= 0 ? m_CustomRenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); set => m_CustomRenderQueue = value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public string[] shaderKeywords { get => keywords.ToArray(); set { keywords.Clear(); if (value != null) foreach (string k in value) EnableKeyword(k); } }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            props.Clear();
            foreach (var p in mat.props) props[p.Key] = p.Value is float[] a ? a.Clone() : p.Value;
            keywords.Clear();
            keywords.AddRange(mat.keywords);
            m_CustomRenderQueue = mat.m_CustomRenderQueue;
        }

        /// <summary>
        /// True only for names that were set, or copied from another material, unlike Unity, which
        /// answers from the properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) => props.ContainsKey(name);
        public bool HasProperty(int nameID) => HasProperty(Shader.IDToName(nameID));

        public void EnableKeyword(string keyword) { if (!keywords.Contains(keyword)) keywords.Add(keyword); }
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);

        public void SetFloat(string name, float value) => props[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.IDToName(nameID), value);
        public void SetInt(string name, int value) => props[name] = (float)value;
        public void SetInt(int nameID, int value) => SetInt(Shader.IDToName(nameID), value);
        public void SetColor(string name, Color value) => props[name] = (Vector4)value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.IDToName(nameID), value);
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.IDToName(nameID), value);
        public void SetTexture(string name, Texture value) => props[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.IDToName(nameID), value);
        public void SetFloatArray(string name, float[] values) => props[name] = values.Clone();
        public void SetFloatArray(string name, List<float> values) => props[name] = values.ToArray();
        public void SetTextureOffset(string name, Vector2 value) { Vector4 st = ST(name); props[name + "_ST"] = new Vector4(st.x, st.y, value.x, value.y); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 st = ST(name); props[name + "_ST"] = new Vector4(value.x, value.y, st.z, st.w); }

        // Unset properties read as zero, black-transparent or null, as on a shader that lacks them.
        public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public float GetFloat(int nameID) => GetFloat(Shader.IDToName(nameID));
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => GetInt(Shader.IDToName(nameID));
        public Color GetColor(string name) => GetVector(name);
        public Color GetColor(int nameID) => GetVector(Shader.IDToName(nameID));
        public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
        public Vector4 GetVector(int nameID) => GetVector(Shader.IDToName(nameID));
        public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
        public Texture GetTexture(int nameID) => GetTexture(Shader.IDToName(nameID));
        public Vector2 GetTextureOffset(string name) { Vector4 st = ST(name); return new Vector2(st.z, st.w); }
        public Vector2 GetTextureScale(string name) { Vector4 st = ST(name); return new Vector2(st.x, st.y); }
        Vector4 ST(string name) => props.TryGetValue(name + "_ST", out object v) ? (Vector4)v : new Vector4(1f, 1f, 0f, 0f);
    }
}
