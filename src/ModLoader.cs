/*
 * Finds user mods in the persistent data folder's mods directory and turns them into registry
 * entries and tool visuals. LoadMods reads the info.json in each subfolder. It records every
 * simple block in ModBlocksManager, keyed by uuid together with its owning mod, and adds a
 * BlockData for it to the registry. LoadTools makes sure the tools cache folder exists and then
 * runs LoadTool for three fixed tool folders. LoadTool unpacks a zip into the cache when needed,
 * fills the tool's BlockData from tool.json, and builds its textured mesh under a given parent.
 * The remaining helpers check for a mod folder by name or delete it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ModInfoJson
{
	/// <summary>
	/// LoadMods sets this from the folder name after deserializing, so any value in the JSON is
	/// overwritten; it is used to build icon paths.
	/// </summary>
	public string _dirname;
	public string name;
	public string preview;
	public string version;
	public string author;
	public string description;
	/// <summary>
	/// Initialized so that an info.json without simpleblocks gives an empty list and LoadMods adds
	/// no blocks for that mod.
	/// </summary>
	public List<SimpleBlockModJson> simpleblocks = new List<SimpleBlockModJson>();
}

[Serializable]
public class SimpleBlockModJson
{
	public string uuid;
	public string name;
	public string description;
	public string icon;
	public string dif;
	public string nor;
	public float normScale = 0f;
	public string met;
	public float smoothness = 0f;
	public string mesh;
	public float scale;
	public string collider;
	public Point colliderSize;
	public Point colliderOffset;
	public string script; 
}

[Serializable]
public class ToolJson
{
    public string icon;
    public string mesh;
    public string diffuse;
    public string normal;
    public string metallic;
    public float smoothness;
    public string emission;
    public string name;
    public string description;
    public string author;
    public string version;
    /// <summary>
    /// Multiplies Vector3.one for the tool mesh's local scale; if tool.json omits it, it stays 0.
    /// </summary>
    public float scale;
}

public static class ModLoader
{

    public static void LoadMods(BlockRegistry registry)
    {
        string persistentPath = Application.persistentDataPath + "/mods";
        if (!Directory.Exists(persistentPath))
        {
            Debug.Log("no mods folder, creating folder");
            Directory.CreateDirectory(persistentPath);
        }
        DirectoryInfo dir = new DirectoryInfo(persistentPath);
        DirectoryInfo[] dirs = dir.GetDirectories();
        foreach (DirectoryInfo item in dirs)
        {
            // This folder holds the tool archives and their cache, which LoadTools reads, so it is
            // not treated as a mod.
            if (item.Name == "tools")
                continue;
            string modPath = item.FullName + "/info.json";
            if (File.Exists(modPath))
            {
                var json = File.ReadAllText(modPath);
                ModInfoJson mod = JsonConvert.DeserializeObject<ModInfoJson>(json);
                mod._dirname = item.Name;
                foreach (var simpleblock in mod.simpleblocks)
                {
                    // Keyed by uuid, so a later block with the same uuid, in this mod or another,
                    // replaces the earlier entry; the owning mod info is stored under the same
                    // key.
                    ModBlocksManager.Instance.SimpleModBlocks[simpleblock.uuid] = simpleblock;
                    ModBlocksManager.Instance.ModInfos[simpleblock.uuid] = mod;
                    BlockType blockType = BlockType.SimpleModBlock;
                    // Only the exact string "wheel" selects the wheel kind; any other collider
                    // value, including null, keeps SimpleModBlock.
                    if (simpleblock.collider == "wheel")
						blockType = BlockType.WheelModBlock;
					// The block's description becomes the Category and its uuid the Alias; for
					// example, folder "cars" with icon "a.png" gives ResourcePath
					// <persistent>/mods/cars/a.png.
					registry.AddBlock28(new BlockData()
					{
						Label = simpleblock.name,
						Category = simpleblock.description, 
						ResourcePath = Application.persistentDataPath + "/mods/" + mod._dirname + "/" + simpleblock.icon,
						Kind = blockType,
						Description = "MOD: " + mod.name + " version: " + mod.version, 
						Alias = simpleblock.uuid
					});
                }
            }
            else
            {
                Debug.Log("no info.json found in " + modPath);
            }
        }
    }

	public static void LoadTools(MonoBehaviour injector, GameObject toolConnection1, Transform toolConnection1Obj, BlockData toolConnection1Block, GameObject toolHammer1, Transform toolHammer1Obj, BlockData toolHammer1Block, GameObject toolGravity1, Transform toolGravity1Obj, BlockData toolGravity1Block)
	{    
        // Creating the cache folder here gives LoadTool a parent folder to extract into.
        string path = Application.persistentDataPath + "/mods/tools/cache/";
        if (!Directory.Exists(path))
        {
            Debug.Log("no mods tools cache folder, creating folder");
            Directory.CreateDirectory(path);
        }
        // The connection tool gets the always-visible material, while the other two share the
        // standard material.
        LoadTool("connectiontool", ModBlocksManager.Instance.ToolAlwaysVisibleMaterial, toolConnection1Block, toolConnection1, toolConnection1Obj);
        LoadTool("hammertool", ModBlocksManager.Instance.StandardMaterial, toolHammer1Block, toolHammer1, toolHammer1Obj);
        LoadTool("gravitytool", ModBlocksManager.Instance.StandardMaterial, toolGravity1Block, toolGravity1, toolGravity1Obj);
    }

	private static void LoadTool(string folder, Material toolsMaterial, BlockData toolHammer1Block, GameObject toolHammer1, Transform toolHammer1Obj)
	{
		string path = Application.persistentDataPath + "/mods/tools/cache/";
		string zipPath = Application.persistentDataPath + "/mods/tools/";
		// Extraction runs only when no cached folder exists yet, so while a cache folder remains,
		// a newer zip for that tool is not extracted.
		if (!Directory.Exists(path + folder) && File.Exists(zipPath + folder + ".zip"))
		{
			int[] progress = new int[1];
			// The returned code is only logged; the next check uses the folder's presence to
			// decide whether loading goes ahead.
			int err = ZipNative.CreateDirectoryEntry(zipPath + folder + ".zip", path + folder, progress, null, null, null);
			Debug.Log("decompress: " + err);
		}
		// Without the cache folder or tool.json, the BlockData and GameObjects passed in are left
		// unchanged.
		if (Directory.Exists(path + folder) && File.Exists(path + folder + "/tool.json"))
		{
			var json = File.ReadAllText(path + folder + "/tool.json");
            ToolJson js = JsonConvert.DeserializeObject<ToolJson>(json);
            toolHammer1Block.ResourcePath = path + folder + "/" + js.icon;
            toolHammer1Block.IsModded = true;
            // Name and description override the block's values only when non-empty, but author and
            // version are always written, so missing values show as empty text.
            if(!string.IsNullOrEmpty(js.name))
                toolHammer1Block.Label = js.name;
            if(!string.IsNullOrEmpty(js.description))
                toolHammer1Block.Category = js.description; 
            toolHammer1Block.Description = "by " + js.author + " ver: " + js.version;
            toolHammer1Block.Tooltip = "";
			// Only the first object returned is used as the tool model.
			GameObject[] obj = ObjReader.use.ConvertFile(path + folder + "/" + js.mesh, useMaterials: false, toolsMaterial);
			GameObject go = obj[0];
			// The passed tool object is deactivated, and the new mesh is parented under the given
			// transform with zero local position and identity rotation.
			toolHammer1.SetActive(value: false);
			go.transform.parent = toolHammer1Obj;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one * js.scale;
			if (js.diffuse != null)
			{
				string filepath = path + folder + "/" + js.diffuse;
				if (File.Exists(filepath))
				{
					Texture2D texture = ModBlocksManager.Instance.LoadTexture(filepath);
					if (texture)
					{
						MeshRenderer[] componentsInChildren = go.GetComponentsInChildren<MeshRenderer>();
						foreach (MeshRenderer meshRenderer in componentsInChildren)
						{
							Material[] materials = meshRenderer.materials;
							foreach (Material material in materials)
							{
								if (material)
								{
									material.mainTexture = texture;
								}
							}
						}
					}
				}
			}
            // The keyword list grows across the normal and metallic steps, and each step replaces
            // every material's shaderKeywords with the list so far, so after both steps the
            // materials carry both keywords.
            List<string> keywords = new List<string>();
			if (js.normal != null)
			{
				string filepath2 = path + folder + "/" + js.normal;
				if (File.Exists(filepath2))
				{
					Texture2D texture2 = ModBlocksManager.Instance.LoadNormTexture(filepath2);
					if (texture2)
					{
                        keywords.Add("_NORMALMAP");
						MeshRenderer[] componentsInChildren2 = go.GetComponentsInChildren<MeshRenderer>();
						foreach (MeshRenderer meshRenderer2 in componentsInChildren2)
						{
							Material[] materials = meshRenderer2.materials;
							foreach (Material material2 in materials)
							{
								if (material2)
								{
									material2.SetTexture("_BumpMap", texture2);
                                    material2.shaderKeywords = keywords.ToArray();
                                }
							}
						}
					}
				}
			}
			if (js.metallic != null)
			{
				string filepath3 = path + folder + "/" + js.metallic;
				if (File.Exists(filepath3))
				{
					Texture2D texture3 = ModBlocksManager.Instance.LoadTexture(filepath3);
					// This smoothness is applied only if the metallic texture loads; otherwise
					// _Glossiness is not set in this branch.
					float smoothness = js.smoothness;
					if (texture3)
					{
                        keywords.Add("_METALLICGLOSSMAP");
						MeshRenderer[] componentsInChildren3 = go.GetComponentsInChildren<MeshRenderer>();
						foreach (MeshRenderer meshRenderer3 in componentsInChildren3)
						{
							Material[] materials = meshRenderer3.materials;
							foreach (Material material3 in materials)
							{
								if (material3)
								{
									material3.SetTexture("_MetallicGlossMap", texture3);
									material3.SetFloat("_Glossiness", smoothness);
                                    material3.shaderKeywords = keywords.ToArray();
                                }
							}
						}
					}
				}
			}
			else
			{
                // With no metallic entry, smoothness is still applied, and any keyword added by
                // the normal step is set again.
                MeshRenderer[] componentsInChildren4 = go.GetComponentsInChildren<MeshRenderer>();
				foreach (MeshRenderer meshRenderer4 in componentsInChildren4)
				{
					Material[] materials = meshRenderer4.materials;
					foreach (Material material4 in materials)
					{
						if (material4)
						{
							material4.SetFloat("_Glossiness", js.smoothness);
							material4.shaderKeywords = keywords.ToArray();
						}
					}
				}
			}
		}
	}
    /// <summary>
    /// Compares folder names exactly; GetDirectories throws if the mods directory is absent, and
    /// LoadMods is the method that creates it.
    /// </summary>
    public static bool ModExists(string folderName)
    {
        var directories = new DirectoryInfo(Application.persistentDataPath + "/mods/").GetDirectories();
        return directories.Select(d=>d.Name).Contains(folderName);
    }
    public static bool IsModEnabled(string folderName)
    {
        return false;
    }
    public static void DeleteMod(string folderName)
    {
        // ModsBrowser checks the id before the recursive delete, which removes the folder and
        // everything in it.
        if (!ModsBrowser.IsValidModId(folderName))
        {
            Debug.Log("invalid mod id: " + folderName);
            return;
        }
        Directory.Delete(Application.persistentDataPath + "/mods/" + folderName, true);
    }
}
