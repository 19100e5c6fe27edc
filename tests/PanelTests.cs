// The panels' jobs, each through the game's own code on the stand-ins and the game server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a new game through Harness, drives it by calling panel actions and advancing
/// the engine by frames or seconds, checks panel state and Data_Vault values, and ends with
/// Harness.NoErrors.
/// </summary>
public class PanelTests
{
    /// <summary>
    /// Read again on every call, so the RunUntil conditions below see a scene change as soon as it
    /// happens.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    /// A new player with a file on the server, on the canvas.
    static Game_Manager Player()
    {
        // The whole CreateNewFileV2 coroutine runs to its end inside Harness.Run, and one more
        // frame follows it, so every test that starts from Player already has a file with the
        // server.
        var gm = Harness.NewGameOnCanvas();
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Tester"));
        EngineHost.RunFrames(1);
        return gm;
    }

    /// Starts level n as the level select does (a play request, its chapter downloaded), on a bare level, and waits for the first egg.
    static Level_Controller Play(Game_Manager gm, int level)
    {
        // The chapter comes from the level by integer division: levels 1–10 give (1+9)/10 = 1
        // through 19/10 = 1, level 11 gives 2, and level 50 gives 59/10 = 5.
        Harness.DownloadChapter((level + 9) / 10);
        gm.Controllers.LoadingPanel.ActivatePlayRequest(level);
        return NextEgg(gm);
    }

    static Level_Controller NextEgg(Game_Manager gm)
    {
        // Waits up to 3000 frames until a level controller exists, the loading panel has closed
        // and an egg clone has spawned, failing the test otherwise. After a reload it returns the
        // new controller, which lets the tests compare it with Assert.NotSame.
        Assert.True(EngineHost.RunUntil(() => Level_Controller.Instance != null && !gm.Controllers.LoadingPanel._isActive && Level_Controller.Instance.The_Egg_Clone != null, 3000));
        return Level_Controller.Instance;
    }

    /// Sets a field of the player's file kept by the server (a player further in the game).
    static void ServerFile(string field, string value)
    {
        // Single throws unless the server's players folder holds exactly one .json file, so this
        // is only for tests with one player.
        string path = Directory.GetFiles(Path.Combine(Harness.Server.DataFolder, "players"), "*.json").Single();
        var file = JsonNode.Parse(File.ReadAllText(path));
        // The value goes in as a JSON string, so "50" is stored as text, not as a number; a
        // missing field is added.
        file[field] = value;
        File.WriteAllText(path, file.ToJsonString());
    }

    /// <summary>
    /// The wait counts frames, 200 by default; the game-over wait passes 2000 because the match has
    /// to run out first.
    /// </summary>
    static void Loaded(UI_Panel_Animations_Controller panel, int frames = 200) => Assert.True(EngineHost.RunUntil(() => panel.isLoaded, frames));

    [Fact]
    public void GameOverWhenTimeRunsOut_ThenHome()
    {
        var gm = Player();
        // Marks level 1's help as already shown. The fairy test shows that the help holds the
        // match clock at two minutes while it runs, so without this key the countdown would not
        // start at once.
        PlayerPrefs.SetInt("1_FiaryHelpDisplayed", 1);
        var level = Play(gm, 1);
        var gameOver = gm.Controllers._GameOver_Panel_Controller;
        // 100 seconds into the two-minute match the game-over panel must still be closed.
        EngineHost.RunSeconds(100);
        Assert.False(gameOver.animationsController.isLoaded);
        // The timer shows the remaining time plus one second, as minutes and seconds with no zero
        // padding. For example, 19.4 s left becomes 20.4 s, which shows as "0 : 20".
        var shown = level.RemainingMatchTime + TimeSpan.FromSeconds(1);
        Assert.Equal(shown.Minutes + " : " + shown.Seconds, gm.Controllers.TimerPanel.Timer_Text.text);
        Loaded(gameOver.animationsController, 2000);
        // The clock stops at zero and does not go below it.
        Assert.Equal(TimeSpan.Zero, level.RemainingMatchTime);
        Assert.True(gameOver.NoMoreTimeWindow.activeSelf);
        Assert.False(gameOver.NoMoreLivesWindow.activeSelf);
        // Going home must leave World_Map loaded with no dialog still open.
        gameOver.Home_Action();
        Assert.True(EngineHost.RunUntil(() => Scene == "World_Map" && !gm.Controllers.LoadingPanel._isActive, 500));
        Assert.Empty(gm.ActiveDialogsList);
        Harness.NoErrors();
    }

