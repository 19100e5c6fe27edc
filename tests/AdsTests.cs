// The ads jobs: rewarded videos for a free egg and free diamonds, and the interstitial on a return to the
// world map, through the game's own code on the Appodeal stand-in and the game server stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    /// A new player on the canvas, with ads initialised as the start-up does; the network pays the diamonds
    /// placements through the server's reward callback.
    static Game_Manager Player(bool videosClosedEarly = false)
    {
        // Setting null deletes the variable, so an early-close setting from an earlier test does
        // not leak into this one.
        Environment.SetEnvironmentVariable("APPODEAL_CLOSE_EARLY", videosClosedEarly ? "1" : null);
        var gm = Harness.NewGameOnCanvas();
        Environment.SetEnvironmentVariable("APPODEAL_REWARD_CALLBACK", Harness.Server.Url + "/grant_reward");
        // Semicolon-separated placement=reward pairs: the store's free diamonds pay 15 and the
        // after-win offer pays 50, as the diamond assertions below expect.
        Environment.SetEnvironmentVariable("APPODEAL_REWARDS", "freeDiamonds_15=15 Diamonds;freeDiamonds_50=50 Diamonds");
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Tester"));
        gm.APPODEALManager.Initialize();
        EngineHost.RunFrames(1);
        return gm;
    }

    /// <summary>
    /// Waits up to 200 frames for the panel's open animation to finish, and fails the test if it
    /// never does.
    /// </summary>
    static void Loaded(UI_Panel_Animations_Controller panel) => Assert.True(EngineHost.RunUntil(() => panel.isLoaded, 200));
    /// <summary>
    /// The expected text doubles as the assertion message, so a failure names the toast that never
    /// came.
    /// </summary>
    static void Toast(string text, int frames) => Assert.True(EngineHost.RunUntil(() => Harness.Toasts().Contains(text), frames), text);

    static Lives_Dialog_Controller OutOfEggs(Game_Manager gm)
    {
        // A new file starts with five eggs, so five losses bring RemainingLives to the string "0"
        // checked next.
        for (int i = 0; i < 5; i++) Harness.Run(gm.ServerManager.LivesManagerV2(Game_Manager.ServerManagerClass.LivesManOperation.LoseLife));
        Assert.Equal("0", Data_Vault.RemainingLives);
        var dialog = gm.Controllers._Lives_Dialog_Controller;
        dialog.Activate();
        Loaded(dialog.animationsController);
        return dialog;
    }

    [Fact]
    public void FreeEggWhenOutOfEggs()
    {
        var gm = Player();
        var dialog = OutOfEggs(gm);
        // Opened from a level's Play and closed, then opened from the lives panel: its free egg starts no level.
        dialog.Close_Panel(); EngineHost.RunSeconds(1);
        dialog.ActivateThenLoadLevel(1); Loaded(dialog.animationsController);
        dialog.Close_Panel(); EngineHost.RunSeconds(1);
        dialog.Activate(); Loaded(dialog.animationsController);
        var button = dialog.freeEgg.GetComponent<Button>();
        // Press silently ignores a non-interactable button, so this check tells a disabled button
        // apart from a missing reward.
        Assert.True(button.interactable);
        button.Press();
        // Closed while the ad is awaited: the egg still comes, and the waiting panel goes.
        EngineHost.RunSeconds(0.5f);
        dialog.Close_Panel();
        Toast("Live Added !", 500);
        // One egg added to zero.
        Assert.Equal("1", Data_Vault.RemainingLives);
        EngineHost.RunSeconds(2);
        Assert.False(gm.mWaitingForAuth);
        // The level-loading log line never appears, which shows that the free egg opened from the
        // lives panel started no level, even though the dialog was earlier opened from a level's
        // Play.
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("isChapterLoadedBefore"));
        Harness.NoErrors();
    }

    [Fact]
    public void FreeEgg_VideoClosedBeforeItsEnd_NoEgg()
    {
        var gm = Player(videosClosedEarly: true);
        OutOfEggs(gm).freeEgg.GetComponent<Button>().Press();
        Toast("You need to watch sponsored ad to get rewarded.", 800);
        // Two more seconds give any late reward time to land, so the absence checks below mean
        // something.
        EngineHost.RunSeconds(2);
        Assert.DoesNotContain("Live Added !", Harness.Toasts());
        Assert.Equal("0", Data_Vault.RemainingLives);
        Harness.NoErrors();
    }

    [Fact]
    public void FreeDiamondsFromTheStore()
    {
        var gm = Player();
        // Diamonds are stored as a string; the count is read before the ad so that the gain can be
        // measured.
        int diamonds = int.Parse(Data_Vault.Diamonds);
        var store = gm.Controllers.StorePanel;
        store.Activate("Store");
        Loaded(store.GetComponentInChildren<UI_Panel_Animations_Controller>());
        store.FreeDiamonds.GetComponent<Button>().Press();
        Toast("Reward Added Successfully!", 1000);
        Assert.Equal(diamonds + 15, int.Parse(Data_Vault.Diamonds));
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.Events, e => e.name == "free5Diamonds");
        Harness.NoErrors();
    }

    [Fact]
    public void FreeDiamondsAfterAWin_ThenHome()
    {
        var gm = Player();
        int diamonds = int.Parse(Data_Vault.Diamonds);
        PlayerPrefs.SetInt("1_FiaryHelpDisplayed", 1);
        Harness.DownloadChapter(1);
        // Cleared so that the wait below sees the new level's controller, not one left from an
        // earlier run.
        Level_Controller.Instance = null;
        gm.Controllers.LoadingPanel.ActivatePlayRequest(1);
        // Ready means the level controller exists, the loading panel has closed and the egg has
        // spawned.
        Assert.True(EngineHost.RunUntil(() => Level_Controller.Instance != null && !gm.Controllers.LoadingPanel._isActive && Level_Controller.Instance.The_Egg_Clone != null, 3000));
        // Delivers OnTriggerEnter to the Goal with the egg's collider, as physics would when the
        // egg reaches it, which wins the level.
        EngineHost.Send(GameObject.Find("Goal"), "OnTriggerEnter", Level_Controller.Instance.The_Egg_Clone.GetComponent<Collider>());
        var winning = gm.Controllers._Winning_Panel_Controller;
        Assert.True(EngineHost.RunUntil(() => winning.answers.activeSelf, 500));
        Assert.True(winning.freeDiamondsPanel.activeSelf);
        winning.freeDiamondsButton.Press();
        Toast("Reward Added Successfully!", 1000);
        // 50 diamonds, from the freeDiamonds_50 placement.
        Assert.Equal(diamonds + 50, int.Parse(Data_Vault.Diamonds));
        // The return to World_Map happens without any press from the test, once the reward is in.
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "World_Map", 500));
        Assert.DoesNotContain("You need to watch sponsored ad to get rewarded.", Harness.Toasts());
        Harness.NoErrors();
    }

    [Fact]
    public void InterstitialOnAReturnToTheMap_OnlyWithoutPurchasesAndWithInterveningAds()
    {
        var gm = Player();
        gm._gameStarted = true;
        // Sets the purchase count and the server's ad switch, returns to World_Map, and gives the
        // running total of "Interstitial shown." lines, counted over the whole test rather than
        // per return.
        int Returns(string purchases, string interveningAds)
        {
            Data_Vault.FileLog.numOfPurchases = purchases;
            Data_Vault.ServerDetails.interveningAds = interveningAds;
            gm.Controllers.LoadingPanel.Activate("World_Map");
            Assert.True(EngineHost.RunUntil(() => !gm.Controllers.LoadingPanel._isActive, 500));
            return Debug.Lines.Count(l => l.EndsWith("Interstitial shown."));
        }
        // Trace: no purchases and ads ON show one (total 1); a purchase blocks it (still 1); ads
        // OFF block it (still 1); no purchases and ON again show a second (2).
        Assert.Equal(1, Returns("0", "ON"));
        Assert.Equal(1, Returns("1", "ON"));
        Assert.Equal(1, Returns("0", "OFF"));
        Assert.Equal(2, Returns("0", "ON"));
        Harness.NoErrors();
    }
}
