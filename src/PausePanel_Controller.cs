/*
 * Controls the pause panel. Awake finds the "Content" child, makes sure that child carries a
 * UI_Panel_Animations_Controller, and registers this panel as Game_Manager's PausePanel. Activate
 * shows the panel through that controller. Home_Action and Reload_Action close it and pass control
 * to the loading panel, either to the World_Map scene or to a reload of the current level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PausePanel_Controller : MonoBehaviour
{
	float Master_TimeScale;

    //UIAnimations ================
    internal UI_Panel_Animations_Controller animationsController;
    bool _isAnimation_Controller_Added;

    public GameObject homeButton;
    public GameObject reloadButton;

    GameObject _content;

    // Use this for initialization
    void Awake ()
	{
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject,"Content");
        Add_Animation_Controller();
        RegisterPanel();
	}

    //Register _Panel_Controller
    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.PausePanel = this; 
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

    public void Activate()
    {
        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        // The buttons are hidden whenever the active scene is World_Map and shown on any other
        // scene, so their state is reset on every activation.
        if (SceneManager.GetActiveScene().name == "World_Map")
        {
            homeButton.SetActive(false);
            reloadButton.SetActive(false);
        }
        else
        {
            homeButton.SetActive(true);
            reloadButton.SetActive(true);
        }

        animationsController.LoadPanel();
        // Moves the panel to the second-to-last sibling, so exactly one sibling stays drawn above
        // it.
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
        Game_Manager.Instance.FirebaseManager.SetScreenName("pausePanel");
    }

    public void Home_Action()
    {
        // Taps are ignored until the animation controller reports the panel as loaded.
        if (!animationsController.isLoaded)
        {
            return;
        }

        Close_Panel();
        Game_Manager.Instance.Controllers.LoadingPanel.Activate("World_Map");
    }

    public void Reload_Action()
    {
        if (!animationsController.isLoaded)
        {
            return;
        }

        Close_Panel();
        Game_Manager.Instance.Controllers.LoadingPanel.ReloadCurrentLevel();
    }

    public void Close_Panel()
    {
        animationsController.UnLoadPanel();
    }

    void OnDisable()
    {
       
    }
}
