/*
 * Shows a player statistics panel. Awake finds the "Content" child, attaches or reuses its
 * UI_Panel_Animations_Controller, and registers the panel with Game_Manager. Activate restarts a
 * short coroutine that fills the texts from Data_Vault and the server clock and then loads the
 * panel. Close_Panel stops that coroutine and unloads the panel. _activated tracks whether the
 * panel is currently shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInformation_Panel_Controller : MonoBehaviour
{
    UI_Panel_Animations_Controller _Animations_Controller;
    bool _isAnimation_Controller_Added = false;
    bool _isActivateCoroutineRunning = false;
    GameObject _content;


    internal bool _activated = false;

    public Text playerNameText, referenceIdText, scoreText, starsText, levelText, playTimeText;

    // Use this for initialization
    void Awake()
	{
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
	}

    void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }

    //Register _Panel_Controller
	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers._PlayerInformation_Panel_Controller = this;
	}

	public void Activate()
    {
        // Stopping any earlier run and clearing the guard first means a new activation is never
        // skipped because a stopped run left the flag set.
        StopAllCoroutines();
        _isActivateCoroutineRunning = false;
        StartCoroutine(Activate_Coroutine());
    }

    /// <summary>
    /// All work happens before the first yield, so the texts and the panel are set in the same
    /// frame Activate is called.
    /// </summary>
    IEnumerator Activate_Coroutine()
    {
        if (!_isActivateCoroutineRunning)
        {
            _isActivateCoroutineRunning = true;
            setInformation();
            if (!_isAnimation_Controller_Added)
            {
                Add_Animation_Controller();
            }

            _Animations_Controller.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true);
            _activated = true;

            transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
            Game_Manager.Instance.FirebaseManager.SetScreenName("playerInfo");
            _isActivateCoroutineRunning = false;
        }
        yield return null;
    }

    void setInformation()
    {
        System.DateTime _currentDate = Game_Manager.Instance.ServerManager.LiveDateTime();
        System.DateTime _playerOriginalDate = System.DateTime.Parse(Data_Vault.CreationDateTime);
        // Play time is the live server time minus the stored creation date; DateTime.Parse throws
        // if the stored string cannot be parsed.
        System.TimeSpan _ts = _currentDate - _playerOriginalDate;

        playerNameText.text = "Player Name : " + Data_Vault.PlayerName;
        referenceIdText.text = "Reference ID : " + Data_Vault.ReferenceID;
        scoreText.text = "Highest Score : " + Data_Vault.Overall_Score;
        starsText.text = "Total Stars : " + Data_Vault.Overall_Stars;
        levelText.text = "Highest Level : " + Data_Vault.Latest_UnlockedLevel;
        // Whole days are truncated from TotalDays, while Hours and Minutes are the 0-23 and 0-59
        // components, e.g. 3 days 5 hours 12 minutes shows "3D 5H 12M.".
        playTimeText.text = "Time Played : " + (int)_ts.TotalDays + "D " + _ts.Hours + "H " + _ts.Minutes + "M.";

    }

    public void Close_Panel()
    {
        StopAllCoroutines();
        _isActivateCoroutineRunning = false;
        _Animations_Controller.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, true);
        _activated = false;   
    }
}
