// Stand-in for the uOBJ package's ObjReader (and the runtime OBJ importer's ObjLoader): reads Wavefront OBJ text into
// meshes for real: positions, normals and uvs by index (negative indices too), polygons fanned into triangles, one
// object per "o"/"g" group with a MeshFilter and a MeshRenderer; normals are computed when the file gives none.
// Materials (.mtl) are not read: every renderer gets the standard material given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class ObjReader
{
    public static readonly ObjReader use = new ObjReader();

    public class ObjData
    {
        internal UnityWebRequest request;
        internal Material material;
        bool cancelled;
        GameObject[] objects;

        public bool isDone => cancelled || request.isDone;
        public float progress => request.downloadProgress;
        public void Cancel() => cancelled = true;

        public GameObject[] gameObjects
        {
            get
            {
                if (objects == null && !cancelled && request.isDone && string.IsNullOrEmpty(request.error))
                    objects = Read(request.downloadHandler.text, Path.GetFileNameWithoutExtension(request.url), material);
                return objects;
            }
        }
    }

    public GameObject[] ConvertFile(string objPath, bool useMaterials, Material standardMaterial)
    {
        return Read(File.ReadAllText(objPath), Path.GetFileNameWithoutExtension(objPath), standardMaterial);
    }

    public ObjData ConvertFileAsync(string objPath, bool useMaterials, Material standardMaterial)
    {
        var data = new ObjData { request = UnityWebRequest.Get(objPath), material = standardMaterial };
        data.request.SendWebRequest();
        return data;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static int Index(string s, int count)
    {
        int i = int.Parse(s, CultureInfo.InvariantCulture);
        return i < 0 ? count + i : i - 1;
    }

    static GameObject[] Read(string text, string name, Material material)
    {
        var v = new List<Vector3>();
        var vn = new List<Vector3>();
        var vt = new List<Vector2>();
        var objects = new List<GameObject>();
        var verts = new List<Vector3>();
        var norms = new List<Vector3>();
        var uvs = new List<Vector2>();
        var tris = new List<int>();
        var seen = new Dictionary<string, int>();
        bool allNormals = true;
        string objName = name;

        void Flush()
        {
            if (tris.Count > 0)
            {
                var mesh = new Mesh { name = objName };
                mesh.vertices = verts.ToArray();
                mesh.uv = uvs.ToArray();
                mesh.triangles = tris.ToArray();
                if (allNormals) mesh.normals = norms.ToArray();
                else mesh.RecalculateNormals();
                var go = new GameObject(objName);
                go.AddComponent<MeshFilter>().sharedMesh = mesh;
                go.AddComponent<MeshRenderer>().sharedMaterial = material;
                objects.Add(go);
            }
            verts.Clear(); norms.Clear(); uvs.Clear(); tris.Clear(); seen.Clear();
            allNormals = true;
        }

        foreach (string line in text.Split('\n'))
        {
            string[] t = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (t.Length == 0) continue;
            switch (t[0])
            {
                case "v": v.Add(new Vector3(F(t[1]), F(t[2]), F(t[3]))); break;
                case "vn": vn.Add(new Vector3(F(t[1]), F(t[2]), F(t[3]))); break;
                case "vt": vt.Add(new Vector2(F(t[1]), t.Length > 2 ? F(t[2]) : 0f)); break;
                case "o":
                case "g":
                    Flush();
                    objName = t.Length > 1 ? t[1] : name;
                    break;
                case "f":
                    var face = new List<int>();
                    for (int i = 1; i < t.Length; i++)
                    {
                        if (!seen.TryGetValue(t[i], out int index))
                        {
                            string[] p = t[i].Split('/');
                            index = seen[t[i]] = verts.Count;
                            verts.Add(v[Index(p[0], v.Count)]);
                            uvs.Add(p.Length > 1 && p[1] != "" ? vt[Index(p[1], vt.Count)] : Vector2.zero);
                            bool hasNormal = p.Length > 2 && p[2] != "";
                            norms.Add(hasNormal ? vn[Index(p[2], vn.Count)] : Vector3.zero);
                            allNormals &= hasNormal;
                        }
                        face.Add(index);
                    }
                    for (int i = 2; i < face.Count; i++) tris.AddRange(new[] { face[0], face[i - 1], face[i] });
                    break;
            }
        }
        Flush();
        return objects.ToArray();
    }
}

public static class ObjLoader
{
    // The whole file under one object named after it.
    public static GameObject Load(string path)
    {
        var root = new GameObject(Path.GetFileNameWithoutExtension(path));
        foreach (GameObject part in ObjReader.use.ConvertFile(path, false, new Material(Shader.Find("Standard"))))
            part.transform.SetParent(root.transform, false);
        return root;
    }
}
