// The host's part for the panels: the panels laid out as their scripts look them up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// Preparation holds one for its check (it goes with that scene); GameCanvas holds the one for later checks.
    public static NoInternet_Panel_Controller NoInternet_Panel(GameObject canvas)
    {
        var panel = Panel<NoInternet_Panel_Controller>(canvas);
        var retry = Child(panel.transform.Find("Content/Frame").gameObject, "Retry_Button", typeof(Button)).GetComponent<Button>();
        retry.onClick.AddListener(panel.ReloadGame_Action);
        return panel;
    }

    /// The fairy's help on level 1: three slides; the fairy icon is the HUD's.
    public static FairyHelp_Controller FairyHelp_Panel(GameObject canvas, GameObject fairyIcon)
    {
        var fairy = Panel<FairyHelp_Controller>(canvas);
        fairy.fairyIcon = fairyIcon;
        fairyIcon.AddComponent<Button>().onClick.AddListener(fairy.FairyIcon_Action);
        fairyIcon.SetActive(false);
        var help = Child(fairy.transform.Find("Content/Frame").gameObject, "Help_1").AddComponent<UI_Help_Messages_Controller>();
        help.helpMessages = new GameObject[3];
        for (int i = 0; i < 3; i++) help.helpMessages[i] = Child(help.gameObject, "Help_Message_" + (i + 1), typeof(CanvasGroup), typeof(Text));
        return fairy;
    }

    /// "Exit the game?": Yes quits through Game_Manager, No closes the panel; it starts hidden.
    public static UI_standAlonePanel_Controller ExitGame_Panel(GameObject canvas)
    {
        var exit = Panel<UI_standAlonePanel_Controller>(canvas, "ExitGamePanel");
        var frame = exit.transform.Find("Content/Frame").gameObject;
        Child(frame, "Yes_Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(() => Game_Manager.Instance.QuitGame());
        Child(frame, "No_Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(exit.Close_Panel);
        frame.transform.parent.gameObject.SetActive(false);
        return exit;
    }
}
