/*
 * Wraps game objects in small API classes that MoonSharp Lua scripts can call: multi-blocks, their
 * root, its rigidbody, and transforms. Constructors are marked MoonSharpHidden, so scripts only
 * get wrappers handed to them. ESAPI is built around one MultiBlock and is the entry point. From
 * there scripts reach the root and rigidbody through MultiBlockAPI, find other multi-blocks by
 * raycast, and play a mod's sound files through an AudioSource that is added to the multi-block on
 * demand. Mod file paths resolve under persistentDataPath/mods/<dirname> and are refused if they
 * resolve outside it.
 */
using System.Collections;
using System.IO;
using Beebyte.Obfuscator;
using MoonSharp.Interpreter;
using UnityEngine;

[DoNotFake]
public class ESAPI
{
    [MoonSharpHidden]
    public ESAPI(MultiBlock mb)
    {
        MultiBlock = new MultiBlockAPI(mb);
    }

    public MultiBlockAPI MultiBlock { get; }

    public RootAPI Root => MultiBlock.Root;

    public void Destroy()
    {
        MultiBlock.Destroy();
    }

    public MultiBlockAPI TryGetMultiBlock(Vector3 pos, Vector3 dir, float rayLength)
    {
        RaycastHit hit;
        // Only hits on the Default and PaintTrigger layers count. A collider carrying a
        // MultiBlock, or a MultiBlockProxy pointing at one, yields a fresh wrapper; any other hit,
        // or none within rayLength, gives null.
        if (Physics.Raycast(pos, dir, out hit, rayLength, LayerMask.GetMask("Default", "PaintTrigger")))
        {
            var mb = hit.collider.GetComponent<MultiBlock>();
            if (mb) return new MultiBlockAPI(mb);
            var mbp = hit.collider.GetComponent<MultiBlockProxy>();
            if (mbp) return new MultiBlockAPI(mbp.MultiBlock);
        }
        return null;
    }

    public void SetSoundVolume(float volume)
    {
        // GetAudioSource creates the source if it is absent, so volume and loop can be set before
        // the first PlaySound and are kept by it.
        GetAudioSource().volume = volume;
    }
    public void SetSoundLoop(bool value)
    {
        GetAudioSource().loop = value;
    }

    public void PlaySound(string path)
    {
        // The mod is found through the LuaScriptHolder on the same GameObject as the multi-block.
        var mod = MultiBlock.GetMultiBlock().GetComponent<LuaScriptHolder>().ModInfo;
        string modDir = Application.persistentDataPath + "/mods/" + mod._dirname;
        string filePath = modDir + Path.DirectorySeparatorChar + path;
        // A path such as "../x.wav" that resolves outside the mod folder is dropped without any
        // error.
        if (!IsInsideFolder(modDir, filePath))
            return;
        string pathToFile = $"file:///" + filePath;

        // The coroutine runs on the multi-block's MonoBehaviour, so playback starts only after
        // loading finishes, some frames after this call returns.
        MultiBlock.GetMultiBlock().StartCoroutine(LoadClipAndPlay(pathToFile));
    }

    static bool IsInsideFolder(string folder, string path)
    {
        try
        {
            // The appended separator stops a prefix match on a sibling folder: root
            // ".../mods/abc/" does not prefix ".../mods/abc2/s.wav". The comparison is ordinal, so
            // it is case-sensitive.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            // Any failure resolving either path counts as outside the folder.
            return false;
        }
    }

    IEnumerator LoadClipAndPlay(string path)
    {
        WWW www = new WWW(path);
        // Yielding the WWW suspends the coroutine until the download has finished.
        yield return www;

        // The data is decoded as WAV whatever the file extension, as a non-3D, non-streamed clip.
        var clip = www.GetAudioClip(false, false, AudioType.WAV);

        var auSource = GetAudioSource();
        // The shared source's previous clip is replaced, so only one mod sound plays per
        // multi-block.
        auSource.clip = clip;
        auSource.Play();
    }

    AudioSource GetAudioSource()
    {
        AudioSource source = MultiBlock.GetMultiBlock().GetComponent<AudioSource>();
        if (!source)
        {
            source = MultiBlock.GetMultiBlock().gameObject.AddComponent<AudioSource>();
        }

        return source;
    }
}

[DoNotFake]
public class RootAPI
{
    Root _root;
    [MoonSharpHidden]
    public RootAPI(Root root)
    {
        _root = root;
    }

    public BlockAPI GetBlock(int x, int y, int z)
    {
        // Integer coordinates key into the root's block matrix. An empty cell returns null rather
        // than throwing.
        var pt = new Point(x, y, z);
        if (!_root.GetMatrix().ContainsKey(pt))
            return null;
        return new BlockAPI(_root.GetMatrix()[pt]);
    }

    public BlockAPI GetBlock(Vector3 pos)
    {
        // Each component is floored, so (1.7, -0.2, 3) reads cell (1, -1, 3).
        return GetBlock(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z));
    }

    public RigidbodyAPI Rigidbody
    {
        get
        {
            // A new wrapper is built on every read; null when the root has no Rigidbody.
            var rb = _root.GetComponent<Rigidbody>();
            if (rb)
                return new RigidbodyAPI(rb);
            return null;
        }
    }
}

/// <summary>
/// Thin pass-through, so every setter changes the live physics body at once.
/// </summary>
[DoNotFake]
public class RigidbodyAPI
{
    Rigidbody _rigidbody;

