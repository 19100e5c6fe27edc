// The player-file jobs, from their buttons, against the game server stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using SM = Game_Manager.ServerManagerClass;

/// <summary>
/// Each test makes a new game, creates a file for it and drives the panels; the server's answers
/// show up in Data_Vault and the panel texts.
/// </summary>
public class ServerJobsTests
{
    /// <summary>
    /// gm and C read Game_Manager.Instance on every use, so after NewGameOnCanvas(restart: true)
    /// they reach the current instance.
    /// </summary>
    static Game_Manager gm => Game_Manager.Instance;
    static Game_Manager.ControllersClass C => Game_Manager.Instance.Controllers;

    static void Player(string name = "Alice")
    {
        Harness.NewGameOnCanvas();
        // Unlike PanelTests.Player, no frame is run after the file is created.
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", name));
    }

    /// <summary>
    /// Waits up to 3000 frames for the scene to be active and the loading panel to close.
    /// </summary>
    static void Loaded(string scene) => Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == scene && !C.LoadingPanel._isActive, 3000));

    // A level played to its end as the level select and the winning panel ask the server: play request, closed play.
    static void Complete(int level)
    {
        // For level 1 the body is {"LevelNum":"1"}, with the number sent as a string. The request
        // is closed right after, which is what the score and stars below are based on.
        Harness.Run(gm.ServerManager.FileOperationsManagerV2(SM.FileOperation.RegisterPlayRequest, "{\"LevelNum\":\"" + level + "\"}"));
        Harness.Run(gm.ServerManager.ClosePlayRequestV2());
    }

    [Fact]
    public void NewPlayer_RefusesBadNames_ThenCreatesTheFile()
    {
        Harness.NewGameOnCanvas();
        var panel = C.NewUserPanel;
        panel.Activate();
        // Three refusals, each checked through the error text: an empty name, a three-letter name
        // that is too short, and terms left unaccepted.
        foreach (var (name, terms, message) in new[] { ("", true, "Name can't be empty!"), ("Bob", true, "Name is too short!"), ("Alice", false, "Please read and accept terms.") })
        {
            panel._Input_Field.text = name; panel._termsToggle.isOn = terms;
            panel.OK_Action();
            Assert.Equal(message, panel._errorText.text);
        }
        panel._termsToggle.isOn = true;
        panel.OK_Action();
        Loaded("World_Map");
        Assert.Equal("Alice", Data_Vault.PlayerName);
        Assert.True(gm.ServerManager.IsThereALinkToAFileToLoad() && gm.FileLoaded);
        // A new file starts with 5 lives, 50 diamonds and 3 time slowers.
        Assert.Equal("5", Data_Vault.RemainingLives);
        Assert.Equal(("50", "3"), (C.DiamondsPanel.diamondsText.text, C.ExtrasMenu.TimeSlowersCount.text));
        Harness.NoErrors();
    }

    [Fact]
    public void SavedPlayer_TapToStart_WelcomesBack()
    {
        Player("Alice");
        Complete(1);
        Harness.NewGameOnCanvas(restart: true);
        Assert.True(gm.FileLoaded);
        // The play closed right after its request counts as a full-time win: 120/120 × 1000 =
        // 1000, with 3 stars.
        Assert.Equal(("Score : 1000", "x 3"), (C.ScorePanel.scorePanel.GetComponentInChildren<UnityEngine.UI.Text>().text, C.ScorePanel.starsPanel.GetComponentInChildren<UnityEngine.UI.Text>().text));
        C.StartGamePanel.Deactivate();
        EngineHost.RunSeconds(3);
        Assert.Equal("Welcome back Alice.", C.WelcomePanel.Welcome_Text.text);
        // A saved player is welcomed back by name and is not asked for a new name.
        Assert.False(C.NewUserPanel.animationsController.isLoaded);
        Harness.NoErrors();
    }

    [Fact]
    public void Lives_LoseOne_ThenItComesBackOverTime()
    {
        Player();
        Harness.Run(C.LivesPanel.Lose_Life());
        // Waits until the server has stamped the time of the lost life.
        Assert.True(EngineHost.RunUntil(() => !string.IsNullOrEmpty(Data_Vault.Latest_LostLife_DateTime), 500));
        Assert.Equal("4", Data_Vault.RemainingLives);
        EngineHost.RunSeconds(60);
        // A minute after the loss, the big timer shows 19 minutes and some seconds.
        Assert.StartsWith("0h 19m", C.LivesPanel.BigTimer_Text.text);
        // With the minute already run, moving the server clock 18 m 50 s leaves about ten seconds
        // of recovery, so the restarted game still shows 4 lives and then reaches 5 within 1500
        // frames.
        Harness.MoveServerClock(TimeSpan.FromSeconds(18 * 60 + 50));
        Harness.NewGameOnCanvas(restart: true);
        Assert.Equal("4", Data_Vault.RemainingLives);
        Assert.True(EngineHost.RunUntil(() => Data_Vault.RemainingLives == "5", 30 * 50));
        Assert.Equal("0", Data_Vault.totalRecoveryTimeInSeconds);
        // An egg lost while the timers slide away: they come back and count down.
        var small = C.LivesPanel.SmallTimer.transform;
        var shown = small.localPosition;
        // Waits until the small timer has started to move away from where it was shown.
        Assert.True(EngineHost.RunUntil(() => small.localPosition != shown, 200));
        Harness.Run(C.LivesPanel.Lose_Life());
        EngineHost.RunSeconds(10);
        Assert.StartsWith("0h 19m", C.LivesPanel.BigTimer_Text.text);
        Harness.NoErrors();
    }

    [Fact]
    public void Lives_RefillWithDiamonds_NextEgg_AllEggs_TooFewGoesToStore()
    {
        Player();
        // Three losses take a new player from 5 lives to 2.
        for (int i = 0; i < 3; i++) Harness.Run(C.LivesPanel.Lose_Life());
        EngineHost.RunSeconds(2);
        Assert.Equal("2", Data_Vault.RemainingLives);
        var dialog = C._Lives_Dialog_Controller;
        dialog.Activate(); EngineHost.RunSeconds(1);
        Assert.Equal("You have 2 eggs ready !", dialog.Message.text);
        dialog.Confirm1_Action();
        Assert.True(EngineHost.RunUntil(() => Data_Vault.RemainingLives == "3", 500));
        // Confirm1 adds one egg for 14 diamonds: 50 becomes 36.
        Assert.Equal("36", C.DiamondsPanel.diamondsText.text);
        EngineHost.RunSeconds(1);
        dialog.Activate(); EngineHost.RunSeconds(1);
        dialog.Confirm2_Action();
        Assert.True(EngineHost.RunUntil(() => Data_Vault.RemainingLives == "5", 500));
        // Confirm2 fills the remaining two eggs for 28: 36 becomes 8, and all five lives are then
        // fully opaque.
        Assert.Equal("8", C.DiamondsPanel.diamondsText.text);
        EngineHost.RunSeconds(1);
        Assert.All(C.LivesPanel.Lives, life => Assert.Equal(1f, life.GetComponent<CanvasGroup>().alpha));
        Harness.Run(C.LivesPanel.Lose_Life());
        dialog.Activate(); EngineHost.RunSeconds(1);
        dialog.Confirm1_Action();
        EngineHost.RunSeconds(1);
        // With 4 lives, one egg costs 14 diamonds and only 8 are left, so the store asks for 14 −
        // 8 = 6 more and the lives stay at 4.
        Assert.Equal("You need 6 more Diamonds.\nGet more !", C.RedirectToStorePanel.MessageText.text);
        Assert.Equal("4", Data_Vault.RemainingLives);
        Harness.NoErrors();
    }

    [Fact]
    public void PowerUps_BuyWithDiamonds_TooFewGoesToStore()
    {
        Player();
        C.StorePanel.Activate("PowerUps"); EngineHost.RunSeconds(1);
        C.StorePanel.Buy_TimeSlowers_Bundle_A(); EngineHost.RunSeconds(1);
        Assert.Equal("You will be getting 3 Time Slowers for 30 Diamonds.", C.ExtrasPurchasePanel.MessageText.text);
        C.ExtrasPurchasePanel.Confirm_Action();
        // Bundle A of time slowers costs 30 diamonds: 50 becomes 20, and 3 slowers become 6.
        Assert.True(EngineHost.RunUntil(() => C.DiamondsPanel.diamondsText.text == "20", 500));
        Assert.Equal("6", C.ExtrasMenu.TimeSlowersCount.text);
        C.StorePanel.Buy_PathShowers_Bundle_A(); EngineHost.RunSeconds(1);
        // With 20 diamonds, 25 more are asked for, so path shower bundle A costs 45; the path
        // showers stay at 3.
        Assert.Equal("You need 25 more Diamonds.\nGet more !", C.RedirectToStorePanel.MessageText.text);
        Assert.Equal("3", Data_Vault.Extras.PathShowers);
        Harness.NoErrors();
    }

    [Fact]
    public void Chapter_UnlocksFreeAfterItsWait_AndPaidBeforeIt()
    {
        Player();
        // All ten levels of chapter 1 are completed so that chapter 2 can be asked for.
        for (int level = 1; level <= 10; level++) Complete(level);
        C.StartGamePanel.Deactivate();
        C.ChapterLockPanel.Activate(2); EngineHost.RunSeconds(1);
        Assert.True(C.ChapterLockPanel.Displays[1].activeSelf);
        C.ChapterLockPanel.Close_Panel();
        // Focus is lost before the server clock moves two days and comes back after, so the game
        // reads the new time.
        EngineHost.SendToAll("OnApplicationFocus", false);
        Harness.MoveServerClock(TimeSpan.FromDays(2));
        EngineHost.SendToAll("OnApplicationFocus", true); EngineHost.RunSeconds(1);
        C.ChapterLockPanel.Activate(2); EngineHost.RunSeconds(1);
        Assert.True(C.ChapterLockPanel.Displays[2].activeSelf);
        // Once the wait has passed, the unlock takes no diamonds: they stay at 50.
        C.ChapterLockPanel.PaidUnlock_Action();
        Loaded("World_Map");
        Assert.Equal("2", Data_Vault.Latest_UnlockedChapter);
        Assert.Equal("50", C.DiamondsPanel.diamondsText.text);

        for (int level = 11; level <= 20; level++) Complete(level);
        C.ChapterLockPanel.Activate(3); EngineHost.RunSeconds(1);
        Assert.True(C.ChapterLockPanel.Displays[1].activeSelf);
        C.ChapterLockPanel.Close_Panel();
        Harness.MoveServerClock(TimeSpan.FromDays(2.4));
        Harness.NewGameOnCanvas(restart: true);
        C.ChapterLockPanel.Activate(3); EngineHost.RunSeconds(1);
        // 2.4 days into chapter 3's wait, the unlock costs 14 diamonds, and the purchase also
        // needs the confirm dialog: 50 becomes 36.
        Assert.Equal("14", C.ChapterLockPanel._button_diamondsText.text);
        C.ChapterLockPanel.PaidUnlock_Action(); EngineHost.RunSeconds(1);
        C._ChapterLock_ConfirmPurchase_Controller.Confirm_Action();
        Loaded("World_Map");
        Assert.Equal("3", Data_Vault.Latest_UnlockedChapter);
        Assert.Equal("36", C.DiamondsPanel.diamondsText.text);

        // The countdown runs out while the panel is open: it stops at zero, and the unlock is then free.
        for (int level = 21; level <= 30; level++) Complete(level);
        // The clock is left ten seconds short of four days, and the panel is then kept open for 15
        // s.
        Harness.MoveServerClock(TimeSpan.FromDays(4) - TimeSpan.FromSeconds(10));
        Harness.NewGameOnCanvas(restart: true);
        C.ChapterLockPanel.Activate(4); EngineHost.RunSeconds(15);
        Assert.Equal(("0", "0"), (C.ChapterLockPanel._seconds.text, C.ChapterLockPanel._button_diamondsText.text));
        C.ChapterLockPanel.PaidUnlock_Action();
        Loaded("World_Map");
        Assert.Equal("4", Data_Vault.Latest_UnlockedChapter);
        Harness.NoErrors();
    }

    [Fact]
    public void Rankings_FillLocalAndWorldwide_WithOwnRow()
    {
        Player("Bobby");
        Complete(1);
        // A second file makes Alice the current player, with no levels played.
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Alice"));
        C._Ranking_Panel_Controller.Activate();
        Assert.True(EngineHost.RunUntil(() => !C._Ranking_Panel_Controller.LoadingPanel.activeSelf, 500));
        foreach (var list in new[] { C._Ranking_Panel_Controller.LocalRankingPanel, C._Ranking_Panel_Controller.WorldwideRankingPanel })
        {
            var rows = list.transform.Find("Content").Cast<Transform>().ToList();
            // Both lists hold Bobby, who has a level played, at rank 1, followed by a row for the
            // current player, Alice, who is ranked 2nd worldwide.
            Assert.Equal(new[] { "RankPanel_1", "RankPanel_Player" }, rows.Select(r => r.name));
            Assert.Equal("Bobby", rows[0].Find("nameText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("Alice", rows[1].Find("nameText").GetComponent<UnityEngine.UI.Text>().text);
        }
        Assert.Equal("2", Data_Vault.Rankings.Player.Worldwide.Rank);
        Harness.NoErrors();
    }

    [Fact]
    public void RateGame_Later_ThenOK()
    {
        Player();
        var panel = C._RateGame_Panel_Controller;
        panel.Activate(); EngineHost.RunSeconds(1);
        panel.Later_Action();
        // Later raises the request counter to 1 and stamps the time of the request.
        Assert.True(EngineHost.RunUntil(() => Data_Vault.FileLog.RateGame.Counter == "1", 500));
        Assert.False(string.IsNullOrEmpty(Data_Vault.FileLog.RateGame.LastRequestDateTime));
        EngineHost.RunSeconds(1);
        panel.Activate(); EngineHost.RunSeconds(1);
        panel.OK_Action();
        // OK sets the status to "1" and opens the store page.
        Assert.True(EngineHost.RunUntil(() => Data_Vault.FileLog.RateGame.Status == "1", 500));
        Assert.Contains(Application.OpenedURLs, u => u.StartsWith("market://details?id="));
        Harness.NoErrors();
    }

    [Fact]
    public void PlayerInformation_ShowsTheFile()
    {
        Player();
        Complete(1);
        // 26 hours of server time show as one day and two hours played.
        Harness.MoveServerClock(TimeSpan.FromHours(26));
        Harness.NewGameOnCanvas(restart: true);
        var panel = C._PlayerInformation_Panel_Controller;
        panel.Activate();
        Assert.Equal("Player Name : Alice", panel.playerNameText.text);
        Assert.Equal("Reference ID : " + Data_Vault.ReferenceID, panel.referenceIdText.text);
        Assert.Equal("Highest Score : " + Data_Vault.LevelDetails.Level[0].Score, panel.scoreText.text);
        // Completing level 1 makes level 2 the highest level shown.
        Assert.Equal("Highest Level : 2", panel.levelText.text);
        Assert.StartsWith("Time Played : 1D 2H", panel.playTimeText.text);
        Harness.NoErrors();
    }

    [Fact]
    public void NetworkFailure_RetryDialog_ThenRetryGoesOn()
    {
        Player();
        // The port is kept so the restarted server answers at the same URL the game already uses.
        int port = new Uri(Harness.Server.Url).Port;
        Harness.Server.Stop();
        var messages = C._ServerMessages_Panel_Controller;
        C._Ranking_Panel_Controller.Activate();
        Assert.True(EngineHost.RunUntil(() => messages.RetryButton.activeSelf, 3000));
        Assert.Equal("Internet connection failed. \nTry Again ?", messages.Message.text);
        Assert.True(messages.ExitButton.activeSelf);
        var clock = Harness.Server.Clock;
        // The same data folder keeps Alice's file, and the clock is carried over so server time
        // stays continuous.
        Harness.Server = GameServer.GameServerHost.Start(Harness.Server.DataFolder, port);
        Harness.Server.Clock = clock;
        EngineHost.RunSeconds(1);
        // After Retry, the ranking request that failed earlier goes through, and the player's
        // local row is Alice.
        messages.Retry_Action();
        Assert.True(EngineHost.RunUntil(() => !C._Ranking_Panel_Controller.LoadingPanel.activeSelf, 1000));
        Assert.Equal("Alice", Data_Vault.Rankings.Player.Local.PlayerName);
        Harness.NoErrors();
    }
}
