/*
 * Supplies MoonSharp with Lua source text from a mod's own folder under
 * persistentDataPath/mods/<dirname>. LoadFile and ScriptFileExists share the same inside-folder
 * check, so a name that resolves outside that folder is treated as missing.
 */
using System.IO;
using MoonSharp.Interpreter.Loaders;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ModScriptLoader : ScriptLoaderBase
{
    ModInfoJson _modInfo;
    public ModScriptLoader(ModInfoJson modInfo)
    {
        _modInfo = modInfo;
        // MoonSharp replaces "?" with the module name, so require("x") tries "x" and then "x.lua".
        ModulePaths = new[] { "?", "?.lua" };
    }
    public override object LoadFile(string file, MoonSharp.Interpreter.Table globalContext)
    {
        string modsPath = Application.persistentDataPath + "/mods/";
        string modDir = modsPath + _modInfo._dirname;
        string scriptPath = modDir + Path.DirectorySeparatorChar + file;
        Debug.Log("lua script path: " + scriptPath);
        if (IsInsideFolder(modDir, scriptPath) && File.Exists(scriptPath))
        {
            string text = File.ReadAllText(scriptPath);
            return text;
        }
        Debug.Log("lua file not found: " + file);
        // Throwing a ScriptRuntimeException makes a missing or out-of-folder file a Lua error in
        // the calling script, rather than a null result.
        throw new MoonSharp.Interpreter.ScriptRuntimeException("lua file not found: " + file);
    }
    private static bool IsInsideFolder(string folder, string path)
    {
        try
        {
            // A trailing separator is added so that a sibling folder whose name starts with the
            // mod's name does not pass the prefix test.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }
    public override bool ScriptFileExists(string name)
    {
        string modDir = Application.persistentDataPath + "/mods/" + _modInfo._dirname;
        string path = modDir + Path.DirectorySeparatorChar + name;
        return IsInsideFolder(modDir, path) && File.Exists(path);
    }
}
