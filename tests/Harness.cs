// Test harness: a fresh engine with its own data folder for each test, the scenes registered, Game_Manager built,
// and (on request) the game server stand-in started on this machine with its clock following the simulated one.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Harness
{
    public static GameServer.GameServerHost Server;
    public static string DataFolder;

    // Data_Vault as a new run of the game finds it: its statics outlive the engine's reset.
    static readonly FieldInfo[] vault = typeof(Data_Vault).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
    static readonly object[] vaultStart = vault.Select(f => f.GetValue(null)).ToArray();

    /// restart: the same device started again (its data folder and the running server are kept).
    public static Game_Manager NewGame(bool withServer = false, bool restart = false)
    {
        EngineHost.Echo = false;
        var start = restart ? Server.Clock() : DateTime.UtcNow;
        if (!restart)
        {
            Server?.Stop();
            Server = null;
            DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }
        EngineHost.Reset(DataFolder);
        for (int i = 0; i < vault.Length; i++) vault[i].SetValue(null, vaultStart[i] is null or string ? vaultStart[i] : Activator.CreateInstance(vault[i].FieldType));
        Firebase.Analytics.FirebaseAnalytics.Events.Clear();
        Firebase.Analytics.FirebaseAnalytics.Screens.Clear();
        AppodealAds.Unity.Api.Appodeal.Reset();
        Game_Manager.Instance = null;
        AssetBundleManager_Low_APIs.dictAssetBundleRefs.Clear();
        AssetBundleManager_Low_APIs._isDownloadRunning = AssetBundleManager_Low_APIs.waitingForRetry = false;
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        if (withServer)
        {
            Server ??= GameServer.GameServerHost.Start(Path.Combine(DataFolder, "server"));
            Server.Clock = () => start.AddSeconds(Time.realtimeSinceStartup);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
            foreach (var host in new[] { "failsafe.example", "203.0.113.10", "192.168.1.110" }) EngineHost.MapHost(host, new Uri(Server.Url).Authority);
        }
        Scenes.RegisterAll();
        var gm = Scenes.GameManager();
        if (withServer)
        {
            gm.FirebaseManager.Start();
            EngineHost.RunUntil(() => gm.FirebaseManager.remoteConfigFetchCompleted, 10);
        }
        return gm;
    }

    /// The game's own start-up as far as the world map: server details, the GameCanvas panels, the player file.
    public static Game_Manager NewGameOnCanvas(bool restart = false)
    {
        var gm = NewGame(true, restart);
        EngineHost.LoadScene("GameCanvas", true);
        Run(gm.ServerManager.GetServerDetails());
        Run(gm.ServerManager.Initiate());
        return gm;
    }

    /// Lets time pass on the server only (a test moves days ahead; the game sees it at its next start).
    public static void MoveServerClock(TimeSpan by) { var clock = Server.Clock; Server.Clock = () => clock() + by; }

    /// A chapter's bundle fetched through the game's own downloader (after the server details), so its levels can start.
    public static void DownloadChapter(int chapter)
    {
        var bundles = Data_Vault.ServerDetails.assetBundles;
        var a = bundles.Assets.First(x => x.Title == "Chapter " + chapter);
        Run(AssetBundleManager_Low_APIs.downloadAssetBundle(new() { a.Title }, new() { bundles.Url + a.FileName }, new() { int.Parse(a.Version) }));
    }

    /// Runs a coroutine of the game on Game_Manager to its end.
    public static void Run(System.Collections.IEnumerator routine, int maxFrames = 20000)
    {
        var co = Game_Manager.Instance.StartCoroutine(routine);
        Xunit.Assert.True(EngineHost.RunUntil(() => co == null || co.done, maxFrames), "coroutine did not end");
    }

    /// The texts of the toasts shown so far.
    public static string[] Toasts() => Debug.Lines.Where(l => l.StartsWith("Toast Message : \n")).Select(l => l.Substring(17)).ToArray();

    public static void NoErrors() => Xunit.Assert.True(EngineHost.Errors.Count == 0, string.Join("\n----\n", EngineHost.Errors));
}
