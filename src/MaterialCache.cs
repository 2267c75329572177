/*
 * Keeps one shared lookup from MaterialKey to Unity Material, so that a material registered once
 * can be found again by a key built from its kind and properties. The single MaterialCache is
 * created lazily by whichever static accessor runs first, and every accessor returns that same
 * object afterwards. The insertion methods store a material only when no equal key is present, and
 * they log the entry count before storing. The lookup methods return the stored material or null.
 * Keys are matched through MaterialKey's Equals and GetHashCode, which compare only each key's
 * computed hash.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialCache
{
    /// <summary>
    /// Creates the shared cache on the first read and returns that same object on later reads; the
    /// null check and assignment use no lock.
    /// </summary>
    public static MaterialCache Instance
    {
        get
        {
            if (MaterialCache.instance == null)
            {
                MaterialCache.instance = new MaterialCache();
            }
            return MaterialCache.instance;
        }
    }

    /// <summary>
    /// Uses the same instance field as Instance, so calling different accessors one after another
    /// still yields a single cache.
    /// </summary>
    public static MaterialCache GetInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetCacheInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetDefaultInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetSingleton()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetGlobalInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetMainInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache LoadInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache ResolveInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetCachedInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache ObtainInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache GetSharedInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache FetchInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public static MaterialCache AcquireInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    /// <summary>
    /// Stores the material only when no equal key exists, so a later call with a matching key keeps
    /// the first material. The logged count is taken before the insert, so it reads 0 for the first
    /// entry.
    /// </summary>
    public void AddMaterialIfAbsent(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("MusicController:PlayByID > Song index invalid " + this.materials.Count);
            // After the ContainsKey check, this indexer assignment only ever adds an entry and
            // never replaces one.
            this.materials[key] = material;
        }
    }

    /// <summary>
    /// Follows the same add-if-absent rule as AddMaterialIfAbsent; only the logged text differs.
    /// </summary>
    public void RegisterMaterial(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("/recursive.zip" + this.materials.Count);
            this.materials[key] = material;
        }
    }

    public void StoreMaterial(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("OnDeleteFromMod" + this.materials.Count);
            this.materials[key] = material;
        }
    }

    public void InsertMaterial(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("<b>Touchpad</b>" + this.materials.Count);
            this.materials[key] = material;
        }
    }

    /// <summary>
    /// Returns null both when the key is absent and when a null material was stored under it, so
    /// the result alone cannot tell these cases apart.
    /// </summary>
    public Material LookupMaterial(MaterialKey key)
    {
        // ContainsKey and the indexer each do a lookup through MaterialKey.Equals, so any key
        // whose hash matches a stored key's hash returns that stored material.
        if (this.materials.ContainsKey(key))
        {
            return this.materials[key];
        }
        return null;
    }

    public void AddMaterial(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("{0:0.#} {1}" + this.materials.Count);
            this.materials[key] = material;
        }
    }

    /// <summary>
    /// Another lazy accessor on the shared instance field, with the same create-on-first-call
    /// behaviour as Instance.
    /// </summary>
    public static MaterialCache RetrieveInstance()
    {
        if (MaterialCache.instance == null)
        {
            MaterialCache.instance = new MaterialCache();
        }
        return MaterialCache.instance;
    }

    public void PutMaterial(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("_Range" + this.materials.Count);
            this.materials[key] = material;
        }
    }

    /// <summary>
    /// Performs the same null-on-miss lookup as LookupMaterial.
    /// </summary>
    public Material GetMaterial(MaterialKey key)
    {
        if (this.materials.ContainsKey(key))
        {
            return this.materials[key];
        }
        return null;
    }

    /// <summary>
    /// Follows the same add-if-absent rule as AddMaterialIfAbsent, with its own log text.
    /// </summary>
    public void SetMaterialIfMissing(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("_MainTex" + this.materials.Count);
            this.materials[key] = material;
        }
    }

    public UnityEngine.Material FindMaterial(MaterialKey key)
    {
        if (this.materials.ContainsKey(key))
        {
            return this.materials[key];
        }
        return null;
    }

    public Material TryGetMaterial(MaterialKey key)
    {
        if (this.materials.ContainsKey(key))
        {
            return this.materials[key];
        }
        return null;
    }

    public Material ResolveMaterial(MaterialKey key)
    {
        if (this.materials.ContainsKey(key))
        {
            return this.materials[key];
        }
        return null;
    }

    public Material ReadMaterial(MaterialKey key)
    {
        if (this.materials.ContainsKey(key))
        {
            return this.materials[key];
        }
        return null;
    }

    /// <summary>
    /// Follows the same add-if-absent rule as the other insert methods; a null key makes
    /// ContainsKey throw ArgumentNullException before anything is logged or stored.
    /// </summary>
    public void CacheMaterial(MaterialKey key, Material material)
    {
        if (!this.materials.ContainsKey(key))
        {
            Debug.Log("put mat: " + this.materials.Count);
            this.materials[key] = material;
        }
    }

    /// <summary>
    /// Shared by all add and lookup methods. No method here removes entries, so every stored
    /// material stays referenced for as long as the cache lives.
    /// </summary>
    private Dictionary<MaterialKey, UnityEngine.Material> materials = new Dictionary<MaterialKey, UnityEngine.Material>();

    /// <summary>
    /// Backing field for every static accessor; it stays null until the first of them runs.
    /// </summary>
    private static MaterialCache instance;
}