    [Fact]
    public void GameOverWhenLastEggIsLost_ThenReload()
    {
        var gm = Player();
        PlayerPrefs.SetInt("1_FiaryHelpDisplayed", 1);
        var level = Play(gm, 1);
        var gameOver = gm.Controllers._GameOver_Panel_Controller;
        // A new player has five eggs, so the loop counts 5 down to 1. Before each explosion the
        // game-over panel must still be closed, and after every explosion but the last the test
        // waits for the next egg to spawn.
        for (int egg = 5; egg > 0; egg--)
        {
            Assert.False(gameOver.animationsController.isLoaded);
            Level_Controller._The_Egg_Manager.Explode_Egg();
            if (egg > 1) NextEgg(gm);
        }
        Loaded(gameOver.animationsController);
        Assert.True(gameOver.NoMoreLivesWindow.activeSelf);
        Assert.False(gameOver.NoMoreTimeWindow.activeSelf);
        // The fifth explosion uses up the last life.
        Assert.Equal("0", Data_Vault.RemainingLives);
        // With no lives left, Reload opens the lives dialog instead. The level controller is still
        // the same object three seconds later, which shows that no reload happened.
        gameOver.Reload_Action();
        Loaded(gm.Controllers._Lives_Dialog_Controller.animationsController);
        EngineHost.RunSeconds(3);
        Assert.Same(level, Level_Controller.Instance);
        Harness.NoErrors();
    }

