// Stand-in for the Firebase Remote Config, Messaging and Dynamic Links SDKs. Remote config values come from settings
// of this machine (GAME_SERVER_URL gives "ServerURL"); with none, the fetch finds no config. The messaging token is
// this device's; a dynamic link is received when the GAME_DYNAMIC_LINK setting holds one.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public class FirebaseRemoteConfig
    {
        public static FirebaseRemoteConfig DefaultInstance { get; } = new FirebaseRemoteConfig();
        readonly Dictionary<string, string> active = new Dictionary<string, string>();

        public Task<bool> FetchAndActivateAsync()
        {
            active.Clear();
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url)) return Task.FromResult(false);
            active["ServerURL"] = url;
            return Task.FromResult(true);
        }

        public ConfigValue GetValue(string key) => new ConfigValue { StringValue = active.TryGetValue(key, out var v) ? v : "" };
    }
}

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static Task<string> GetTokenAsync() => Task.FromResult("fcm-" + UnityEngine.SystemInfo.deviceUniqueIdentifier);
    }
}

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink { public Uri Url { get; internal set; } }
    public class ReceivedDynamicLinkEventArgs : EventArgs { public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; } }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived
        {
            add
            {
                string link = Environment.GetEnvironmentVariable("GAME_DYNAMIC_LINK");
                if (!string.IsNullOrEmpty(link)) value(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = new Uri(link) } });
            }
            remove { }
        }
    }
}
