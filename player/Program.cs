using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// The start: does the engine's part. It registers the scenes (Scenes.cs), loads the one named on the command line
// (none: "LevelCore" with "BigWorld", as a new game starts), runs the frame loop and turns input lines into input.
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        Start(args.Length > 0 ? args[0] : null);
        string line;
        while (!FrameLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
            Execute(line);
        Application.Quit();
        return 0;
    }

    public static void Start(string scene)
    {
        if (scene == null)
        {
            SceneLoader.CurrentWorld = SceneLoader.WorldId.BigWorld;
            SceneManager.LoadScene("LevelCore");
            SceneManager.LoadScene(SceneLoader.WorldScenes[SceneLoader.CurrentWorld], LoadSceneMode.Additive);
        }
        else SceneManager.LoadScene(scene);
        FrameLoop.RunFrame();
    }

    // One line of input, then the frames it asks for (one unless "wait N").
    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        int frames = 1;
        switch (w[0])
        {
            case "wait": frames = w.Length > 1 ? int.Parse(w[1]) : 1; break;
            case "key": Input.SetKey(Key(w[1]), true); FrameLoop.RunFrame(); Input.SetKey(Key(w[1]), false); break;
            case "hold": Input.SetKey(Key(w[1]), true); break;
            case "release": Input.SetKey(Key(w[1]), false); break;
            case "mouse": Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0f); break;
            case "look": Input.SetAxis("Mouse X", F(w[1])); Input.SetAxis("Mouse Y", F(w[2])); break;
            case "axis": Input.SetAxis(w[1].Replace('_', ' '), F(w[2])); break;
            case "aim": Aim(new Vector3(F(w[1]), F(w[2]), F(w[3])), new Vector3(F(w[4]), F(w[5]), F(w[6]))); break;
            case "click": Click(line.Trim().Substring(6)); break;
            case "press": case "lift": Touch(w[1], w[0] == "press", Vector2.zero); break;
            case "drag": Touch(w[1], null, new Vector2(F(w[2]), F(w[3]))); break;
            case "slide": if (w.Length > 2) Slide(w[1], F(w[2])); else Debug.LogWarning("player: no value to slide to in '" + line + "'"); break;
            case "where": Debug.Log(line.Trim().Substring(6) + " at " + GameObject.Find(line.Trim().Substring(6))?.transform.position); return;
            case "text": Type(w[1], w.Length > 2 ? line.Trim().Substring(6 + w[1].Length) : ""); break;
            case "scene": SceneManager.LoadScene(w[1], w.Length > 2 && w[2] == "additive" ? LoadSceneMode.Additive : LoadSceneMode.Single); break;
            case "quit": Application.Quit(); return;
            default: Debug.LogWarning("player: unknown input '" + line + "'"); return;
        }
        for (int i = 0; i < frames && !FrameLoop.QuitRequested; i++) FrameLoop.RunFrame();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s, true);

    // Points the main camera from a position along a direction, as the player's look would; a first-person controller
    // that would turn it back each frame is stopped (the world scene's player: it then neither walks nor looks).
    public static void Aim(Vector3 from, Vector3 direction)
    {
        Camera cam = Camera.main;
        if (cam == null) { Debug.LogWarning("player: no main camera to aim"); return; }
        var walker = cam.GetComponentInParent<SmartFPController.FirstPersonController>();
        if (walker) walker.enabled = false;
        cam.transform.SetPositionAndRotation(from, Quaternion.LookRotation(direction));
    }

    // Types into the active input field at that name or path and ends the edit, as the on-screen keyboard would.
    public static void Type(string path, string text)
    {
        GameObject go = GameObject.Find(path);
        if (go == null || go.GetComponent<UnityEngine.UI.InputField>() == null) { Debug.LogWarning("player: no active input field at '" + path + "'"); return; }
        var field = go.GetComponent<UnityEngine.UI.InputField>();
        field.ActivateInputField();
        field.text = text;
        field.DeactivateInputField();
    }

    // Sets the active slider at that name or path to a value, as a drag of its handle would (its onValueChanged fires).
    public static void Slide(string path, float value)
    {
        var slider = GameObject.Find(path)?.GetComponent<UnityEngine.UI.Slider>();
        if (slider == null) { Debug.LogWarning("player: no active slider at '" + path + "'"); return; }
        slider.value = value;
    }

    // Clicks the active object at that name or path (PATH#N: the N-th child, from 0, of the object at PATH, for the rows
    // a list makes alike), as a tap on it through the event system would.
    public static bool Click(string path)
    {
        int hash = path.LastIndexOf('#');
        GameObject go = hash < 0 ? GameObject.Find(path) : GameObject.Find(path.Substring(0, hash))?.transform.GetChild(int.Parse(path.Substring(hash + 1))).gameObject;
        if (go == null) { Debug.LogWarning("player: nothing active to click at '" + path + "'"); return false; }
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
            h.OnPointerClick(new PointerEventData(EventSystem.current));
        return true;
    }

    // Where the finger was at its last event.
    static Vector2 finger;

    // Puts a finger down on (true), lifts it from (false) or drags it over (null, to an offset from its centre) the
    // active object at that path, as a touch on a touch control would; a drag's delta is its move since the finger's
    // last event.
    public static bool Touch(string path, bool? down, Vector2 offset)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) { Debug.LogWarning("player: nothing active to touch at '" + path + "'"); return false; }
        Vector2 position = (Vector2)go.transform.position + offset;
        var data = new PointerEventData(EventSystem.current) { position = position, delta = down == null ? position - finger : Vector2.zero };
        finger = position;
        if (down == true) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        else if (down == false) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        else foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
        return true;
    }
}
