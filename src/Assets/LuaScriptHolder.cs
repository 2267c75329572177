/*
 * Hosts one Lua script per object through the MoonSharp interpreter. LoadScript builds a sandboxed
 * script, exposes the listed API types and an "es" global bound to this object's MultiBlock, then
 * runs the file so it can define global functions. Start, Update, FixedUpdate and OnPlace each
 * call the Lua function of matching name if the script defines one. Print output and script errors
 * go to the Unity log, the in-game console and an "OnLuaConsoleMessage" event. LoadScript must run
 * before Start, since every callback reads _script.
 */
using MoonSharp.Interpreter;
using QFSW.QC;
using UnityEngine;

public class LuaScriptHolder : MonoBehaviour
{
    public string LuaScriptPath;

    public Script _script;

    public ModInfoJson ModInfo;

    private void Start() => ExecuteFunction("start");

    private void Update() => ExecuteFunction("update");

    private void FixedUpdate() => ExecuteFunction("fixedUpdate");

    public void OnPlace() => ExecuteFunction("onPlace");

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Receives Lua print output and sends it, prefixed "LUA: ", to the same three places as
    /// errors.
    /// </summary>
    private static void SendDebugMessage(string Message)
    {
        string msg = "LUA: " + Message;
        Debug.Log(msg);
        QuantumConsole.LogToConsole(msg);
        EventBus.DispatchEvent("OnLuaConsoleMessage",
            new TextArgs { Text = msg });
    }

    public void LoadScript(string path, ModInfoJson modInfo)
    {
        LuaScriptPath = path;
        ModInfo = modInfo;
        UnityScriptConverters.RegisterConverters();
        // Each type is registered so that instances, such as the "es" value, can be handed to Lua
        // as userdata.
        foreach (var type in new[] { typeof(ESAPI), typeof(RootAPI), typeof(RigidbodyAPI), typeof(MultiBlockAPI), typeof(TransformAPI), typeof(BlockAPI), typeof(PointAPI), typeof(SignAPI), typeof(SwitchAPI) })
            UserData.RegisterType(type);
        // Soft sandbox modules plus the load functions, so a script can pull in other files
        // through the mod loader set next.
        _script = new Script(CoreModules.Preset_SoftSandbox | CoreModules.LoadMethods);
        _script.Options.ScriptLoader = new ModScriptLoader(modInfo);
        _script.Options.DebugPrint = SendDebugMessage;
        _script.Globals["es"] = new ESAPI(base.GetComponent<MultiBlock>());

        try
        {
            _script.DoFile(path);
        }
        catch (SyntaxErrorException ex)
        {
            var msg = "LUA SYNTAX ERROR: " + ex.DecoratedMessage;
            Debug.Log(msg);
            QuantumConsole.LogToConsole(msg);
            EventBus.DispatchEvent("OnLuaConsoleMessage", new TextArgs { Text = msg });
        }
        catch (ScriptRuntimeException ex)
        {
            var msg = "LUA RUNTIME ERROR: " + ex.DecoratedMessage;
            Debug.Log(msg);
            QuantumConsole.LogToConsole(msg);
            EventBus.DispatchEvent("OnLuaConsoleMessage", new TextArgs { Text = msg });
        }
    }

    //*** FunctionExecute ***

    private void ExecuteFunction(string FunctionName)
    {
        try
        {
            // A global the script never defined reads as null, so a missing callback is skipped.
            if (_script.Globals[FunctionName] != null)
            {
                _script.Call(_script.Globals[FunctionName]);
            }
        }
        catch (ScriptRuntimeException ex)
        {
            var msg = "LUA RUNTIME ERROR: " + ex.DecoratedMessage;
            Debug.Log(msg);
            QuantumConsole.LogToConsole(msg);
            EventBus.DispatchEvent("OnLuaConsoleMessage", new TextArgs { Text = msg });
        }
    }
}
