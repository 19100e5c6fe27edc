// The host's part: the GameCanvas scene's panels, each laid out as its script looks it up.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds each GameCanvas panel in turn through Panel, then adds the children, buttons and
    /// listeners its script expects. Order matters: the HUD comes first so its fairy icon can go to
    /// the fairy help, and the calls at the end find panels already built under the canvas.
    /// </summary>
    static partial void GameCanvas_Panels(GameObject canvas)
    {
        // The HUD
        var hud = Panel<GameCanvas_Controller>(canvas);
        var lives = Panel<LivesPanel_Controller>(canvas);
        lives.Lives = new GameObject[5];
        // Five slots, Life_1 to Life_5 (i runs 0 to 4), go under the panel's Content/Frame with an
        // Image and a CanvasGroup each.
        for (int i = 0; i < lives.Lives.Length; i++) lives.Lives[i] = Child(lives.transform.Find("Content/Frame").gameObject, "Life_" + (i + 1), typeof(Image), typeof(CanvasGroup));
        // Both timers get the same pair of children: a Slider and a Text.
        foreach (var timer in new[] { lives.BigTimer, lives.SmallTimer }) { Child(timer, "Slider", typeof(Slider)); Child(timer, "Text", typeof(Text)); }
        var score = Panel<ScorePanel_Controller>(canvas);
        Child(score.scorePanel, "Score_Text", typeof(Text));
        Child(score.starsPanel, "Stars_Text", typeof(Text));
        var time = Panel<TimerPanel_Controller>(canvas);
        // The timer panel's content starts hidden.
        time.transform.Find("Content").gameObject.SetActive(false);
        var title = Panel<LevelTitelPanel_Controller>(canvas);
        var diamonds = Panel<DiamondsPanel_Controller>(canvas);
        diamonds.rewardLoadingCircle.SetActive(false);
        FairyHelp_Panel(canvas, hud.fairyIcon);
        // Built before the HUD's placeholders are destroyed, because the swap below puts this
        // panel in place of one of them.
        var extras = Panel<ExtrasMenu_Controller>(canvas);
        // The HUD slides the panels themselves (its own children stand for the buttons and the fairy icon only)
        foreach (var made in new[] { hud.livesDisplay, hud.scoreDisplay, hud.timerDisplay, hud.levelTitleDisplay, hud.diamondsDisplay, hud.extrasPanel }) UnityEngine.Object.Destroy(made);
        (hud.livesDisplay, hud.scoreDisplay, hud.timerDisplay, hud.levelTitleDisplay, hud.diamondsDisplay, hud.extrasPanel) =
            (lives.gameObject, score.gameObject, time.gameObject, title.gameObject, diamonds.gameObject, extras.gameObject);
        Panel<Options_Menu_Controller>(canvas);
        var ff = Panel<FastForwardingButtons_Controller>(canvas);
        // Both fast-forward buttons are renamed, given a Frame and an animation controller, and
        // call the same FF_Action; the click passes nothing that tells up from down.
        foreach (var (button, name) in new[] { (ff.upButton, "FastForwarding_Up"), (ff.downButton, "FastForwarding_Down") })
        { button.name = name; Child(button, "Frame", typeof(CanvasGroup)); button.AddComponent<UI_Panel_Animations_Controller>();
          button.AddComponent<Button>().onClick.AddListener(ff.FF_Action); }
        Panel<ActivePanelCloser_Controller>(canvas);
        Panel<DebugPanel_Controller>(canvas);

        // The screens and dialogs
        Panel<StartGamePanel_Controller>(canvas);
        // Each guide slide gets a CanvasGroup.
        foreach (var slide in Panel<StartupGuide_Controller>(canvas).slides) slide.AddComponent<CanvasGroup>();
        Panel<WelcomePanel_Controller>(canvas);
        Panel<NewUser_Panel_Controller>(canvas);
        Panel<Loading_Panel_Controller>(canvas);
        var floating = Panel<floatingDownloader_Panel_Controller>(canvas);   // its retry button: a stand-alone panel, shown on a failed file
        floating.retryDownloadButton.AddComponent<UI_standAlonePanel_Controller>();
        // Content, then Frame with a CanvasGroup under it, so the retry button has its own
        // Content/Frame holder.
        var retryFrame = Child(Child(floating.retryDownloadButton, "Content"), "Frame", typeof(CanvasGroup));
        Child(retryFrame, "Retry_Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(floating.RetryDownloadCurrentBundle);
        floating.errorText.gameObject.SetActive(false);
        Panel<ConfirmBundlesDownload_Controller>(canvas);
        // Moves the score text into its own holder and adds the Play and Close buttons.
        LevelSelect_Layout(Panel<LevelSelect_Panel_Controller>(canvas));
        Panel<Lives_Dialog_Controller>(canvas);
        Panel<RedirectToStorePanel_Controller>(canvas);
        // This Button gets its listener only in Ads_Buttons at the end.
        Panel<Store_Panel_Controller>(canvas).FreeDiamonds.AddComponent<Button>();
        // Must follow the store panel, which it finds under the canvas; it returns early when a
        // Purchaser is already on the store, so a second call adds no buttons.
        Store_BuyButtons(canvas);
        Panel<Extras_Purchase_Controller>(canvas);
        Panel<Verifing_Panel_Controller>(canvas);
        Panel<ProcessingPurchase_PanelController>(canvas);
        Panel<ChapterLockPanel_Controller>(canvas);
        Panel<ChapterLock_ConfirmPurchase_Controller>(canvas);
        Panel<PausePanel_Controller>(canvas);
        var winning = Panel<Winning_Panel_Controller>(canvas);
        // The score text moves into a new Score child of the score window.
        winning.scoreText.transform.SetParent(Child(winning.ScoreWindow, "Score").transform, false);
        winning.finishMessagePanel.SetActive(false);
        Panel<GameOver_Panel_Controller>(canvas);
        Panel<RateGame_Panel_Controller>(canvas);
        var ranking = Panel<Ranking_Panel_Controller>(canvas);
        // Each ranking tab gets a selectedState child, a buttonText Text and a Button.
        foreach (var button in new[] { ranking.LocalRankingButton, ranking.WorldwideRankingButton }) { Child(button, "selectedState"); Child(button, "buttonText", typeof(Text)); button.AddComponent<Button>(); }
        // Each list gets a Content holder.
        foreach (var list in new[] { ranking.LocalRankingPanel, ranking.WorldwideRankingPanel }) Child(list, "Content");
        ranking.RankPanelPrefab = RankRow("RankPanel");
        ranking.Player_RankPanelPrefab = RankRow("Player_RankPanel");
        Panel<PlayerInformation_Panel_Controller>(canvas);
        Panel<SupportPanel_Controller>(canvas);
        Panel<CreditPanel_Controller>(canvas);
        Panel<SigningInStatusPanel_Controller>(canvas);
        Panel<ConfirmCloudLoadPanel_Controller>(canvas);
        Panel<PopUp_Panel_Controller>(canvas);
        NoInternet_Panel(canvas);
        ExitGame_Panel(canvas);
        var toasts = Panel<toastMessages_Panel_Controller>(canvas);
        // Toast template: a CanvasGroup, a fade script and a Text child.
        toasts.messagesPrefab = Prefab("ToastMessage", typeof(CanvasGroup));
        toasts.messagesPrefab.AddComponent<Fade_In_Out_UI_Object>();
        Child(toasts.messagesPrefab, "Text", typeof(Text));
        ExtrasMenu_Items(canvas.GetComponentInChildren<ExtrasMenu_Controller>());
        // Last on purpose: it looks up the lives dialog, the store and the winning panel under the
        // canvas, so all three must exist by now.
        Ads_Buttons(canvas);
    }

    /// <summary>
    /// Row template with five Text children: rank, name, score, stars and country.
    /// </summary>
    static GameObject RankRow(string name)
    {
        var row = Prefab(name);
        foreach (var text in new[] { "rankText", "nameText", "scoreText", "starsText", "countryText" }) Child(row, text, typeof(Text));
        return row;
    }
}
