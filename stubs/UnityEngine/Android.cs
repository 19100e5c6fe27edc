// Stand-in for the Unity engine: the Android Java bridge, which stands in for the device. Objects keep the calls made
// on them, so an intent keeps its action, type and extras; starting an activity is kept in StartedActivities. Starting
// an activity (startActivity, the dummy activity plugin's Launch) takes the game's focus and gives it back a frame later.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<AndroidJavaObject> StartedActivities = new List<AndroidJavaObject>();
        public string className { get; }
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent) { StartedActivities.Add(intent); ActivityStarted(); }
        }
        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            return this is T self ? self : default;
        }
        public T GetStatic<T>(string fieldName) => AndroidJavaClass.Static<T>(className, fieldName);
        public void Dispose() { }

        internal static void ActivityStarted()
        {
            EngineHost.SendToAll("OnApplicationFocus", false);
            Engine.NextFrame(() => EngineHost.SendToAll("OnApplicationFocus", true));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        static readonly Dictionary<string, AndroidJavaObject> activities = new Dictionary<string, AndroidJavaObject>();
        internal static T Static<T>(string className, string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (!activities.TryGetValue(className + fieldName, out var a)) activities[className + fieldName] = a = new AndroidJavaObject("android.app.Activity");
                return (T)(object)a;
            }
            return default;
        }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (typeof(T) == typeof(AndroidJavaObject) && methodName == "createChooser" && args.Length > 0) return (T)args[0];
            return default;
        }
        public void CallStatic(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (className == "play.plugins.dummyActivity.MainActivity" && methodName == "Launch") ActivityStarted();
        }
    }
}
