/*
 * Panel that shows a summary of player data parsed from a JSON string and asks whether to load it.
 * Activate parses the string into PlayerData. On success it fills the name and highest-level
 * labels, opens the panel and keeps the raw string for Yes_Action; on a parse error it shows a
 * general error message instead. Yes_Action passes the stored string to the loading panel.
 * No_Action signs out of the game services, clears the processing flag and records in PlayerPrefs
 * that the cloud load was declined.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmCloudLoadPanel_Controller : MonoBehaviour
{
    internal UI_Panel_Animations_Controller animationsController;
    private bool _isAnimation_Controller_Added;
    private string DataString;
    public Text PlayerName;
    public Text HighestLevel;
    GameObject _content;

    private void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");

        Add_Animation_Controller();
        RegisterPanel();
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.ConfirmCloudLoadPanel = this;
    }

    void Add_Animation_Controller()
    {
        animationsController = _content.GetComponent<UI_Panel_Animations_Controller>();

        if (!animationsController)
        {
            animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    /// <summary>
    /// Only a thrown exception marks the data invalid. JSON that parses but lacks fields still
    /// counts as valid, and the labels show the default values.
    /// </summary>
    public void Activate(string _string)
    {
        bool _validData = false;
        PlayerData _tempPlayerData = new PlayerData();

        try
        {
            _tempPlayerData = JsonUtility.FromJson<PlayerData>(_string);
            _validData = true;
        }
        catch (System.Exception e)
        {
            Game_Manager.Instance.DebugLog("JsonUtility Error " + e.ToString());
        }

        if (_validData)
        {
            PlayerName.text = "Player Name : " + _tempPlayerData.PlayerName;
            HighestLevel.text = "Highest Level : " + _tempPlayerData.Latest_UnlockedLevel;

            if (!_isAnimation_Controller_Added)
            {
                Add_Animation_Controller();
            }

            animationsController.LoadPanel();

            // Stored only on success, so a failed Activate leaves any earlier DataString in place.
            DataString = _string;
            transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

            Game_Manager.Instance.FirebaseManager.SetScreenName("confirmCloudLoadPanel");
        }
        else
        {
            string _errorMessage = "General Error : \n";
            _errorMessage += "Code_777.";
            Game_Manager.Instance.DebugLog(_errorMessage);

            // The message coroutine runs on Game_Manager rather than on this panel, which is not
            // opened in this branch.
            Game_Manager.Instance.StartCoroutine(Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller.ShowMessage(_errorMessage));
        }
    }

    public void Yes_Action()
    {
        if (!animationsController.isLoaded)
        {
            return;
        }

        Close_Panel();

        // Hands the exact string that was parsed in Activate to the loading panel.
        Game_Manager.Instance.Controllers.LoadingPanel.Activate_cloudLoadConfirmed(DataString);
        Game_Manager.Instance.FirebaseManager.LogEvent("cloudLoad_confirmed");
    }

    public void No_Action()
    {
        if (!animationsController.isLoaded)
        {
            return;
        }

        Game_Manager.Instance.DebugLog("LOADING_FROM_CLOUD : \nCanceled : cloud load aboarded.");

        Game_Manager.Instance.GPGManager.SignOut();
        Game_Manager.Instance._processingLoading = false;

        Close_Panel();

        //==Since google cloud load was escaped, mark this flag.
        PlayerPrefs.SetInt("LoadGoogleFileEscaped", 1);
        // Save writes the flag to disk immediately rather than waiting for the application to
        // quit.
        PlayerPrefs.Save();

        Game_Manager.Instance.FirebaseManager.LogEvent("cloudLoad_escaped");
    }

    void Close_Panel()
    {
        animationsController.UnLoadPanel();
    }

    void OnDisable()
    {

    }
}
