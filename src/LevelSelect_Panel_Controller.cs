/*
 * Drives the level-select popup. On Awake it finds the "Content" child, makes sure an animation
 * controller sits on it, and registers itself with Game_Manager's controller set. Activate fills
 * the title, stars and score for a 1-based level number from Data_Vault, then animates the panel
 * in. Play_Action then hands that level to the loading panel, or to the lives dialog when no lives
 * remain.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelect_Panel_Controller : MonoBehaviour
{
    //////////// ==========================================================================          Components & Variables
    #region Components & Variables

    public Text Text_Title;
    int Level_Num;

    /// <summary>
    /// Activate_Stars indexes this array up to the stored star count minus one, so the stored count
    /// must not exceed its length.
    /// </summary>
    public GameObject[] _Stars;

    internal UI_Panel_Animations_Controller _Animations_Controller;



    bool _isAnimation_Controller_Added = false;


    public Text scoreText;

    GameObject _content;

    #endregion
    //////////// ==========================================================================          Awake & Update & Disable

    void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.LevelSelectPanel = this;
    }
    //////////// ==========================================================================          Activation & Deactivation
    #region Activation & Deactivation
    void Add_Animation_Controller()
    {

        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }
    public void Activate(int _Level_Num)
    {
        this.Level_Num = _Level_Num;
        Text_Title.text = "Level " + Level_Num;

        // Hides the score's parent box first; Update_Score shows it again only when the stored
        // score is above zero, so a never-scored level keeps it hidden.
        scoreText.gameObject.transform.parent.gameObject.SetActive(false);
        // Clears every star before lighting the earned ones, since Activate_Stars only turns stars
        // on and would otherwise keep stars from the level shown before.
        De_Activate_Stars();
        Update_Score(Level_Num);
        if (!_isAnimation_Controller_Added) { Add_Animation_Controller(); }
        _Animations_Controller.LoadPanel();

        // Places the panel second from last among its siblings, e.g. with 6 siblings it gets index
        // 4, so the last sibling still draws above it.
        this.transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

        Game_Manager.Instance.Controllers.DebugPanel.Log("Selecting level <" + Level_Num + ">.");
    }
    public void Close_Panel()
    {
        _Animations_Controller.UnLoadPanel();
    }

    public void Play_Action()
    {
        // Taps are ignored until the load animation reports the panel as loaded.
        if (_Animations_Controller.isLoaded == false)
        {
            return;
        }
        if (int.Parse(Data_Vault.RemainingLives) >= 1)
        {
            Close_Panel();
            Game_Manager.Instance.Controllers.LoadingPanel.ActivatePlayRequest(Level_Num);
        }
        else
        {
            Close_Panel();
            Game_Manager.Instance.Controllers._Lives_Dialog_Controller.ActivateThenLoadLevel(Level_Num);
        }
    }

    #endregion
    //////////// ==========================================================================          Working Section

    public void Update_Score(int Level_Num)
    {
        // Level numbers are 1-based while LevelDetails.Level is 0-based, so level 1 reads entry 0.
        int stars = int.Parse(Data_Vault.LevelDetails.Level[Level_Num - 1].Stars);
        Activate_Stars(stars);

        int val = int.Parse(Data_Vault.LevelDetails.Level[Level_Num - 1].Score);
        scoreText.text = "SCORE : " + val;

        if (val > 0)
        {
            scoreText.gameObject.transform.parent.gameObject.SetActive(true);
        }
    }

    void Activate_Stars(int Num)
    {

        for (int i = 1; i <= Num; i++)
        {
            _Stars[i - 1].SetActive(true);
        }
    }
    void De_Activate_Stars()
    {
        for (int i = 0; i <= _Stars.Length - 1; i++)
        {
           _Stars[i].SetActive(false);
        }
    }

    private void OnDisable()
    {
       
    }

}
