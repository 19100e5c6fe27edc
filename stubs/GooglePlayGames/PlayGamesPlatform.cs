// Stand-in for the Google Play Games plugin: the platform instance that hands out the signed-in account's codes.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        internal string serverAuthCode = "", idToken = "";
        public string GetServerAuthCode() => serverAuthCode;
        public string GetIdToken() => idToken;
    }
}
