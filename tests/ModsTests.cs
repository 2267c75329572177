using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The mods catalogue from a server on this machine, loading mods, their Lua scripts.
public class ModsTests : GameTest
{
    // Serves the files given (path -> bytes) on 127.0.0.1 at a free port until disposed; the mods address points at it.
    sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public Server()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Set before any request is made, so the game fetches from this server.
            Environment.SetEnvironmentVariable("EVERTECH_MODS_URL", $"http://127.0.0.1:{port}/mods");
            listener.BeginGetContext(Serve, null);
        }

        /// <summary>
        /// Re-arms the accept before answering, so the next request is taken at once. After Dispose
        /// closes the listener, EndGetContext throws and the catch ends the loop. Paths are looked
        /// up as sent, for example "/mods/crate/crate.zip"; an unknown path gets 404 with an empty
        /// body.
        /// </summary>
        void Serve(IAsyncResult ar)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(ar); listener.BeginGetContext(Serve, null); }
            catch (Exception) { return; }
            if (Files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body)) context.Response.OutputStream.Write(body, 0, body.Length);
            else context.Response.StatusCode = 404;
            context.Response.Close();
        }

        public void Dispose()
        {
            // Cleared before closing so that later tests do not reach a closed server.
            Environment.SetEnvironmentVariable("EVERTECH_MODS_URL", null);
            listener.Close();
        }
    }

    /// <summary>
    /// leaveOpen keeps the MemoryStream usable after the archive is disposed. The archive writes
    /// its directory on dispose, so ToArray must come after the using block.
    /// </summary>
    static byte[] Zip(Dictionary<string, string> files)
    {
        var bytes = new MemoryStream();
        using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create, true))
            foreach (var f in files)
                using (var w = new StreamWriter(zip.CreateEntry(f.Key).Open())) w.Write(f.Value);
        return bytes.ToArray();
    }

    /// <summary>
    /// One simple block, crate-1, at scale 0.5 with script crate.lua; the tests compare extracted
    /// files against this exact text.
    /// </summary>
    const string Info = "{\"name\":\"Crate\",\"preview\":\"icon.png\",\"version\":\"1.0\",\"author\":\"me\",\"description\":\"a crate\"," +
        "\"simpleblocks\":[{\"uuid\":\"crate-1\",\"name\":\"Crate\",\"description\":\"wooden\",\"icon\":\"icon.png\",\"mesh\":\"crate.obj\"," +
        "\"scale\":0.5,\"script\":\"crate.lua\"}]}";

    string ModsPath => Path.Combine(DataPath, "mods");

    /// <summary>
    /// Gives null while no card has that ID.
    /// </summary>
    static ModCard Card(string id) => GameObject.Find("Canvas/ModsBrowser").GetComponentsInChildren<ModCard>().FirstOrDefault(c => c.ID == id);

    static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void CatalogueIsListedAModDownloadedExtractedAndDeletedAndBadIdsRefused()
    {
        using var server = new Server();
        // Called only after the Server exists, so ModsUrl already points at it.
        string entry(string id) => $"{{\"id\":\"{id}\",\"image\":\"{ModCatalogLoader.ModsUrl}/{id}.png\",\"title\":\"{id}\",\"description\":\"d\",\"version\":\"1\",\"author\":\"a\"}}";
        server.Files["/mods/mods.json"] = Encoding.UTF8.GetBytes($"{{\"mods\":[{entry("crate")},{entry("broken")},{entry("big")},{entry("../evil")}]}}");
        server.Files["/mods/crate/crate.zip"] = Zip(new Dictionary<string, string> { ["info.json"] = Info, ["crate.lua"] = "print('hi')" });
        server.Files["/mods/broken/broken.zip"] = Encoding.UTF8.GetBytes("not a zip");
        // 4 << 20 is 4,194,304 zero characters, which makes extraction last long enough to press
        // Cancel while the caption reads "Extracting...".
        server.Files["/mods/big/big.zip"] = Zip(new Dictionary<string, string> { ["info.json"] = Info, ["big.bin"] = new string('0', 4 << 20) });
        server.Files["/mods/../evil/../evil.zip"] = Encoding.UTF8.GetBytes("x");
        Program.Start("LevelCore");
        Directory.CreateDirectory(ModsPath);
        Assert.True(Program.Click("Canvas/ModsButton"));
        Assert.True(FramesUntil(() => Card("broken") != null));
        // Four cards, one per catalogue entry, including "../evil".
        Assert.Equal(4, GameObject.Find("Canvas/ModsBrowser/Content").GetComponentsInChildren<ModCard>().Length);
        Assert.True(Card("crate").InstallButton.activeSelf && !Card("crate").UninstallButton.activeSelf);

        Click(Card("crate").InstallButton);
        Assert.True(FramesUntil(() => Card("crate").UninstallButton.activeSelf));
        Assert.Equal(Info, File.ReadAllText(Path.Combine(ModsPath, "crate", "info.json")));
        Assert.False(Card("crate").InstallButton.activeSelf);
        Assert.False(GameObject.Find("Canvas/ModsBrowser/DownloadPopup"));

        // The zip served for broken is plain text.
        Click(Card("broken").InstallButton);
        Assert.True(FramesUntil(() => GameObject.Find("Canvas/ModsBrowser/ErrorPopup")));
        Assert.Equal("could not initialize zip archive", Find<Text>("Canvas/ModsBrowser/ErrorPopup/ErrorMessage").text);
        Assert.True(Card("broken").InstallButton.activeSelf && !Card("broken").UninstallButton.activeSelf);
        Program.Click("Canvas/ModsBrowser/ErrorPopup/OkButton");

        // Cancelled while extracting: nothing stays installed and the card offers the install again.
        Click(Card("big").InstallButton);
        Assert.True(FramesUntil(() => Find<Text>("Canvas/ModsBrowser/DownloadPopup/Caption").text == "Extracting..."));
        Program.Click("Canvas/ModsBrowser/DownloadPopup/CancelButton");
        Assert.True(FramesUntil(() => Card("big").InstallButton.activeSelf, 5f));
        Assert.False(Directory.Exists(Path.Combine(ModsPath, "big")));

        // Refused at once, with no frames waited, and no download file is left behind.
        Click(Card("../evil").InstallButton);
        Assert.Equal("invalid mod id", Find<Text>("Canvas/ModsBrowser/ErrorPopup/ErrorMessage").text);
        Assert.False(Directory.Exists(Path.Combine(DataPath, "downloads", "..", "evil.zip")));
        // Both ids point at the mods folder itself, so neither call may remove the crate folder.
        ModLoader.DeleteMod("..");
        ModLoader.DeleteMod("crate/..");
        Assert.True(Directory.Exists(Path.Combine(ModsPath, "crate")));

        // Uninstall removes the folder within the click, without waiting frames.
        Click(Card("crate").UninstallButton);
        Assert.False(Directory.Exists(Path.Combine(ModsPath, "crate")));
        Assert.True(Card("crate").InstallButton.activeSelf && !Card("crate").UninstallButton.activeSelf);
    }

    // A mod as a player unpacks it into mods/: info.json, an icon, an OBJ quad, a Lua script and a module it requires.
    void WriteMod(string script)
    {
        string dir = Path.Combine(ModsPath, "crate");
        Directory.CreateDirectory(dir);
        // Info ends in its only "]}", so the replacement appends a second block, wheel-1, to the
        // simpleblocks array.
        File.WriteAllText(Path.Combine(dir, "info.json"), Info.Replace("]}", ",{\"uuid\":\"wheel-1\",\"name\":\"Wheel\",\"collider\":\"wheel\",\"icon\":\"icon.png\"}]}"));
        File.WriteAllBytes(Path.Combine(dir, "icon.png"), new Texture2D(16, 8).EncodeToPNG());
        // A single face with four vertices; the test below expects it split into triangles 0,1,2
        // and 0,2,3.
        File.WriteAllText(Path.Combine(dir, "crate.obj"), "o Crate\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nvn 0 0 1\nf 1/1/1 2/2/1 3/3/1 4/4/1\n");
        File.WriteAllText(Path.Combine(dir, "crate.lua"), script);
        File.WriteAllText(Path.Combine(dir, "lib.lua"), "return { greeting = 'from lib' }");
        // A script outside the mod folder, used to check that mods cannot read it.
        Directory.CreateDirectory(Path.Combine(ModsPath, "other"));
        File.WriteAllText(Path.Combine(ModsPath, "other", "secret.lua"), "print('secret read')");
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so this list starts empty in every test.
    /// </summary>
    readonly List<string> lua = new List<string>();

    Root StartWorld()
    {
        Program.Start(null);
        EventBus.AddListener("OnLuaConsoleMessage", e => lua.Add(((TextArgs)e).Text));
        var root = new GameObject("object").AddComponent<Root>();
        // Kinematic, so physics does not move the root during the test.
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        // Lets frames run so the Start methods, including Root's, have run before placing.
        Frames();
        return root;
    }

    // As the placers do: a copy of the prefab under the root (in the middle of grid cell x), put into it; a mod block then
    // gets its uuid, Init and onPlace.
    static MultiBlock Place(Root root, BlockType type, float x, string uuid = null)
    {
        // Adding 0.25 centres the block in its 0.5 cell: x = 0 gives 0.25 / 0.5 = 0.5, floored to
        // cell 0; x = 0.5 gives cell 1; x = 2 gives 4.5, so cell 4.
        var go = UnityEngine.Object.Instantiate(Scenes.BlockPrefab(type), root.transform.TransformPoint(new Vector3(x + 0.25f, 0.25f, 0.25f)), root.transform.rotation, root.transform);
        var mb = go.GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        if (uuid != null)
        {
            var mod = go.GetComponent<SimpleModBlock>();
            mod.UUID = uuid;
            mod.Init();
            go.GetComponent<LuaScriptHolder>()?.OnPlace();
        }
        return mb;
    }

    [Fact]
    public void ModFolderLoadsIntoTheInventoryAndPlacingItBuildsItsModelAndRunsOnPlace()
    {
        WriteMod("local lib = require('lib')\nfunction onPlace() print('placed ' .. es.MultiBlock.Type .. ' ' .. lib.greeting) end\nfunction start() print('started') end");
        var root = StartWorld();
        var registry = new BlockRegistry();
        ModLoader.LoadMods(registry);
        // The order follows the blocks in info.json.
        Assert.Equal(new[] { BlockType.SimpleModBlock, BlockType.WheelModBlock }, registry.Blocks.Select(b => b.Kind));
        BlockData crate = registry.Blocks[0];
        Assert.Equal(("Crate", "crate-1", "MOD: Crate version: 1.0"), (crate.Label, crate.Alias, crate.Description));
        Assert.Equal(16, crate.LoadModBlockSprite().texture.width);

        var mb = Place(root, BlockType.SimpleModBlock, 0f, "crate-1");
        Assert.False(mb.GetComponent<SimpleModBlock>().PlaceHolderCube.activeSelf);
        MeshFilter filter = mb.GetComponentsInChildren<MeshFilter>().Single(f => f.sharedMesh.name == "Crate");
        Mesh mesh = filter.sharedMesh;
        Assert.Equal(4, mesh.vertexCount);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        Assert.Equal(new Vector2(1f, 1f), mesh.uv[2]);
        Assert.Equal(new Vector3(0f, 0f, 1f), mesh.normals[3]);
        Assert.Equal(Vector3.one * 0.5f, filter.transform.parent.localScale);
        // onPlace ran inside Place, before any frame; start prints only after Frames.
        Assert.Equal(new[] { "LUA: placed SimpleModBlock from lib" }, lua);
        Frames();
        Assert.Equal("LUA: started", lua.Last());
    }

    [Fact]
    public void ScriptCanReadNoFileOutsideItsModFolder()
    {
        // pcall returns false first when a load is refused, so both printed lines start "LUA:
        // false".
        WriteMod("function onPlace()\n print(pcall(dofile, '../other/secret.lua'))\n print(pcall(require, '../other/secret'))\nend");
        var root = StartWorld();
        ModLoader.LoadMods(new BlockRegistry());
        Place(root, BlockType.SimpleModBlock, 0f, "crate-1");
        Assert.Equal(2, lua.Count);
        Assert.DoesNotContain(lua, line => line.Contains("secret read"));
        Assert.All(lua, line => Assert.StartsWith("LUA: false", line));
    }

    [Fact]
    public void EsSetsASignsTextAndASwitchsState()
    {
        WriteMod("function onPlace()\n local p = es.MultiBlock.Position\n print(string.format('%.3f %.3f', p[1], p[3]))\n" +
            " es.Root.GetBlock(sign[1], sign[2], sign[3]).MultiBlock.Sign.Text = 'from lua'\n" +
            " local sw = es.Root.GetBlock(switch[1], switch[2], switch[3]).MultiBlock.Switch\n sw.IsOn = not sw.IsOn\n" +
            " print(es.MultiBlock.Blocks[1].RightBlock.Type)\nend");
        var root = StartWorld();
        // A 90° turn makes world x and z differ from root-local ones, so the printed position is
        // checked in world space.
        root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        ModLoader.LoadMods(new BlockRegistry());
        var sign = Place(root, BlockType.Sign, 0.5f);
        var sw = Place(root, BlockType.Switch, 2f);
        var mod = Place(root, BlockType.SimpleModBlock, 0f, "crate-1");
        Point at(MultiBlock m) => m.Blocks[0].PointInRoot;
        var script = mod.GetComponent<LuaScriptHolder>()._script;
        // These globals exist only after the OnPlace inside Place has run, so onPlace is called
        // again below to use them.
        script.Globals["sign"] = new[] { at(sign).X, at(sign).Y, at(sign).Z };
        script.Globals["switch"] = new[] { at(sw).X, at(sw).Y, at(sw).Z };
        mod.GetComponent<LuaScriptHolder>().OnPlace();
        // Lua tables start at 1, so p[1] and p[3] are x and z; the invariant format keeps the
        // decimal point.
        Assert.Equal(string.Format(System.Globalization.CultureInfo.InvariantCulture, "LUA: {0:F3} {1:F3}", mod.transform.position.x, mod.transform.position.z), lua[lua.Count - 2]);
        // The sign placed at x = 0.5 is the cell next to the mod block placed at 0.
        Assert.Equal("LUA: Sign", lua.Last());
        Assert.Equal("from lua", sign.GetComponent<Sign>().Text);
        Assert.Equal("from lua", sign.GetComponent<Sign>().TextUI.text);
        Assert.True(sw.GetComponent<Switcher>().IsOn);
        Assert.True(sw.GetComponent<SignalSender>().IsSignalActive);
    }

    [Fact]
    public void ToolZipReplacesTheHammersModel()
    {
        StartWorld();
        Directory.CreateDirectory(Path.Combine(ModsPath, "tools"));
        File.WriteAllBytes(Path.Combine(ModsPath, "tools", "hammertool.zip"), Zip(new Dictionary<string, string>
        {
            ["tool.json"] = "{\"icon\":\"icon.png\",\"mesh\":\"hammer.obj\",\"name\":\"Mallet\",\"author\":\"me\",\"version\":\"2\",\"scale\":2,\"smoothness\":0.3}",
            ["hammer.obj"] = "v 0 0 0\nv 1 0 0\nv 0 1 0\nf 1 2 3\n",
        }));
        GameObject Tool(string name) => new GameObject(name);
        var hammer = Tool("Hammer");
        var hammerParent = Tool("HammerParent").transform;
        var hammerItem = new BlockData { Kind = BlockType.Hammer, Label = "Hammer" };
        var connectionItem = new BlockData { Label = "Connection" };
        // Only hammertool.zip exists, so only the hammer set changes; the connection and gravity
        // sets stay as they were.
        ModLoader.LoadTools(null, Tool("Connection"), Tool("ConnectionParent").transform, connectionItem, hammer, hammerParent, hammerItem, Tool("Gravity"), Tool("GravityParent").transform, new BlockData());
        Assert.False(hammer.activeSelf);
        Transform model = hammerParent.GetChild(0);
        Assert.Equal(Vector3.one * 2f, model.localScale);
        Assert.Equal(3, model.GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Assert.Equal(0.3f, model.GetComponent<MeshRenderer>().material.GetFloat("_Glossiness"));
        Assert.Equal(("Mallet", "by me ver: 2", true), (hammerItem.Label, hammerItem.Description, hammerItem.IsModded));
        // The icon is extracted into a cache folder named after the zip.
        Assert.EndsWith("mods/tools/cache/hammertool/icon.png", hammerItem.ResourcePath);
        Assert.Equal(("Connection", false), (connectionItem.Label, connectionItem.IsModded));
    }
}
