// Jobs of Game_Manager and its simple managers: sound switches, dialogs and the back action, the master timer gate.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks Game_Manager's own jobs on a fresh game with the GameCanvas scene loaded. The sound
/// switches go through the options menu to the audio mixer and persist into a newly built manager.
/// Opening a dialog adds it to ActiveDialogsList and pauses the master timer, which also halts path
/// followers. The back action closes only the dialog opened last. The last test checks two pure
/// helpers: level-to-chapter mapping and size formatting.
/// </summary>
public class GameManagerTests
{
    [Fact]
    public void Sound_toggles_from_the_options_menu_mute_their_group_and_persist()
    {
        var gm = Harness.NewGame();
        EngineHost.LoadScene("GameCanvas", true);
        EngineHost.RunFrames(2);
        var options = gm.Controllers._Options_Menu_Controller;

        options.Toggle_Music();
        Assert.False(gm._Sound_Manager.musicToggle);
        Assert.True(options.musicBanningSign.activeSelf);
        // GetFloat is true only for an exposed parameter; any level under -40 counts as muted, not
        // one exact value.
        Assert.True(gm.masterMixer.GetFloat("musicVol", out float music) && music < -40f);
        options.Toggle_SoundEffects();
        Assert.True(gm.masterMixer.GetFloat("sfxVol", out float sfx) && sfx < -40f);
        // The toasts come in the order the switches were flipped.
        Assert.Equal(new[] { "Music switched OFF.", "Sfx switched OFF." }, Harness.Toasts());

        options.Toggle_Music();
        Assert.True(gm._Sound_Manager.musicToggle);
        Assert.False(options.musicBanningSign.activeSelf);
        Assert.Equal("Music switched ON.", Harness.Toasts().Last());

        // The switch is kept for the next run: effects stay off.
        Game_Manager.Instance = null;
        var next = Scenes.GameManager();
        Assert.True(next._Sound_Manager.musicToggle);
        Assert.False(next._Sound_Manager.effectsToggle);
        Harness.NoErrors();
    }

    [Fact]
    public void An_open_dialog_pauses_the_master_timer_and_the_back_action_closes_it()
    {
        var gm = Harness.NewGame();
        EngineHost.LoadScene("GameCanvas", true);
        EngineHost.RunFrames(2);
        var pause = gm.Controllers.PausePanel;

        pause.Activate();
        EngineHost.RunSeconds(1);
        Assert.False(gm._Timer_Manager._isMasterTimerEnabled);
        // Only the pause dialog is registered.
        Assert.Single(gm.ActiveDialogsList);
        Assert.True(pause.animationsController.isLoaded);

        // The timer comes back at once, before any frame runs, while the dialog leaves the list
        // only after its close animation, hence the one-second wait.
        gm.Controllers._ActivePanelCloser_Controller.CloseActivePanel();
        Assert.True(gm._Timer_Manager._isMasterTimerEnabled);
        EngineHost.RunSeconds(1);
        Assert.Empty(gm.ActiveDialogsList);
        Assert.False(pause.animationsController.isLoaded);
        Harness.NoErrors();
    }

    [Fact]
    public void An_obstacle_follows_its_path_and_halts_while_a_dialog_is_open()
    {
        var gm = Harness.NewGame();
        EngineHost.LoadScene("GameCanvas", true);
        Follow_Path follower = null;
        // Two path points 10 units apart on x, and a follower moving at speed 5.
        EngineHost.Build(() =>
        {
            var path = new GameObject("Path").AddComponent<Ping_Bong_Path_Definition>();
            path.EnablePathmesh = false;
            path.PathmeshPrefab = Scenes.Prefab("Pathmesh");
            Scenes.Child(path.PathmeshPrefab, "Leg");
            path.Points = new[] { Scenes.Child(path.gameObject, "P0").transform, Scenes.Child(path.gameObject, "P1").transform };
            path.Points[1].position = new Vector3(10, 0, 0);
            follower = new GameObject("Obstacle").AddComponent<Follow_Path>();
            follower.Path = path;
            follower.Speed = 5f;
        });
        EngineHost.RunSeconds(1);
        // Speed 5 for one second gives about 5 units; the 3 to 7 range allows for start-up frames
        // and frame timing.
        Assert.InRange(follower.transform.position.x, 3f, 7f);

        gm.Controllers.PausePanel.Activate();
        EngineHost.RunFrames(1);
        // Position read one frame after the pause opens, once the halt has taken effect.
        float moved = follower.transform.position.x;
        EngineHost.RunSeconds(1);
        // Equal to three decimal places means it did not move while the dialog was open.
        Assert.Equal(moved, follower.transform.position.x, 3);

        gm.Controllers.PausePanel.Close_Panel();
        EngineHost.RunSeconds(3);
        // Checks only that x has changed since the halt, not where on the path it ended.
        Assert.NotEqual(moved, follower.transform.position.x, 3);
        Harness.NoErrors();
    }

    [Fact]
    public void The_back_action_closes_only_the_dialog_opened_last()
    {
        var gm = Harness.NewGame();
        EngineHost.LoadScene("GameCanvas", true);
        EngineHost.RunFrames(2);
        gm.Controllers.SupportPanel.Activate();
        EngineHost.RunSeconds(1);
        gm.Controllers.PausePanel.Activate();
        EngineHost.RunSeconds(1);

        // Invoke_Return runs the same back action as the closer controller, on the last-opened
        // Pause only.
        gm.Invoke_Return();
        EngineHost.RunSeconds(1);
        Assert.Single(gm.ActiveDialogsList);
        Assert.False(gm.Controllers.PausePanel.animationsController.isLoaded);
        // The list holds the Support panel's child named "Content", not the panel object itself.
        Assert.Equal("Content", gm.ActiveDialogsList[0].name);
        Assert.Same(gm.Controllers.SupportPanel.transform, gm.ActiveDialogsList[0].transform.parent);
        Harness.NoErrors();
    }

    [Fact]
    public void Chapters_are_ten_levels_and_sizes_read_in_units()
    {
        var common = Harness.NewGame().CommonMethods;
        // Ten levels per chapter: 1 and 10 map to chapter 1, 11 to chapter 2, and 50 to chapter 5.
        Assert.Equal(new[] { 1, 1, 2, 5 }, new[] { 1, 10, 11, 50 }.Select(common.GetChapterNum));
        // 512 stays in bytes below 1024, 1536 / 1024 gives "1.5 KB", and 6 * 1024 * 1024 = 6291456
        // gives "6 MB".
        Assert.Equal(new[] { "512 B", "1.5 KB", "6 MB" }, new[] { 512, 1536, 6 * 1024 * 1024 }.Select(Game_Manager.humanReadableSize));
    }
}
