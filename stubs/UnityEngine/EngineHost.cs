// Stand-in for the Unity engine: the host's API (what the engine's player does around the game's scripts), used by the
// start program and the tests: register scenes, build objects, run frames on the simulated clock, set input, send
// the physics messages that a physics engine would send.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static bool Echo { get; set; } = true;
        static readonly List<string> sceneOrder = new List<string>();

        /// Forgets every object, scene and setting: a new player run with its data in dataFolder.
        public static void Reset(string dataFolder)
        {
            Engine.Reset();
            Input.Reset();
            sceneOrder.Clear();
            Application.persistentDataPath = dataFolder;
            Application.OpenedURLs.Clear();
            Application.QuitRequested = false;
            Debug.Lines.Clear();
            Random.InitState(0);
            PlayerPrefs.Reload();
            EventSystems.EventSystem.pointerOverUI = false;
            Physics.pointed.Clear();
            Social.user = new Social.LocalUser();
            Networking.UnityWebRequest.HostMap.Clear();
            AssetBundle.Reset();
        }

        /// Points a host name (or host:port) that the game names at another address, e.g. this machine's server.
        public static void MapHost(string host, string target) => Networking.UnityWebRequest.HostMap[host] = target;

        public static void RegisterScene(string name, Action build) { Engine.Scenes[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
        /// Marks a registered scene as shipping in an asset bundle: loadable only while a loaded bundle holds it.
        public static void SceneInBundle(string name) => AssetBundle.BundledScenes.Add(name);
        internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
        internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index;
        /// Loads a registered scene now, as the player loads the first scene.
        public static void LoadScene(string name, bool additive = false) => Engine.LoadNow(name, additive);
        /// Builds objects as a scene load does: Awake and OnEnable run once the builder returns.
        public static void Build(Action build) => Engine.Build(build);

        public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Engine.RunFrame(); }
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / Time.FrameStep));
        /// Runs frames until the condition holds; false if it did not within maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Engine.RunFrame(); }
            return condition();
        }

        public static IReadOnlyList<string> Errors => Engine.Errors;

        public static void SetMouse(Vector3 position, bool pressed) { Input.mousePosition = position; Input.pressed[0] = pressed; }
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches;
        public static void SetPointerOverUI(bool over) => EventSystems.EventSystem.pointerOverUI = over;
        /// The colliders under the pointer, nearest first: what Physics.Raycast from the camera hits.
        public static void SetRaycastTargets(params Collider[] targets) { Physics.pointed.Clear(); Physics.pointed.AddRange(targets); }
        public static void SetButton(string name, bool pressed) { if (pressed) Input.buttons.Add(name); else Input.buttons.Remove(name); }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) Input.keys.Add(key); else Input.keys.Remove(key); }

        /// What the event system does when the player presses / releases the pointer on a UI or 3D object.
        public static void PointerDown(GameObject target) { foreach (var h in target.GetComponents<EventSystems.IPointerDownHandler>()) h.OnPointerDown(new EventSystems.PointerEventData { pointerPress = target }); }
        public static void PointerUp(GameObject target) { foreach (var h in target.GetComponents<EventSystems.IPointerUpHandler>()) h.OnPointerUp(new EventSystems.PointerEventData { pointerPress = target }); }

        /// Sends the message a physics engine sends to every script on the object (e.g. "OnTriggerEnter" with the other collider).
        public static void Send(GameObject target, string message, object argument = null)
        {
            foreach (var mb in target.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled || message.StartsWith("OnApplication")) Engine.Send(mb, message, argument);
        }
        /// Sends OnApplicationFocus / OnApplicationPause to every live script, as the player does.
        public static void SendToAll(string message, object argument = null)
        {
            foreach (var go in Engine.AllObjects().ToList()) Send(go, message, argument);
        }
    }
}
