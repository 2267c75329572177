/*
 * Blocks are looked up by uuid in two maps that are filled from outside, SimpleModBlocks and
 * ModInfos, and a uuid needs an entry in both before a model can be built. GetModel builds a model
 * the first time it is asked for one and caches it as an inactive template under this object.
 * InstantiateModel and GetPreview work only from copies of that template. GetPreview keeps one
 * copy per uuid under the preview object it is given.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The loaded mods' blocks by uuid: their info, their models (read once from the mod's OBJ and textures, kept inactive,
// copied on demand), the previews shown while placing them, and the sprites and textures read from the mods' folders.
public class ModBlocksManager : MonoBehaviour
{
    public static ModBlocksManager Instance;

    public Material StandardMaterial;
    public Material ToolAlwaysVisibleMaterial;

    public Dictionary<string, SimpleBlockModJson> SimpleModBlocks = new Dictionary<string, SimpleBlockModJson>();
    public Dictionary<string, ModInfoJson> ModInfos = new Dictionary<string, ModInfoJson>();

    private Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> previews = new Dictionary<string, GameObject>();

    private void Awake()
    {
        // Instance is set in Awake, so a second manager would replace the first.
        Instance = this;
    }

    public SimpleBlockModJson GetSimpleBlockModJson(string uuid)
    {
        SimpleBlockModJson block;
        return SimpleModBlocks.TryGetValue(uuid, out block) ? block : null;
    }

    public GameObject InstantiateModel(string uuid)
    {
        GameObject model = GetModel(uuid);
        // The template stays inactive, so each fresh copy also starts inactive.
        return model != null ? Instantiate(model) : null;
    }

    public GameObject GetPreview(string uuid, GameObject preview)
    {
        // Every cached preview is hidden first, so at most one is visible once the caller
        // activates the one returned.
        foreach (GameObject other in previews.Values)
        {
            if (other != null) other.SetActive(false);
        }
        GameObject go;
        // A null uuid skips the lookup, and InstantiateModel returns null for it, so nothing is
        // cached under a null key. A preview destroyed elsewhere compares equal to null and is
        // rebuilt.
        if (uuid == null || !previews.TryGetValue(uuid, out go) || go == null)
        {
            go = InstantiateModel(uuid);
            if (go == null) return null;
            // Setting the parent and then zeroing local position and rotation places the preview
            // exactly at the preview object's pose.
            go.transform.parent = preview.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            previews[uuid] = go;
        }
        return go;
    }

    private GameObject GetModel(string uuid)
    {
        GameObject model;
        if (uuid == null) return null;
        // A cached template that Unity has destroyed reads as null here, so it is rebuilt rather
        // than returned.
        if (models.TryGetValue(uuid, out model) && model != null) return model;
        SimpleBlockModJson block = GetSimpleBlockModJson(uuid);
        ModInfoJson mod;
        // ModInfos is keyed by the block's uuid as well, and gives the mod folder that holds the
        // block's files.
        if (block == null || !ModInfos.TryGetValue(uuid, out mod)) return null;
        string dir = Application.persistentDataPath + "/mods/" + mod._dirname + "/";
        // With no mesh file there is no model and nothing is cached, so this check runs again on
        // every call.
        if (string.IsNullOrEmpty(block.mesh) || !File.Exists(dir + block.mesh)) return null;
        model = new GameObject(block.name);
        // The template is deactivated before its parts are added, so it never renders; only its
        // copies appear in the scene.
        model.SetActive(false);
        model.transform.parent = transform;
        // Reading .material gives each part its own material instance, so the textures set below
        // apply to that part only.
        foreach (GameObject part in ObjReader.use.ConvertFile(dir + block.mesh, false, StandardMaterial))
        {
            part.transform.SetParent(model.transform, false);
            Material material = part.GetComponent<MeshRenderer>().material;
            if (File.Exists(dir + block.dif)) material.mainTexture = LoadTexture(dir + block.dif);
            if (File.Exists(dir + block.nor))
            {
                material.SetTexture("_BumpMap", LoadNormTexture(dir + block.nor));
                material.SetFloat("_BumpScale", block.normScale);
                // Shaders such as Unity's Standard one sample _BumpMap only when this keyword is
                // enabled.
                material.EnableKeyword("_NORMALMAP");
            }
            if (File.Exists(dir + block.met))
            {
                material.SetTexture("_MetallicGlossMap", LoadTexture(dir + block.met));
                material.EnableKeyword("_METALLICGLOSSMAP");
            }
            material.SetFloat("_Glossiness", block.smoothness);
        }
        // The scale goes on the template, so every copy inherits it; for example, a scale of 0.5
        // halves each axis.
        model.transform.localScale = Vector3.one * block.scale;
        models[uuid] = model;
        return model;
    }

    public Texture2D LoadTexture(string path)
    {
        // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
        // image. The last argument asks for mipmaps.
        var texture = new Texture2D(2, 2, TextureFormat.ARGB32, true);
        texture.LoadImage(File.ReadAllBytes(path));
        texture.name = Path.GetFileName(path);
        return texture;
    }

    // Normal maps are read like any texture (the stand-in keeps no colour space).
    public Texture2D LoadNormTexture(string path)
    {
        return LoadTexture(path);
    }

    public Sprite LoadSprite(string path)
    {
        // A missing file yields null here, whereas LoadTexture would throw reading it.
        if (!File.Exists(path)) return null;
        Texture2D texture = LoadTexture(path);
        // The pivot of (0.5, 0.5) centres the sprite, and 100 pixels make one world unit, so a
        // 200-pixel-wide image is 2 units wide.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
    }
}
