// Start-up with remote config, Google sign-in/out, restoring a cloud save, Play Games screens, analytics.
using System;
using System.Linq;
using Firebase.Analytics;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SignInTests
{
    static bool Shown(Component panel) => panel.transform.Find("Content").gameObject.activeSelf;

    /// <summary>
    /// Runs twice. With config true, the server URL must come from remote config within one second.
    /// With false, GAME_SERVER_URL is cleared and the URL must still be empty after five seconds,
    /// so the later value can only be the fallback.
    /// </summary>
    [Theory, InlineData(true), InlineData(false)]
    public void StartUpWaitsForRemoteConfigOrFallsBack(bool config)
    {
        var gm = Harness.NewGame(true);
        gm.FirebaseManager = new Game_Manager.FirebaseManagerClass();
        // Blanking the URL before the scene loads means any value seen afterwards was set during
        // start-up.
        Data_Vault.Constants.ServerURL = "";
        if (!config) Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        EngineHost.LoadScene("Preparation");
        EngineHost.RunSeconds(config ? 1 : 5);
        Assert.Equal(config ? Harness.Server.Url : "", Data_Vault.Constants.ServerURL);
        // The fallback is checked only after internetConnectivity turns true, so in the false case
        // the URL moves from empty to failSafeURL some time after the five-second check.
        Assert.True(EngineHost.RunUntil(() => gm.internetConnectivity, 1000));
        Assert.Equal(config ? Harness.Server.Url : Data_Vault.Constants.failSafeURL, Data_Vault.Constants.ServerURL);
        // Both cases must end with a Firebase token, whichever way the URL was found.
        Assert.False(string.IsNullOrEmpty(Data_Vault.FirebaseToken));
    }

    /// <summary>
    /// Shared first step for the sign-in tests: toggling sign-in must at once, before any frame
    /// runs, set mWaitingForAuth and show the signing-in panel. The options controller is returned
    /// so callers can toggle again or check its banning sign.
    /// </summary>
    static Options_Menu_Controller SignInFromOptions(Game_Manager gm)
    {
        var options = gm.Controllers._Options_Menu_Controller;
        options.Toggle_SignIn();
        Assert.True(gm.mWaitingForAuth);
        Assert.True(Shown(gm.Controllers.SigningInStatusPanel));
        return options;
    }

    [Fact]
    public void SignInFromOptionsThenSignOut()
    {
        var gm = Harness.NewGameOnCanvas();
        var options = SignInFromOptions(gm);
        // The banning sign shows while not signed in, hides once authenticated, and comes back
        // after sign-out.
        Assert.True(options.googlePlayGamesBanningSign.activeSelf);
        Assert.True(EngineHost.RunUntil(() => !gm.mWaitingForAuth, 1000));
        Assert.True(Social.localUser.authenticated);
        Assert.False(options.googlePlayGamesBanningSign.activeSelf);
        // The _googleAccountSignedIn pref follows the session: 1 after sign-in, 0 after sign-out.
        Assert.Equal(1, PlayerPrefs.GetInt("_googleAccountSignedIn"));
        // No save exists yet, so a successful sign-in leads to the new-user panel and logs the
        // "newUserPanel_toGoogle" screen.
        Assert.True(Shown(gm.Controllers.NewUserPanel));
        Assert.Contains("newUserPanel_toGoogle", FirebaseAnalytics.Screens);

        // A second toggle on a signed-in session signs out, and two frames are enough for the
        // toast and pref changes.
        options.Toggle_SignIn();
        EngineHost.RunFrames(2);
        Assert.Contains("Signed out.", Harness.Toasts());
        Assert.False(Social.localUser.authenticated);
        Assert.True(options.googlePlayGamesBanningSign.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("_googleAccountSignedIn"));
        Assert.Equal(1, PlayerPrefs.GetInt("LoadGoogleFileEscaped"));
        // Only events starting with "google" are compared, in order, so exactly one sign-in event
        // and one sign-out event may be logged.
        Assert.Equal(new[] { "google_signIn", "google_signOut" }, FirebaseAnalytics.Events.Select(e => e.name).Where(n => n.StartsWith("google")));
        Harness.NoErrors();
    }

    [Fact]
    public void FailedSignIn()
    {
        var gm = Harness.NewGameOnCanvas();
        // An account of "none" makes authentication fail; the finally block clears it so later
        // tests sign in normally.
        Environment.SetEnvironmentVariable("GAME_GOOGLE_ACCOUNT", "none");
        try
        {
            SignInFromOptions(gm);
            var panel = gm.Controllers.SigningInStatusPanel;
            // The failure text must appear first and waiting must end afterwards; neither the
            // session nor the pref may be set.
            Assert.True(EngineHost.RunUntil(() => panel.messageText.text == "Signing-In Failed !", 200));
            Assert.True(EngineHost.RunUntil(() => !gm.mWaitingForAuth, 200));
            Assert.False(Social.localUser.authenticated);
            Assert.Equal(0, PlayerPrefs.GetInt("_googleAccountSignedIn"));
            Harness.NoErrors();
        }
        finally { Environment.SetEnvironmentVariable("GAME_GOOGLE_ACCOUNT", null); }
    }

    [Theory, InlineData(true), InlineData(false)]
    public void RestoreCloudSaveAfterSignIn(bool restore)
    {
        var gm = Harness.NewGameOnCanvas();
        // Builds two saves: Alice's "Google" file while authenticated, then Bobby's "Normal" file
        // after sign-out, so Bobby's game is the local one when sign-in starts. The 1.1-second
        // wait lets authentication finish first.
        PlayGamesPlatform.Instance.Authenticate(ok => Assert.True(ok));
        EngineHost.RunSeconds(1.1f);
        Harness.Run(gm.ServerManager.CreateNewFileV2("Google", "Alice"));
        PlayGamesPlatform.Instance.SignOut();
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Bobby"));

        SignInFromOptions(gm);
        var confirm = gm.Controllers.ConfirmCloudLoadPanel;
        // Signing in with a cloud save present opens the confirm panel naming Alice; the wait also
        // covers its load animation before a button is used.
        Assert.True(EngineHost.RunUntil(() => confirm.PlayerName.text == "Player Name : Alice" && confirm.animationsController.isLoaded, 1000));
        if (restore) confirm.Yes_Action(); else confirm.No_Action();
        EngineHost.RunUntil(() => !gm._processingLoading && !gm.mWaitingForAuth, 2000);
        // The RunUntil result is not checked; the fixed three seconds let any remaining loading
        // settle either way.
        EngineHost.RunSeconds(3);
        Assert.Equal(restore ? "Alice" : "Bobby", Data_Vault.PlayerName);
        // Declining also ends the Google session and sets LoadGoogleFileEscaped to 1; accepting
        // keeps the session and leaves it 0.
        Assert.Equal(restore, Social.localUser.authenticated);
        Assert.Equal(restore ? 0 : 1, PlayerPrefs.GetInt("LoadGoogleFileEscaped"));
        Assert.Contains(restore ? "cloudLoad_confirmed" : "cloudLoad_escaped", FirebaseAnalytics.Events.Select(e => e.name));
        // Running Initiate again shows the chosen player survives a fresh start-up and is not only
        // held in memory.
        Harness.Run(gm.ServerManager.Initiate());
        Assert.Equal(restore ? "Alice" : "Bobby", Data_Vault.PlayerName);
        Harness.NoErrors();
    }

    [Fact]
    public void ShowLeaderboardAndAchievements()
    {
        var gm = Harness.NewGameOnCanvas();
        PlayGamesPlatform.Instance.Authenticate(ok => { });
        EngineHost.RunSeconds(1.1f);
        Harness.Run(gm.ServerManager.CreateNewFileV2("Google", "Alice"));
        // Registering and then closing a play of level 1 must post a score of 1000 to the score
        // leaderboard, seen in the debug log.
        Harness.Run(gm.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.RegisterPlayRequest, "{\"LevelNum\":\"1\"}"));
        Harness.Run(gm.ServerManager.ClosePlayRequestV2());
        Assert.Contains("Google Play Games : local-player scored 1000 on " + GPGSIds.leaderboard_score, Debug.Lines);
        gm.Controllers._Options_Menu_Controller.ShowLeaderboard();
        gm.Controllers._Options_Menu_Controller.ShowAchievements();
        Assert.Contains("Google Play Games : showing leaderboard " + GPGSIds.leaderboard_score, Debug.Lines);
        Assert.Contains("Google Play Games : showing achievements", Debug.Lines);
        Harness.NoErrors();
    }

    [Fact]
    public void PanelsSendAnalytics()
    {
        var gm = Harness.NewGameOnCanvas();
        var newUser = gm.Controllers.NewUserPanel;
        newUser.Activate();
        newUser._Input_Field.text = "Carol";
        newUser._termsToggle.isOn = true;
        EngineHost.RunSeconds(1);
        newUser.OK_Action();
        Assert.True(EngineHost.RunUntil(() => FirebaseAnalytics.Screens.Contains("world_map"), 3000));
        var options = gm.Controllers._Options_Menu_Controller;
        options.Toggle_Music();
        options.Toggle_SoundEffects();
        options.Credit_Action();
        Harness.NoErrors();

        // gameStarted must carry exactly one parameter value, the name typed into the field.
        var started = FirebaseAnalytics.Events.Single(e => e.name == "gameStarted").parameters;
        Assert.Equal(new object[] { "Carol" }, started.Select(p => p.Value));
        // No debug line may contain the access token.
        Assert.DoesNotContain(Debug.Lines, l => l.Contains(Data_Vault.AccessToken));
        // Both lists are compared whole and in order, so any extra analytics call fails the test;
        // the music and sound toggles from their starting state must log the OFF events.
        Assert.Equal(new[] { "gameStarted", "musicOFF", "sfxOFF", "gameCredits" }, FirebaseAnalytics.Events.Select(e => e.name));
        Assert.Equal(new[] { "newUserPanel_tempFile", "startGame", "world_map", "gameCredits" }, FirebaseAnalytics.Screens);
    }
}