    [MoonSharpHidden]
    public RigidbodyAPI(Rigidbody rigidbody)
    {
        _rigidbody = rigidbody;
    }

    public bool IsKinematic { get => _rigidbody.isKinematic; set => _rigidbody.isKinematic = value; }
    public float Mass => _rigidbody.mass;
    public Vector3 WorldCenterOfMass => _rigidbody.worldCenterOfMass;
    public Vector3 LocalCenterOfMass => _rigidbody.centerOfMass;
    public Vector3 Velocity { get => _rigidbody.velocity; set => _rigidbody.velocity = value; }
    public bool UseGravity { get => _rigidbody.useGravity; set => _rigidbody.useGravity = value; }
    public Vector3 Position { get => _rigidbody.position; set => _rigidbody.position = value; }

    public void AddForceAtPosition(Vector3 force, Vector3 pos)
    {
        // The position is in world space and uses the default ForceMode.Force.
        _rigidbody.AddForceAtPosition(force, pos);
    }

    public void AddTorque(Vector3 torque)
    {
        _rigidbody.AddTorque(torque);
    }
}

[DoNotFake]
public class MultiBlockAPI
{
    MultiBlock _multiBlock;

    SignAPI _sign;
    SwitchAPI _switch;

    TransformAPI _cachedTransformApi;

    [MoonSharpHidden]
    public MultiBlockAPI(MultiBlock mb)
    {
        _multiBlock = mb;
    }

    public System.Collections.Generic.List<BlockAPI> Blocks {
        get {
            // A new list of new wrappers is built on each read, so changing the list from Lua does
            // not change the multi-block.
            var list = new System.Collections.Generic.List<BlockAPI>();
            foreach (var b in _multiBlock.Blocks)
            {
                list.Add(new BlockAPI(b));
            }
            return list;
        }
    }

    /// <summary>
    /// This type name is also what Sign and Switch compare against to decide whether to return a
    /// wrapper.
    /// </summary>
    public string Type => _multiBlock.ItemType.ToString();

    [MoonSharpHidden]
    public MultiBlock GetMultiBlock()
    {
        return _multiBlock;
    }

    public bool IsPaintable
    {
        get
        {
            switch (_multiBlock.ItemType)
            {
                case BlockType.Corner:
                case BlockType.Cube:
                case BlockType.Edge:
                case BlockType.Inner:
                    return true;
            }
            return false;
        }
    }

    public void Paint(Color color)
    {
        if (IsPaintable)
        {
            switch (_multiBlock.ItemType)
            {
                case BlockType.Corner:
                case BlockType.Cube:
                case BlockType.Edge:
                case BlockType.Inner:
                    // Uses the first Paintable found on the multi-block or its children; if none
                    // is found, painting does nothing.
                    var paintable = _multiBlock.GetComponentInChildren<Paintable>();
                    if (paintable)
                    {
                        PaintGun.ApplyPaintToPaintableSecondary(paintable, color);
                    }

                    break;
            }
        }
    }

    public SignAPI Sign
    {
        get
        {
            // The wrapper is created on first access and reused afterwards; other block types get
            // null.
            if (Type == BlockType.Sign.ToString())
            {
                if (_sign == null)
                {
                    _sign = new SignAPI(_multiBlock.gameObject.GetComponent<Sign>());
                }

                return _sign;
            }
            return null;
        }
    }

    public SwitchAPI Switch
    {
        get
        {
            if (Type == BlockType.Switch.ToString())
            {
                if (_switch == null)
                {
                    _switch = new SwitchAPI(_multiBlock.gameObject.GetComponent<Switcher>());
                }

                return _switch;
            }
            return null;
        }
    }

    public void Destroy()
    {
        // Nothing is deleted here. The root and the first block's point are sent as an
        // OnDeleteFromMod event for listeners to act on, which needs at least one block.
        Root rootData = _multiBlock.Root;
        Point pos = _multiBlock.Blocks[0].PointInRoot;

        RootPointArgs e = new RootPointArgs()
        {
            HitPoint = pos,
            Target = rootData
        };
        EventBus.DispatchEvent("OnDeleteFromMod", e);
    }

    /// <summary>
    /// Each access builds a new RootAPI; Rigidbody goes through it as well.
    /// </summary>
    public RootAPI Root => new RootAPI(_multiBlock.Root);
    public RigidbodyAPI Rigidbody => Root.Rigidbody;

    public Vector3 Position => Transform.Position;

    public TransformAPI Transform
    {
        get
        {
            if (_cachedTransformApi == null)
            {
                // Wrapped once and cached, so Position and Transform share one wrapper.
                _cachedTransformApi = new TransformAPI(_multiBlock.CachedTransform);
            }

            return _cachedTransformApi;
        }
    }
}

[DoNotFake]
public class TransformAPI
{
    Transform _transform;

    [MoonSharpHidden]
    public TransformAPI(Transform transform)
    {
        _transform = transform;
    }

    public Vector3 Position => _transform.position;

    public Vector3 Up => _transform.up;
    public Vector3 Forward => _transform.forward;
    public Vector3 Right => _transform.right;

    /// <summary>
    /// Down, Left and Back are the negated world-space up, right and forward vectors.
    /// </summary>
    public Vector3 Down => -_transform.up;
    public Vector3 Left => -_transform.right;
    public Vector3 Back => -_transform.forward;
}
