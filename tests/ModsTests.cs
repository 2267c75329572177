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

// Jobs 21-23: the mods catalogue from a server on this machine, loading mods, their Lua scripts.
public class ModsTests : GameTest
{
    // Serves the files given (path -> bytes) on 127.0.0.1 at a free port until disposed; the mods address points at it.
    sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public Server()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Environment.SetEnvironmentVariable("EVERTECH_MODS_URL", $"http://127.0.0.1:{port}/mods");
            listener.BeginGetContext(Serve, null);
        }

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
            Environment.SetEnvironmentVariable("EVERTECH_MODS_URL", null);
            listener.Close();
        }
    }

    static byte[] Zip(Dictionary<string, string> files)
    {
        var bytes = new MemoryStream();
        using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create, true))
            foreach (var f in files)
                using (var w = new StreamWriter(zip.CreateEntry(f.Key).Open())) w.Write(f.Value);
        return bytes.ToArray();
    }

    const string Info = "{\"name\":\"Crate\",\"preview\":\"icon.png\",\"version\":\"1.0\",\"author\":\"me\",\"description\":\"a crate\"," +
        "\"simpleblocks\":[{\"uuid\":\"crate-1\",\"name\":\"Crate\",\"description\":\"wooden\",\"icon\":\"icon.png\",\"mesh\":\"crate.obj\"," +
        "\"scale\":0.5,\"script\":\"crate.lua\"}]}";

    string ModsPath => Path.Combine(DataPath, "mods");

    static ModCard Card(string id) => GameObject.Find("Canvas/ModsBrowser").GetComponentsInChildren<ModCard>().FirstOrDefault(c => c.ID == id);

    static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void CatalogueIsListedAModDownloadedExtractedAndDeletedAndBadIdsRefused()
    {
        using var server = new Server();
        string entry(string id) => $"{{\"id\":\"{id}\",\"image\":\"{ModCatalogLoader.ModsUrl}/{id}.png\",\"title\":\"{id}\",\"description\":\"d\",\"version\":\"1\",\"author\":\"a\"}}";
        server.Files["/mods/mods.json"] = Encoding.UTF8.GetBytes($"{{\"mods\":[{entry("crate")},{entry("broken")},{entry("../evil")}]}}");
        server.Files["/mods/crate/crate.zip"] = Zip(new Dictionary<string, string> { ["info.json"] = Info, ["crate.lua"] = "print('hi')" });
        server.Files["/mods/broken/broken.zip"] = Encoding.UTF8.GetBytes("not a zip");
        server.Files["/mods/../evil/../evil.zip"] = Encoding.UTF8.GetBytes("x");
        Program.Start("LevelCore");
        Directory.CreateDirectory(ModsPath);
        Assert.True(Program.Click("Canvas/ModsButton"));
        Assert.True(FramesUntil(() => Card("broken") != null));
        Assert.Equal(3, GameObject.Find("Canvas/ModsBrowser/Content").GetComponentsInChildren<ModCard>().Length);
        Assert.True(Card("crate").InstallButton.activeSelf && !Card("crate").UninstallButton.activeSelf);

        Click(Card("crate").InstallButton);
        Assert.True(FramesUntil(() => Card("crate").UninstallButton.activeSelf));
        Assert.Equal(Info, File.ReadAllText(Path.Combine(ModsPath, "crate", "info.json")));
        Assert.False(Card("crate").InstallButton.activeSelf);
        Assert.False(GameObject.Find("Canvas/ModsBrowser/DownloadPopup"));

        Click(Card("broken").InstallButton);
        Assert.True(FramesUntil(() => GameObject.Find("Canvas/ModsBrowser/ErrorPopup")));
        Assert.Equal("could not initialize zip archive", Find<Text>("Canvas/ModsBrowser/ErrorPopup/ErrorMessage").text);
        Assert.True(Card("broken").InstallButton.activeSelf && !Card("broken").UninstallButton.activeSelf);
        Program.Click("Canvas/ModsBrowser/ErrorPopup/OkButton");

        Click(Card("../evil").InstallButton);
        Assert.Equal("invalid mod id", Find<Text>("Canvas/ModsBrowser/ErrorPopup/ErrorMessage").text);
        Assert.False(Directory.Exists(Path.Combine(DataPath, "downloads", "..", "evil.zip")));
        ModLoader.DeleteMod("..");
        ModLoader.DeleteMod("crate/..");
        Assert.True(Directory.Exists(Path.Combine(ModsPath, "crate")));

        Click(Card("crate").UninstallButton);
        Assert.False(Directory.Exists(Path.Combine(ModsPath, "crate")));
        Assert.True(Card("crate").InstallButton.activeSelf && !Card("crate").UninstallButton.activeSelf);
    }
}
