// Stand-in for the Unity engine: the Social API's local user (signed in by the Google Play Games stand-in).
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } string id { get; } string userName { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        internal class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }
            public string id { get; set; } = "";
            public string userName { get; set; } = "";
        }
        internal static LocalUser user = new LocalUser();
        public static SocialPlatforms.ILocalUser localUser => user;
    }
}
