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
        return null;
    }
    private static bool IsInsideFolder(string folder, string path)
    {
        try
        {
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
        string path = _modInfo._dirname + name;
        return File.Exists(path);
    }
}
