// The host's part for downloaded content: the OBB_Downloader scene (the bundle check dialog and the downloader panel),
// and the level scenes marked as shipping in the chapter bundles.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Downloads_Scenes()
    {
        EngineHost.RegisterScene("OBB_Downloader", OBB_Downloader);
        for (int level = 1; level <= 50; level++) EngineHost.SceneInBundle("Level_" + level);
    }

    public static void OBB_Downloader()
    {
        var canvas = new GameObject("Canvas", typeof(Canvas));
        var obb = Panel<OBBChecker_PanelController>(canvas);
        obb.Yes_Button.AddComponent<Button>().onClick.AddListener(obb.Yes_Action);
        obb.No_Button.AddComponent<Button>().onClick.AddListener(obb.No_Action);
        obb.OK_Button.AddComponent<Button>().onClick.AddListener(obb.OK_Action);
        obb.Quite_Button.AddComponent<Button>().onClick.AddListener(obb.Quit_Action);
        // The dialogs start hidden; the loading bar and the "initializing" line sit on the canvas, outside it.
        obb.transform.Find("Content").gameObject.SetActive(false);
        foreach (var c in new Component[] { obb.loadingPanel.transform, obb.loadingSlider, obb.initializingMessage }) c.transform.SetParent(canvas.transform, false);
        obb.loadingPanel.SetActive(false);
        Panel<Dowloader_Panel_Controller>(canvas).transform.Find("Content").gameObject.SetActive(false);
        Child(canvas, "Top");
    }
}
