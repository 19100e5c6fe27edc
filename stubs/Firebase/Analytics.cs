// Stand-in for the Firebase Analytics SDK: events and screens are recorded on this machine (in memory, and in the
// log) and go nowhere else.
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<(string name, Parameter[] parameters)> Events = new List<(string, Parameter[])>();
        public static readonly List<string> Screens = new List<string>();
        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
        /// <summary>
        /// Event names are not checked here, unlike Firebase, which rejects names over 40
        /// characters or not made of letters, digits and underscores.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add((name, parameters));
            UnityEngine.Debug.Log("Analytics event " + name + " (" + string.Join(", ", parameters.Select(p => p.Name)) + ")");
        }
        public static void SetCurrentScreen(string screenName, string screenClass) { Screens.Add(screenName); UnityEngine.Debug.Log("Analytics screen " + screenName); }
    }
}
