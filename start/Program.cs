// The start program: the host's part for the start-up scenes. It starts the game server stand-in unless a server
// setting is given, builds Game_Manager (the game's start) and loads the first scene, OBB_Downloader, runs frames on the
// simulated clock, taps the buttons named after the seconds (each in turn, a second after it is shown), prints the
// game's log and each text that comes on screen, and ends by itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 60f;
        EngineHost.Reset(data);
        string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        GameServer.GameServerHost server = null;
        if (string.IsNullOrEmpty(serverUrl))
        {
            server = GameServer.GameServerHost.Start(Path.Combine(data, "server"));
            var started = DateTime.UtcNow;
            server.Clock = () => started.AddSeconds(UnityEngine.Time.realtimeSinceStartup);
            serverUrl = server.Url;
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
            Console.WriteLine("Game server stand-in at " + serverUrl);
        }
        // The ad network's dashboard: its reward callback goes to the game server, and what the diamonds placements pay.
        if (Environment.GetEnvironmentVariable("APPODEAL_REWARD_CALLBACK") == null) Environment.SetEnvironmentVariable("APPODEAL_REWARD_CALLBACK", serverUrl + "/grant_reward");
        if (Environment.GetEnvironmentVariable("APPODEAL_REWARDS") == null) Environment.SetEnvironmentVariable("APPODEAL_REWARDS", "freeDiamonds_15=15 Diamonds;freeDiamonds_50=50 Diamonds");
        // The addresses the game names (fail-safe server, bundle host, development server) point at the server.
        string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "failsafe.example,203.0.113.10,192.168.1.110";
        foreach (var host in hosts.Split(',', StringSplitOptions.RemoveEmptyEntries)) EngineHost.MapHost(host, new Uri(serverUrl).Authority);
        Scenes.RegisterAll();
        Scenes.GameManager();
        EngineHost.LoadScene("OBB_Downloader");
        var taps = new Queue<string>(args.Skip(1));
        var shown = new Dictionary<Text, string>();
        float tapAt = -1f;
        EngineHost.RunUntil(() =>
        {
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (shown.TryGetValue(text, out var was) ? was != text.text : text.text != "")
                {
                    shown[text] = text.text;
                    if (text.text != "") Console.WriteLine("Shown: " + text.text.Replace("\n", " "));
                }
            var button = taps.Count > 0 ? UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == taps.Peek()) : null;
            if (button == null) tapAt = -1f;
            else if (tapAt < 0f) tapAt = UnityEngine.Time.realtimeSinceStartup + 1f;
            else if (UnityEngine.Time.realtimeSinceStartup >= tapAt) { Console.WriteLine("Tap: " + taps.Dequeue()); button.Press(); tapAt = -1f; }
            return Application.QuitRequested;
        }, (int)(seconds / UnityEngine.Time.FrameStep));
        Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " after " + UnityEngine.Time.realtimeSinceStartup + " s");
        server?.Stop();
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }
}