    [Fact]
    public void FairyHelpOnLevel1_FirstTimeShown_ThenIconOnly()
    {
        // The help key is not set here, so level 1 shows the fairy help on this first play.
        var gm = Player();
        var fairy = gm.Controllers.FairyHelp;
        var level = Play(gm, 1);
        Assert.True(fairy._isRunning);
        Assert.False(fairy.fairyIcon.activeSelf);
        // The true argument includes inactive children, so the controller is found even while some
        // of its parts are hidden.
        var slides = fairy.GetComponentInChildren<UI_Help_Messages_Controller>(true).helpMessages;
        Assert.True(slides[0].activeSelf);
        EngineHost.RunSeconds(5);
        // Five seconds have passed, yet the match still has exactly two minutes: the clock is held
        // while the help runs.
        Assert.Equal(TimeSpan.FromMinutes(2), level.RemainingMatchTime);
        // Next is pressed once per slide, with 1.1 s between presses for each slide to change.
        foreach (var _ in slides) { fairy.Next_Action(); EngineHost.RunSeconds(1.1f); }
        Assert.False(fairy._isRunning);
        Assert.True(fairy.fairyIcon.activeSelf);
        // Finishing the slides stores the key that the other level-1 tests set by hand.
        Assert.Equal(1, PlayerPrefs.GetInt("1_FiaryHelpDisplayed"));
        EngineHost.RunSeconds(3);
        Assert.True(level.RemainingMatchTime < TimeSpan.FromMinutes(2));

        gm.Controllers.PausePanel.Activate();
        Loaded(gm.Controllers.PausePanel.animationsController);
        gm.Controllers.PausePanel.Reload_Action();
        // After a reload the level has a new controller, and the help does not run again; only its
        // icon shows.
        Assert.NotSame(level, NextEgg(gm));
        Assert.False(fairy._isRunning);
        Assert.True(fairy.fairyIcon.activeSelf);

        // A level without help shows no icon
        gm.Controllers.PausePanel.Activate();
        Loaded(gm.Controllers.PausePanel.animationsController);
        gm.Controllers.PausePanel.Home_Action();
        Assert.True(EngineHost.RunUntil(() => Scene == "World_Map" && !gm.Controllers.LoadingPanel._isActive, 500));
        // Level 3 falls in chapter 1 ((3+9)/10), so Play downloads the same chapter again.
        Play(gm, 3);
        Assert.False(fairy.fairyIcon.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void ExitTheGameFromTheOptionsMenu()
    {
        // No player file is needed to open the exit dialog.
        var gm = Harness.NewGameOnCanvas();
        EngineHost.RunFrames(1);
        gm.Controllers._Options_Menu_Controller.Exit_Action();
        Loaded(gm.Controllers.ExitGamePanel.animationsController);
        Assert.False(Application.QuitRequested);
        // Single throws unless exactly one button under the dialog is named Yes_Button; the quit
        // is requested only once it is pressed.
        gm.Controllers.ExitGamePanel.GetComponentsInChildren<Button>().Single(b => b.name == "Yes_Button").Press();
        Assert.True(Application.QuitRequested);
        Harness.NoErrors();
    }

    [Fact]
    public void TapToStartOnTheWorldMap_NewPlayerIsAskedForAName()
    {
        var gm = Harness.NewGameOnCanvas();
        EngineHost.LoadScene("World_Map");
        var start = gm.Controllers.StartGamePanel;
        // A fresh World_Map with no file opens on the tap-to-start panel.
        Assert.True(start._isActive);
        start.Deactivate();
        Assert.True(gm._gameStarted);
        EngineHost.RunSeconds(2);
        Assert.False(start.gameObject.activeSelf);
        // No player file was created, so the new-player panel follows the tap-to-start panel.
        Assert.True(gm.Controllers.NewUserPanel.animationsController.isLoaded);
        Harness.NoErrors();
    }

    [Fact]
    public void StartupGuideAfterANewPlayer_SlidesThenSignIn()
    {
        var gm = Harness.NewGameOnCanvas();
        EngineHost.LoadScene("World_Map");
        gm.Controllers.StartGamePanel.Deactivate();
        var newUser = gm.Controllers.NewUserPanel;
        Loaded(newUser.animationsController);
        newUser._Input_Field.text = "Tester";
        newUser._termsToggle.isOn = true;
        newUser.OK_Action();
        var guide = gm.Controllers.StartupGuide;
        // Up to 3000 frames for the guide to open after OK, in World_Map and showing the name just
        // entered.
        Assert.True(EngineHost.RunUntil(() => guide._isActive, 3000));
        Assert.Equal("World_Map", Scene);
        Assert.Equal("Tester", guide.playerName.text);
        EngineHost.RunSeconds(1.6f);
        Assert.True(guide.slides[0].activeSelf);
        // Next is pressed once per slide, as in the fairy help; afterwards the game's
        // startup-guide switch is off.
        foreach (var _ in guide.slides) { guide.Next_Action(); EngineHost.RunSeconds(1.1f); }
        Assert.False(gm.startupGuideSwitch);
        // The sign-in log line is not there right after the last slide and appears only within the
        // next three seconds.
        Assert.DoesNotContain("StartupGuide : \nSigning-In...", Debug.Lines);
        EngineHost.RunSeconds(3);
        Assert.Contains("StartupGuide : \nSigning-In...", Debug.Lines);
        Assert.False(guide._isActive);
        Harness.NoErrors();
    }

    [Fact]
    public void ForcedUpdateWhenTheServersVersionIsNewer()
    {
        // Application.version is set below the restored "1.0". The finally block puts it back,
        // because the credits test expects "Version : 1.0".
        Harness.NewGame(true);
        Application.version = "0.9";
        try
        {
            EngineHost.LoadScene("Preparation");
            EngineHost.RunSeconds(30);
            var messages = Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller;
            Assert.Equal("Preparation", Scene);
            // The game never leaves Preparation, and no game canvas is assigned.
            Assert.Null(Game_Manager.Instance.Controllers.GameCanvas);
            Assert.True(messages._activated);
            Assert.True(messages.UpdateButton.activeSelf && messages.ExitButton.activeSelf);
            Assert.StartsWith("A new version", messages.Message.text);
            // Update opens the store link, and the game asks to quit within a second.
            messages.Update_Action();
            Assert.Contains("market://details?id=YOUR_APP_PACKAGE_ID", Application.OpenedURLs);
            EngineHost.RunSeconds(1);
            Assert.True(Application.QuitRequested);
            Harness.NoErrors();
        }
        finally { Application.version = "1.0"; }
    }

    [Fact]
    public void ALevelWon_ScoreAndStars_ThenReload()
    {
        var gm = Player();
        PlayerPrefs.SetInt("1_FiaryHelpDisplayed", 1);
        var level = Play(gm, 1);
        EngineHost.RunSeconds(10);
        // Ten seconds of play, then sixty seconds paused. The pause test shows that the clock
        // stops while paused, so about 110 s remain here.
        gm.Controllers.PausePanel.Activate(); EngineHost.RunSeconds(60); gm.Controllers.PausePanel.Close_Panel();
        // The goal's OnTriggerEnter is called with the egg's collider, which is the same as the
        // egg reaching the goal.
        EngineHost.Send(GameObject.Find("Goal"), "OnTriggerEnter", level.The_Egg_Clone.GetComponent<Collider>());
        var winning = gm.Controllers._Winning_Panel_Controller;
        Assert.True(EngineHost.RunUntil(() => winning.answers.activeSelf, 500));
        // The score is the remaining share of the 120-second match times 1000, rounded. For
        // example, 110 s left gives 916.67, shown as "SCORE : 917".
        Assert.Equal("SCORE : " + Math.Round(level.RemainingMatchTime.TotalSeconds / 120 * 1000), winning.scoreText.text);
        Assert.Equal("3", Data_Vault.TempLevel.Stars);
        Assert.All(winning.Stars, star => Assert.Equal(1f, star.fillAmount));
        // Winning level 1 unlocks level 2. The finish message stays hidden because this is not the
        // last level.
        Assert.Equal("2", Data_Vault.Latest_UnlockedLevel);
        Assert.False(winning.finishMessagePanel.activeSelf);
        winning.Reload_Action();
        Assert.NotSame(level, NextEgg(gm));
        Assert.Equal("Level_1", Scene);
        Harness.NoErrors();
    }

    [Fact]
    public void FinishingLevel50_FinishMessage_ThenHome()
    {
        var gm = Player();
        // Both fields are changed on disk after the file exists and before Play sends its request,
        // so the server reads the new values for this play.
        ServerFile("Latest_UnlockedLevel", "50");
        ServerFile("ChapterLocking_Enabled", "0");
        var level = Play(gm, 50);
        EngineHost.Send(GameObject.Find("Goal"), "OnTriggerEnter", level.The_Egg_Clone.GetComponent<Collider>());
        var winning = gm.Controllers._Winning_Panel_Controller;
        Loaded(winning.animationsController);
        Assert.True(EngineHost.RunUntil(() => winning.answers.activeSelf, 500));
        // Winning level 50 shows the finish message, and the shown score matches the level's
        // stored score.
        Assert.True(winning.finishMessagePanel.activeSelf);
        Assert.Equal("SCORE : " + Data_Vault.TempLevel.Score, winning.scoreText.text);
        Assert.Equal("Winning", Data_Vault.TempLevel.Status);
        winning.Home_Action();
        Assert.True(EngineHost.RunUntil(() => Scene == "World_Map" && !gm.Controllers.LoadingPanel._isActive, 500));
        Harness.NoErrors();
    }

    [Fact]
    public void PauseResumeReloadAndHomeFromThePausePanel()
    {
        var gm = Player();
        PlayerPrefs.SetInt("1_FiaryHelpDisplayed", 1);
        var level = Play(gm, 1);
        var pause = gm.Controllers.PausePanel;
        pause.Activate();
        Loaded(pause.animationsController);
        var left = level.RemainingMatchTime;
        EngineHost.RunSeconds(5);
        // The remaining time does not change while the pause panel is open.
        Assert.Equal(left, level.RemainingMatchTime);
        pause.Close_Panel();
        EngineHost.RunSeconds(5);
        // The clock runs again once the panel is closed.
        Assert.True(level.RemainingMatchTime < left);
        Level_Controller._The_Egg_Manager.Explode_Egg();     // reloaded within the 3 s before the next egg: it still spawns
        pause.Activate();
        Loaded(pause.animationsController);
        pause.Reload_Action();
        // Reload from the pause panel builds a new level controller.
        Assert.NotSame(level, NextEgg(gm));
        pause.Activate();
        Loaded(pause.animationsController);
        pause.Home_Action();
        Assert.True(EngineHost.RunUntil(() => Scene == "World_Map" && !gm.Controllers.LoadingPanel._isActive, 500));
        Assert.Empty(gm.ActiveDialogsList);
        Harness.NoErrors();
    }

    [Fact]
    public void SupportAndCreditsFromTheOptionsMenu_BackKeyCloses()
    {
        var gm = Harness.NewGameOnCanvas();
        EngineHost.RunFrames(1);
        var options = gm.Controllers._Options_Menu_Controller;
        options.Support_Action();
        Loaded(gm.Controllers.SupportPanel.animationsController);
        // Escape is held for one frame and then released, as one press of the back key.
        EngineHost.SetKey(KeyCode.Escape, true);   // the back key closes it
        EngineHost.RunFrames(1);
        EngineHost.SetKey(KeyCode.Escape, false);
        EngineHost.RunSeconds(1);
        // The back key closes the support panel, and no dialog stays in the active list.
        Assert.False(gm.Controllers.SupportPanel.animationsController.isLoaded);
        Assert.Empty(gm.ActiveDialogsList);
        options.Credit_Action();
        var credits = gm.Controllers.CreditPanel;
        // The version comes from Application.version, which the forced-update test puts back to
        // "1.0".
        Assert.Equal("Version : 1.0", credits.versionNumber.text);
        EngineHost.RunSeconds(23);
        // After 23 s the credits have scrolled on their own to the middle of the scrollbar's
        // range.
        Assert.InRange(credits.verticalScrollbar.value, 0.4f, 0.6f);
        credits.OpenPlayWebSite();
        // The web-site link is built from the server's URL.
        Assert.Equal(Harness.Server.Url + "/website", Application.OpenedURLs.Last());
        Harness.NoErrors();
    }

    [Fact]
    public void ShareTheGame()
    {
        var gm = Harness.NewGameOnCanvas();
        EngineHost.RunFrames(1);
        // Cleared first so that Single below sees only the intent started by this share.
        AndroidJavaObject.StartedActivities.Clear();
        gm.Controllers._Options_Menu_Controller.ShareTheGame();
        EngineHost.RunFrames(2);
        var intent = AndroidJavaObject.StartedActivities.Single();
        // Returns the value of the single putExtra call whose key is the given Intent constant;
        // Single throws if that extra was not set or was set twice.
        object Extra(string key) => intent.calls.Single(c => c.method == "putExtra" && (string)c.args[0] == "android.content.Intent." + key).args[1];
        Assert.Contains(intent.calls, c => c.method == "setAction" && (string)c.args[0] == "android.content.Intent.ACTION_SEND");
        Assert.Equal("The Egg", Extra("EXTRA_SUBJECT"));
        Assert.Equal("This game is amazing, please give it a try. " + Harness.Server.Url + "/share", Extra("EXTRA_TEXT"));
        Harness.NoErrors();
    }

    [Fact]
    public void NoInternetAtStartAndOnReturn_RetryUntilTheServerAnswers()
    {
        var gm = Harness.NewGame(true);
        // Authority is the host and port of the server's URL, the key MapHost reroutes.
        string server = new Uri(Harness.Server.Url).Authority;
        // No answer during start-up: Preparation's panel shows, and goes with that scene once the server answers
        EngineHost.MapHost(server, "127.0.0.1:1");
        EngineHost.LoadScene("Preparation");
        // The null-conditional operator is needed because the controller may not exist before
        // Preparation creates it.
        Assert.True(EngineHost.RunUntil(() => gm.Controllers._NoInternet_Panel_Controller?._activated == true, 3000));
        EngineHost.MapHost(server, server);
        // The game keeps retrying on its own and reaches World_Map once the server answers, within
        // 20000 frames.
        Assert.True(EngineHost.RunUntil(() => Scene == "World_Map", 20000));
        var noInternet = gm.Controllers._NoInternet_Panel_Controller;
        Assert.False(noInternet.GetComponentInChildren<UI_Panel_Animations_Controller>().isLoaded);
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Tester"));
        gm.Controllers.StartGamePanel.Deactivate();
        EngineHost.RunSeconds(3);
        EngineHost.MapHost(server, "127.0.0.1:1");
        // Focus comes back while the server is unreachable, and the panel opens within a second.
        EngineHost.SendToAll("OnApplicationFocus", true);
        EngineHost.RunSeconds(1);
        Assert.True(noInternet._activated);
        var retry = noInternet.GetComponentsInChildren<Button>(true).Single(b => b.name == "Retry_Button");
        retry.Press();
        EngineHost.RunSeconds(1);
        // A retry while the server is still down keeps the panel open and makes Retry pressable
        // again.
        Assert.True(noInternet._activated && retry.interactable);
        EngineHost.MapHost(server, server);
        retry.Press();
        EngineHost.RunSeconds(1);
        Assert.False(noInternet._activated);
        // Once the host points back at the server, one retry closes the panel and sets the game's
        // connectivity flag.
        Assert.True(gm.internetConnectivity);

        // Back while the exit dialog is open: the panel waits for it to close, then its Retry checks again.
        gm.Controllers._Options_Menu_Controller.Exit_Action();
        Loaded(gm.Controllers.ExitGamePanel.animationsController);
        EngineHost.MapHost(server, "127.0.0.1:1");
        EngineHost.SendToAll("OnApplicationFocus", true);
        EngineHost.RunSeconds(1);
        // The panel stays hidden while the exit dialog is open.
        Assert.False(noInternet._activated);
        gm.Controllers.ExitGamePanel.GetComponentsInChildren<Button>().Single(b => b.name == "No_Button").Press();
        EngineHost.RunSeconds(3);
        // Three seconds after No closes the exit dialog, the panel shows.
        Assert.True(noInternet._activated);
        EngineHost.MapHost(server, server);
        retry.Press();
        EngineHost.RunSeconds(1);
        Assert.False(noInternet._activated);
        Harness.NoErrors();
    }
}
