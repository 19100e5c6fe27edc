// Downloaded content: the bundle check, the start bundles in Preparation, a chapter's bundle before its level.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DownloadTests
{
    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void BundleCheck_MissingAsksAndYesDownloads_PresentGoesOnToPreparation()
    {
        Harness.NewGame(true);
        EngineHost.LoadScene("OBB_Downloader");
        var obb = UnityEngine.Object.FindObjectOfType<OBBChecker_PanelController>();
        // Yes shows only when the bundle check asks to download.
        Assert.True(EngineHost.RunUntil(() => obb.Yes_Button.activeInHierarchy, 200));
        Assert.Equal("Some data is missing. Download now !", obb.Message.text);
        EngineHost.RunSeconds(1);
        // The download fails (no server): the question is asked again, and Yes tries again.
        int port = new Uri(Harness.Server.Url).Port;
        Harness.Server.Stop();
        obb.Yes_Button.GetComponent<Button>().Press();
        EngineHost.RunSeconds(3);
        // After the failed download, the question comes back with Yes shown again.
        Assert.True(EngineHost.RunUntil(() => obb.Yes_Button.activeInHierarchy, 300));
        // Harness.Server is replaced by the new host; the stopped one is not reused.
        Harness.Server = GameServer.GameServerHost.Start(Harness.Server.DataFolder, port);
        EngineHost.RunSeconds(1);
        obb.Yes_Button.GetComponent<Button>().Press();
        // Back from the dummy activity (the device gives the focus back), Preparation loads.
        Assert.True(EngineHost.RunUntil(() => Scene() == "Preparation", 400));
        Assert.Contains("Download Success.... ", Debug.Lines);
        // This log line shows that the downloaded bundle lists the World_Map scene.
        Assert.Contains("scenePath [0] = Assets/Scenes/World_Map.unity", Debug.Lines);

        // The next check finds the bundle: no dialog, Preparation loads.
        EngineHost.LoadScene("OBB_Downloader");
        Assert.True(EngineHost.RunUntil(() => Scene() == "Preparation", 200));
        // Trace: the first check logs the message (1), the failed download asks again (2), and the
        // last check finds the bundle and logs nothing (still 2).
        Assert.Equal(2, Debug.Lines.Count(l => l == "Some data is missing. Download now !"));
        Harness.NoErrors();
    }

    [Fact]
    public void StartBundles_FailedDownloadOffersRetry_ThenNextStartLoads()
    {
        Harness.NewGame(true);
        EngineHost.LoadScene("Preparation");
        var prep = UnityEngine.Object.FindObjectOfType<Preparation_Controller>();
        Assert.True(EngineHost.RunUntil(() => prep.LoadingScreen.activeSelf, 1000));
        // The server details have come; the network drops before the start bundle.
        int port = new Uri(Harness.Server.Url).Port;
        Harness.Server.Stop();
        var messages = Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller;
        // The message text stays empty until the failed download fills it.
        Assert.True(EngineHost.RunUntil(() => messages.Message.text != "", 200));
        EngineHost.RunSeconds(1);
        Text Screen(string path) => prep.LoadingScreen.transform.Find(path).GetComponent<Text>();
        // While the retry question waits, the loading screen stays at 0 % on the World Map item.
        Assert.Equal("Download failed. \nTry Again ?", messages.Message.text);
        Assert.Equal("Downloading Start Data...", Screen("message").text);
        Assert.Equal("World Map", Screen("fileSlider/title").text);
        Assert.Equal("0 %", Screen("fileSlider/progress").text);

        Harness.Server = GameServer.GameServerHost.Start(Harness.Server.DataFolder, port);
        // The retry handler is called directly rather than through a button, with the server
        // already back.
        messages.RetryDownloadCurrentBundle_Action();
        // This PlayerPrefs flag marks the start bundles as loaded; the next Preparation reads it
        // and says Loading rather than Downloading.
        Assert.True(EngineHost.RunUntil(() => PlayerPrefs.GetInt("_startBundles_loaded") == 1, 200));

        EngineHost.LoadScene("Preparation");
        prep = UnityEngine.Object.FindObjectOfType<Preparation_Controller>();
        // Screen captures the variable prep, not its old value, so after the reassignment it reads
        // the new scene's loading screen.
        Assert.True(EngineHost.RunUntil(() => Screen("message").text != "", 1000));
        Assert.Equal("Loading Start Data...", Screen("message").text);
        Harness.NoErrors();
    }

    [Fact]
    public void LevelOfAChapterNotDownloaded_AsksWithSize_NoDoesNothing_YesDownloadsAndStarts()
    {
        var gm = Harness.NewGameOnCanvas();
        EngineHost.LoadScene("World_Map");
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Tester"));
        gm.Controllers.StartGamePanel.Deactivate();
        EngineHost.RunSeconds(3);
        var confirm = gm.Controllers.ConfirmBundlesDownloadPanel;
        // Level 1 is in chapter 1, whose bundle is not present yet, so the confirm panel asks with
        // the download size.
        gm.Controllers.LoadingPanel.ActivatePlayRequest(1);
        EngineHost.RunSeconds(1);
        Assert.Equal("You need to download Chapter 1 data \"6 MB\".\nDo you wish to continue ?", confirm.message.text);
        confirm.No_Action();
        EngineHost.RunSeconds(2);
        // No closes the panel, downloads nothing and stays on World_Map.
        Assert.False(confirm.animationsController.isLoaded);
        Assert.False(Application.CanStreamedLevelBeLoaded("Level_1"));
        Assert.Equal("World_Map", Scene());

        // The server is down: the floating panel shows the error and its retry; once it is back, Retry downloads and plays
        gm.Controllers.LoadingPanel.ActivatePlayRequest(1);
        EngineHost.RunSeconds(1);
        int port = new Uri(Harness.Server.Url).Port;
        // Stopped after the panel asks but before Yes, so the download itself is what fails.
        Harness.Server.Stop();
        confirm.Yes_Action();
        var floating = gm.Controllers.floatingDownloaderPanel;
        var retry = floating.retryDownloadButton.GetComponent<UI_standAlonePanel_Controller>();
        // The retry button is its own standalone panel; the test waits for its open animation to
        // finish.
        Assert.True(EngineHost.RunUntil(() => retry.animationsController.isLoaded, 1000));
        // While the error shows, the error text stands in place of the title.
        Assert.True(floating.animationsController.isLoaded && floating.errorText.gameObject.activeSelf && !floating.title.gameObject.activeSelf);
        Harness.Server = GameServer.GameServerHost.Start(Harness.Server.DataFolder, port);
        retry.GetComponentInChildren<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => Scene() == "Level_1", 1000));
        // One chapter bundle holds ten levels: Level_10 is loadable, Level_11 (chapter 2) is not.
        Assert.True(Application.CanStreamedLevelBeLoaded("Level_10"));
        Assert.False(Application.CanStreamedLevelBeLoaded("Level_11"));

        // Asked for while another chapter's download shows: it waits for that one, then gets its own and starts.
        gm.Controllers.LoadingPanel.Activate("World_Map");
        Assert.True(EngineHost.RunUntil(() => Scene() == "World_Map" && !gm.Controllers.LoadingPanel._isActive, 1000));
        var bundles = Data_Vault.ServerDetails.assetBundles;
        var chapter3 = bundles.Assets.First(a => a.Title == "Chapter 3");
        // Level 11 is in chapter 2, as (11 - 1) / 10 + 1 = 2, so it needs its own bundle while
        // chapter 3's download is running.
        gm.Controllers.LoadingPanel.ActivatePlayRequest(11);
        EngineHost.RunSeconds(1);
        // Target-typed new() builds one-item lists: the title, the full URL (base URL plus file
        // name) and the version parsed to int.
        floating.StartDownload(new() { chapter3.Title }, new() { bundles.Url + chapter3.FileName }, new() { int.Parse(chapter3.Version) });
        confirm.Yes_Action();
        // Level_11 can load only after chapter 3's download ends and chapter 2's own download
        // follows, hence the long wait.
        Assert.True(EngineHost.RunUntil(() => Scene() == "Level_11", 3000));
        Harness.NoErrors();
    }
}
