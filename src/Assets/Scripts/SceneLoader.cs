/*
 * Keeps one static world selection and turns it into scene loads. Setters write CurrentWorld
 * directly or after parsing an enum name. The start methods record the world, then run a coroutine
 * on a caller-supplied MonoBehaviour; that coroutine waits for end of frame, loads "LevelCore" in
 * single mode, then adds the world's scene on top. The name checks scan WorldScenes values, not
 * keys.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader
{
    public enum WorldId
    {
        BigWorld,
        SpaceWorld,
        BattleWorld
    }
    public static WorldId CurrentWorld;
    /// <summary>
    /// Indexing WorldScenes[world] throws KeyNotFoundException for a WorldId with no entry, so each
    /// enum member needs a mapping here.
    /// </summary>
    public static Dictionary<WorldId, string> WorldScenes = new Dictionary<WorldId, string>()
    {
        {WorldId.BigWorld, "BigWorld" },
        {WorldId.SpaceWorld, "SpaceWorld" },
        {WorldId.BattleWorld, "BattleWorld" },
    };

    public static void AssignCurrentWorld(WorldId world)
    {
        CurrentWorld = world;
    }
    /// <summary>
    /// Matches scene names, the values, with case-sensitive string equality; a null or unlisted
    /// name returns false.
    /// </summary>
    public static bool ContainsSceneName(string sceneName)
    {
        foreach (var entry in WorldScenes)
        {
            if (entry.Value == sceneName)
            {
                return true;
            }
        }
        return false;
    }
    public static void SetCurrentWorld(WorldId world)
    {
        CurrentWorld = world;
    }
    static IEnumerator LoadWorldAdditiveRoutine(WorldId world)
    {
        // Waiting until end of frame lets the current frame finish before scenes are swapped.
        yield return new WaitForEndOfFrame();
        // The single-mode load replaces the loaded scenes, so it must come first; the additive
        // world scene then loads alongside LevelCore.
        SceneManager.LoadScene("LevelCore");
        SceneManager.LoadScene(WorldScenes[world], LoadSceneMode.Additive);
    }
    public static void StartCurrentWorld(MonoBehaviour runner)
    {
        SceneLoader.StartWorldLoad(SceneLoader.CurrentWorld, runner);
    }
    /// <summary>
    /// The inverse of the value scan: a null or unlisted name returns true.
    /// </summary>
    public static bool HasNoWorldNamed(string sceneName)
    {
        foreach (var entry in WorldScenes)
        {
            if (entry.Value == sceneName)
            {
                return false;
            }
        }
        return true;
    }
    public static void SetCurrentWorld(string world)
    {
        // Enum.Parse is case-sensitive here. "BigWorld" parses, "bigworld" throws
        // ArgumentException and leaves CurrentWorld unchanged. A numeric string such as "7" parses
        // to an undefined WorldId that fails later at the WorldScenes lookup.
        WorldId parsed = (WorldId)Enum.Parse(typeof(WorldId), world);
        SetCurrentWorld(parsed);
    }
    static IEnumerator LoadWorldRoutine(WorldId world)
    {
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene("LevelCore");
        SceneManager.LoadScene(WorldScenes[world], LoadSceneMode.Additive);
    }
    public static void SetWorldByName(string world)
    {
        WorldId parsed  = (WorldId)Enum.Parse(typeof(WorldId), world);
        SetCurrentWorld(parsed);
    }
    public static void ReplaceCurrentWorld(WorldId world)
    {
        CurrentWorld = world;
    }
    public static void StartWorldLoad(WorldId world, MonoBehaviour host)
    {
        CurrentWorld = world;
        // CurrentWorld already holds the requested world while this load is still pending.
        host.StartCoroutine(LoadWorldRoutine(world));
    }
    public static bool HasWorldScene(string sceneName)
    {
        foreach (KeyValuePair<WorldId, string> entry in WorldScenes)
        {
            if (entry.Value == sceneName)
            {
                return true;
            }
        }
        return false;
    }
    public static bool IsWorldNameUnknown(string sceneName)
    {
        foreach (var entry in WorldScenes)
        {
            if (entry.Value == sceneName)
            {
                return false;
            }
        }
        return true;
    }

    public static void SetPendingWorld(SceneLoader.WorldId world)
    {
        CurrentWorld = world;
    }
    public static void StartCurrentWorldRoutine(MonoBehaviour runner)
    {
        SceneLoader.StartWorldRoutine(SceneLoader.CurrentWorld, runner);
    }
    public static void LoadWorldByName(string world)
    {
        SceneLoader.WorldId parsed = (SceneLoader.WorldId)Enum.Parse(typeof(WorldId), world);
        SetCurrentWorld(parsed);
    }
    public static void SetPendingWorldByName(string world)
    {
        SceneLoader.WorldId parsed = (WorldId)Enum.Parse(typeof(WorldId), world);
        SetPendingWorld(parsed);
    }
    public static void StartWorldRoutine(WorldId world, MonoBehaviour host)
    {
        CurrentWorld = world;
        // CurrentWorld was just assigned, so this passes the same value as world.
        host.StartCoroutine(LoadWorldAdditiveRoutine(SceneLoader.CurrentWorld));
    }
    public static void StoreCurrentWorld(SceneLoader.WorldId world)
    {
        SceneLoader.CurrentWorld = world;
    }
    public static void QueuePendingWorldByName(string world)
    {
        // Follows the same parse rules as the other name-based setters.
        SceneLoader.WorldId parsed = (WorldId)System.Enum.Parse(typeof(WorldId), world);
        SceneLoader.SetPendingWorld(parsed);
    }
}
