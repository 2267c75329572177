using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The game's services over their stand-ins: rewarded ads, PlayFab log-in, screenshots and the share sheet.
public class ServicesTests : GameTest
{
    // The internet, as far as the game's connection check asks it: while On, plain HTTP requests go to a local server
    // that answers 200 (set as the default proxy before any request; off, requests go the way they went before).
    internal class LocalInternet : IWebProxy
    {
        /// <summary>
        /// There is one shared instance. Install runs at module load and touches Instance, so the
        /// listener is already open before any test sends a request.
        /// </summary>
        public static readonly LocalInternet Instance = new LocalInternet();
        /// <summary>
        /// Local reads this on every request. The proxy stays installed for the whole process, so
        /// any test that sets it must clear it again.
        /// </summary>
        public bool On;
        readonly Uri server;
        /// <summary>
        /// Holds the default proxy that Install replaced; every request that is not local, and
        /// every bypass check, goes on to it.
        /// </summary>
        IWebProxy before;
        public ICredentials Credentials { get; set; }

        LocalInternet()
        {
            // Port 0 lets the OS choose a free loopback port. After Start, the chosen port is read
            // back from LocalEndpoint to build the proxy URI.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            server = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            // Each connection served on its own: one that a dropped request opened and never used must not hold up the next.
            Task.Run(async () =>
            {
                // The accept loop runs on a background task and never ends, and the listener is
                // never stopped, so the port stays open for the whole process.
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(async () =>
                    {
                        using (client)
                        {
                            var stream = client.GetStream();
                            try
                            {
                                // Reads once, up to 8192 bytes, and parses nothing. Every request
                                // gets the same fixed 200 with a two-byte body, and Connection:
                                // close keeps the client from reusing the socket.
                                await stream.ReadAsync(new byte[8192]);
                                await stream.WriteAsync("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"u8.ToArray());
                            }
                            catch (IOException) { }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Only the http scheme is redirected, so https requests keep their earlier route even
        /// while On is set.
        /// </summary>
        bool Local(Uri uri) => On && uri.Scheme == "http";
        /// <summary>
        /// With On set, GetProxy for an http address returns the loopback URI. With On clear, the
        /// same call goes to the previous proxy.
        /// </summary>
        public Uri GetProxy(Uri destination) => Local(destination) ? server : before.GetProxy(destination);
        /// <summary>
        /// A local URI is never bypassed, so it must go through the proxy; any other URI follows
        /// the previous proxy's answer.
        /// </summary>
        public bool IsBypassed(Uri host) => !Local(host) && before.IsBypassed(host);

        [ModuleInitializer]
        internal static void Install()
        {
            // The order matters. The old default is captured before it is replaced; the other way
            // round, delegation would point back at this instance.
            Instance.before = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = Instance;
        }
    }

    [Fact]
    public void LockedWorldOpensWhenTheCompletedRewardedViewsReachTheCount()
    {
        // Network and rewarded fill are both cleared in finally, so a failed assertion leaves
        // neither one on for other tests.
        LocalInternet.Instance.On = true;
        try { OpenLockedWorld(); }
        finally { LocalInternet.Instance.On = AdinCube.Rewarded.Fill = false; }
    }

    void OpenLockedWorld()
    {
        Program.Start("Menu");
        var select = UnityEngine.Object.FindObjectOfType<SelectWorldMenu>(true);
        select.gameObject.SetActive(true);
        Frames();
        var world = Find<LockedWorld>("SelectWorldCanvas/SpaceWorldButton");
        Func<bool> watch = () =>
        {
            // Hides the previous attempt's error, so each try starts with the popup closed.
            select.ErrorPopup.SetActive(false);
            Program.Click("SelectWorldCanvas/SpaceWorldButton");
            Program.Click("SelectWorldCanvas/RewardedPopup/WatchButton");
            return FramesUntil(() => !select.LoadingPopup.activeSelf);
        };
        // The first attempt runs with no fill. The loading popup closes, the not-ready message
        // shows and no view is counted.
        Assert.True(watch());
        Assert.Equal("Ad is not ready yet. Try again later", select.ErrorMessage.text);
        Assert.Equal(0, world.AdsWatched);

        AdinCube.Rewarded.Fill = true;
        // Repeats until the count is reached, capped at twice AdsToUnlock. With AdsToUnlock 3 that
        // is at most 6 tries, so views that never register end the loop and the next assertion
        // fails.
        for (int i = 0; i < 2 * world.AdsToUnlock && world.AdsWatched < world.AdsToUnlock; i++) Assert.True(watch());
        Assert.Equal(world.AdsToUnlock, world.AdsWatched);
        // Reaching the count alone does not open world creation. A further click on the button
        // selects the world and shows the create canvas.
        Assert.False(select.CreateCanvas.activeSelf);
        Program.Click("SelectWorldCanvas/SpaceWorldButton");
        Assert.Equal(SceneLoader.WorldId.SpaceWorld, SceneLoader.CurrentWorld);
        Assert.True(select.CreateCanvas.activeSelf);
    }

    [Fact]
    public void MenuLogsInToPlayFabWithTheDeviceId()
    {
        // The flag is reset first, so the assertion can only pass on a log-in made during this
        // menu start.
        PlayerPrefs.SetInt("logged", 0);
        Program.Start("Menu");
        Frames();
        Assert.Equal(1, PlayerPrefs.GetInt("logged", 0));
    }

    [Fact]
    public void WorldScenesScreenshotButtonWritesUnderScreenshotsAndHandsItToTheShareSheet()
    {
        // Cleared first, so the wait below only succeeds on a share made by this click.
        NativeShare.LastShared = null;
        Program.Start(null);
        Assert.True(Program.Click("Canvas/ScreenshotButton"));
        Assert.True(FramesUntil(() => NativeShare.LastShared != null, 5f));
        string file = Assert.Single(NativeShare.LastShared.Files);
        // GetFullPath resolves the path before its directory is compared with the screenshots
        // folder under persistentDataPath.
        Assert.Equal(Path.Combine(Application.persistentDataPath, "screenshots"), Path.GetDirectoryName(Path.GetFullPath(file)));
        Assert.Equal(0x89, File.ReadAllBytes(file)[0]);
        Assert.Equal(GameConfig.StoreShareText, NativeShare.LastShared.Text);
    }

    [Fact]
    public void AndroidDialogBuildsAndShowsItsAlertOnTheUiThread()
    {
        var calls = new System.Collections.Generic.List<string>();
        Application.LogCallback log = (text, trace, type) => calls.Add(text);
        Application.logMessageReceived += log;
        // Unsubscribed in finally, so the handler does not keep collecting messages from later
        // tests.
        try { AndroidDialog.ShowTwoButtonDialog("Leave?", "Yes", "No", () => { }, () => { }); }
        finally { Application.logMessageReceived -= log; }
        Assert.Contains("[Android] android/app/AlertDialog$Builder.setNegativeButton", calls);
        // The last message must be the chained create and show, so nothing is logged after the
        // alert appears.
        Assert.Equal("[Android] android/app/AlertDialog$Builder.create.show", calls[calls.Count - 1]);
    }
}
