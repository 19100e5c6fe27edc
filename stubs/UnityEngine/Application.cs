// Stand-in for the Unity engine: Application (data folder from a setting, URLs opened, quit), Debug (log to standard
// output), Screen and SleepTimeout.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string dataFolder;
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from GAME_DATA_DIR or the temp folder and is created on each
                // read, unlike Unity's fixed per-app folder.
                dataFolder ??= Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            internal set { dataFolder = value; }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string temporaryCachePath => Path.Combine(persistentDataPath, "cache");
        /// <summary>
        /// Always Linux player here, unlike Unity, which reports the platform actually running, so
        /// Android checks such as RunningOnAndroid are false.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static string identifier { get; internal set; } = "com.example.game";
        public static string version { get; internal set; } = "1.0";
        public static string productName => "Game";
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Only recorded and logged; unlike Unity, no browser or app opens the URL.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets QuitRequested and logs; unlike Unity, the player keeps running.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
        public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.Scenes.ContainsKey(levelName) && AssetBundle.Holds(levelName);
    }

    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();
        public static bool isDebugBuild => true;
        static void Write(string kind, object message)
        {
            var line = kind + message;
            Lines.Add(line);
            if (Lines.Count > 5000) Lines.RemoveRange(0, 1000);
            if (EngineHost.Echo) Console.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi => 420f;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded => name != null;
        public int buildIndex => EngineHost.SceneIndex(name);
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneName);
        /// Raised once a loaded scene's objects have had Awake and OnEnable, before their Start.
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void SceneLoaded(string name, bool additive)
        {
            try { sceneLoaded?.Invoke(new Scene(name), additive ? LoadSceneMode.Additive : LoadSceneMode.Single); }
            catch (Exception e) { Engine.LogException(e); }
        }
        internal static void Reset() => sceneLoaded = null;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(EngineHost.SceneName(sceneBuildIndex));
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
    }
}
