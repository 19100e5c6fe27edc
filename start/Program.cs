// The start program: the host's part for the start-up scenes. It starts the game server stand-in unless a server
// setting is given, builds Game_Manager (the game's start) and the Preparation scene, runs frames on the simulated
// clock, prints the game's log, and ends by itself.
using System;
using System.IO;
using UnityEngine;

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
        EngineHost.LoadScene("Preparation");
        EngineHost.RunUntil(() => Application.QuitRequested, (int)(seconds / UnityEngine.Time.FrameStep));
        Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " after " + UnityEngine.Time.realtimeSinceStartup + " s");
        server?.Stop();
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }
}
