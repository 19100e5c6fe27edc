// Stand-in for the Google Play Games plugin: signs in the device's one Google account (setting GAME_GOOGLE_ACCOUNT,
// "local-player" by default; "none" is a device without an account, so signing in fails) into Social.localUser,
// hands out its server auth code and id token ("idtoken:<account>"), and shows its screens in the log.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;

        // The account chooser takes a moment; its answer comes back on the game's loop.
        public void Authenticate(Action<bool> callback)
        {
            string account = Environment.GetEnvironmentVariable("GAME_GOOGLE_ACCOUNT") ?? "local-player";
            Engine.Later(1f, () =>
            {
                bool ok = account != "none";
                Social.user = new Social.LocalUser { authenticated = ok, id = ok ? account : "", userName = ok ? account : "" };
                callback(ok);
            });
        }

        public void SignOut() => Social.user = new Social.LocalUser();
        public string GetServerAuthCode() => Social.user.authenticated ? "authcode:" + Social.user.id : "";
        public string GetIdToken() => Social.user.authenticated ? "idtoken:" + Social.user.id : "";

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Social.user.authenticated) Debug.Log("Google Play Games : " + Social.user.id + " scored " + score + " on " + board);
            callback(Social.user.authenticated);
        }

        public void ShowLeaderboardUI(string board) => Show("leaderboard " + board);
        public void ShowAchievementsUI() => Show("achievements");
        static void Show(string screen) => Debug.Log(Social.user.authenticated ? "Google Play Games : showing " + screen : "Google Play Games : " + screen + " needs a signed-in player");
    }
}
