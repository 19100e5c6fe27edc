// Jobs on the world map: browsing the tree (drag, clamps, the chapter lock, fast-forward) and picking a level.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldMapTests
{
    // A player file made on the server stand-in, left there as the player's progress would leave it, loaded by the
    // game's own client; then the world map.
    static Game_Manager MapFor(int latestLevel, int latestChapter, Action<JsonObject> progress = null)
    {
        // The file is made through the game's own client, then edited on disk, then reloaded, so
        // the map opens with the chosen progress.
        var gm = Harness.NewGameOnCanvas();
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Tester"));
        // Takes the first file in the players folder, which must be the one just created; an empty
        // folder throws.
        string path = Directory.GetFiles(Path.Combine(Harness.Server.DataFolder, "players"))[0];
        var file = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        file["Latest_UnlockedLevel"] = latestLevel.ToString();
        file["Latest_UnlockedChapter"] = latestChapter.ToString();
        // The optional callback edits the parsed JSON before it is written back, for example a
        // TempLevel status, lives or level details.
        progress?.Invoke(file);
        File.WriteAllText(path, file.ToJsonString());
        Harness.Run(gm.ServerManager.Initiate());
        EngineHost.LoadScene("World_Map");
        EngineHost.RunFrames(2);
        return gm;
    }

    /// <summary>
    /// Presses at x 500, moves, then releases, with two frames between steps so each input is seen.
    /// The 2.5 seconds let the camera's movement settle before any assert.
    /// </summary>
    static void Drag(float fromY, float toY)
    {
        EngineHost.SetMouse(new Vector3(500, fromY, 0), true);
        EngineHost.RunFrames(2);
        EngineHost.SetMouse(new Vector3(500, toY, 0), true);
        EngineHost.RunFrames(2);
        EngineHost.SetMouse(new Vector3(500, toY, 0), false);
        EngineHost.RunSeconds(2.5f);
    }

    [Fact]
    public void The_map_starts_at_the_latest_level_drags_within_its_clamps_and_stops_at_the_locked_chapter()
    {
        // With level 15 unlocked in chapter 2, the camera starts exactly at level 15's height.
        MapFor(15, 2);
        var cam = Camera.main.transform;
        Assert.Equal(Scenes.LevelY(15), cam.position.y);

        Drag(600, 400);                                             // a finger moving down takes the camera up
        // A 200-pixel drag lifts the camera at least 50 above level 15 without passing chapter 3's
        // lock.
        Assert.InRange(cam.position.y, Scenes.LevelY(15) + 50, Scenes.ChapterLockY(3));
        Drag(2000, 0);
        Assert.Equal(Scenes.ChapterLockY(3), cam.position.y);      // chapter 3 is locked: no scrolling past its lock
        // An 8000-pixel drag the other way must stop at the lower clamp, y 35.
        Drag(0, 8000);
        Assert.Equal(35f, cam.position.y);
        Harness.NoErrors();
    }

    [Fact]
    public void Fast_forward_takes_the_camera_back_to_the_latest_level()
    {
        var gm = MapFor(15, 2);
        var ff = gm.Controllers.FastForwardingButtonsPanel;
        // A 1600-pixel drag moves far enough from level 15 for the Up button to load; pressing it
        // brings the camera back within four seconds and unloads the button.
        Drag(0, 1600);
        Assert.True(ff.IsButtonLoaded(FastForwardingButtons_Controller.buttonsEnum.Up));

        ff.upButton.GetComponent<Button>().Press();
        EngineHost.RunSeconds(4);
        Assert.Equal(Scenes.LevelY(15), Camera.main.transform.position.y);
        Assert.False(ff.IsButtonLoaded(FastForwardingButtons_Controller.buttonsEnum.Up));

        // The older fast-forward controllers find the latest level as they start and hide their buttons beside it.
        var levels = GameObject.Find("Tree/Level_Buttons").AddComponent<Buttons_Controller>();
        // The particles object gives the older controllers a latest-level marker to find.
        levels.latestUnlockedLevelParticles = new GameObject("Particles");
        foreach (var type in new[] { typeof(Fast_Forwarding_Buttons_Controller_Moving_Cam), typeof(Fast_Forwarding_Buttons_Controller_Fixed_Cam) })
        {
            // dynamic lets one loop set the same fields on both controller types; three frames let
            // their start-up run before the buttons are checked.
            dynamic old = new GameObject(type.Name).AddComponent(type);
            (old._Buttons_Controller, old.cameraGameobject, old.upButton, old.downButton) = (levels, Camera.main.gameObject, new GameObject("Up"), new GameObject("Down"));
            EngineHost.RunFrames(3);
            Assert.False(old.upButton.activeSelf || old.downButton.activeSelf);
        }
        Harness.NoErrors();
    }

    [Fact]
    public void After_a_win_the_camera_rises_from_the_won_level_to_the_new_one()
    {
        // A "Winning" TempLevel starts the camera at the won level 14, rises to 15 within three
        // seconds, and sets the status to "Return".
        MapFor(15, 2, f => f["TempLevel"]["Status"] = "Winning");
        Assert.Equal(Scenes.LevelY(14), Camera.main.transform.position.y);
        EngineHost.RunSeconds(3);
        Assert.Equal(Scenes.LevelY(15), Camera.main.transform.position.y);
        Assert.Equal("Return", Data_Vault.TempLevel.Status);
        Harness.NoErrors();
    }

    /// <summary>
    /// Level buttons are found by their number under Tree/Level_Buttons, and panel buttons under
    /// Content/Frame.
    /// </summary>
    static LevelButton_Controller Level(int n) => GameObject.Find("Tree/Level_Buttons/" + n).GetComponent<LevelButton_Controller>();
    static Button PanelButton(Component panel, string name) => panel.transform.Find("Content/Frame/" + name).GetComponent<Button>();

    [Fact]
    public void Picking_a_level_shows_its_stars_and_score_and_Play_starts_it()
    {
        // Index 13 of the Level array holds level 14's details, here 2 stars and score 640.
        var gm = MapFor(15, 2, f => { f["LevelDetails"]["Level"][13]["Stars"] = "2"; f["LevelDetails"]["Level"][13]["Score"] = "640"; });
        var panel = gm.Controllers.LevelSelectPanel;
        // The map button shows its stars by material: two filled and one empty.
        Assert.Equal(new[] { "Star", "Star", "Star_Empty" }, Level(14).Stars.Select(s => s.GetComponent<Renderer>().sharedMaterial.name));

        Level(14).Click_Action();
        EngineHost.RunSeconds(1);
        Assert.Equal("Level 14", panel.Text_Title.text);
        Assert.Equal(new[] { true, true, false }, panel._Stars.Select(s => s.activeSelf));
        Assert.Equal("SCORE : 640", panel.scoreText.text);
        Assert.True(panel.scoreText.gameObject.activeInHierarchy);

        Harness.DownloadChapter(2);                                 // its chapter's content, as fetched earlier
        PanelButton(panel, "Play_Button").Press();
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Level_14", 3000));
        Assert.Equal("Playing", Data_Vault.TempLevel.Status);     // the play was registered on the server
        Harness.NoErrors();
    }

    [Fact]
    public void Without_eggs_Play_opens_the_lives_dialog_and_a_locked_level_opens_nothing()
    {
        var gm = MapFor(15, 2, f => f["RemainingLives"] = "0");
        // Level 16 is beyond the latest unlocked level 15, so clicking it opens neither the select
        // panel nor any dialog.
        Level(16).Click_Action();
        EngineHost.RunSeconds(1);
        Assert.False(gm.Controllers.LevelSelectPanel._Animations_Controller.isLoaded);
        Assert.Empty(gm.ActiveDialogsList);

        // Level 3 is unlocked and opens the panel, but with RemainingLives at 0, Play opens the
        // lives dialog and the scene stays World_Map.
        Level(3).Click_Action();
        EngineHost.RunSeconds(1);
        PanelButton(gm.Controllers.LevelSelectPanel, "Play_Button").Press();
        EngineHost.RunSeconds(2);
        Assert.True(gm.Controllers._Lives_Dialog_Controller.animationsController.isLoaded);
        Assert.Equal("World_Map", SceneManager.GetActiveScene().name);
        Harness.NoErrors();
    }
}
