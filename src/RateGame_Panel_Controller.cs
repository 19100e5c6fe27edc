/*
 * Shows a dialog that asks the player to rate the game and handles its two buttons. Activate fills
 * in the player's name and message and loads the panel through a UI_Panel_Animations_Controller on
 * its Content child, without adding it to the active dialogs. OK opens the store page and sends a
 * RateGame file operation. Later sends a LogRateAttempt operation instead. Both close the panel
 * first and log an analytics event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateGame_Panel_Controller : MonoBehaviour {

    private float Master_TimeScale;


    // Animation Related
    UI_Panel_Animations_Controller _Animations_Controller;
    /// <summary>
    /// Set once the animation controller has been found or added, so Activate repeats that step
    /// only if Awake did not.
    /// </summary>
    private Boolean _isAnimation_Controller_Added;


    #region Public

    // Local
    private GameObject _content;
    [NonSerialized]
    internal Boolean _activated;

    public Text playerName;
    public Text Message;

    #endregion

    private void Awake() {
        _content = Game_Manager.Instance.getChildGameObject( this.gameObject, "Content" );
        Add_Animation_Controller();
        RegisterPanel();
    }

    private void Add_Animation_Controller() {

        _Animations_Controller = _content.GetComponent( typeof( UI_Panel_Animations_Controller ) ) as UI_Panel_Animations_Controller;
        if ( !_Animations_Controller ) {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }

    private void RegisterPanel() {
        Game_Manager.Instance.Controllers._RateGame_Panel_Controller = this;
    }

    void Start() {

    }

    public void Activate() {

        // Guarded by _activated, so repeated calls while the panel is shown do nothing until
        // Close_Panel resets the flag.
        if ( !_activated ) {

            playerName.text = Data_Vault.PlayerName;
            Message.text = "Enjoying The Game !\nLet's give it a rate";

            // Make Sure you add animation controller when first activated
            // ==========================================================
            if ( !_isAnimation_Controller_Added ) {
                Add_Animation_Controller();
            }

            // Show Main Panel.
            this._Animations_Controller.LoadPanel( UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled, true, true );

            // Panel Activated
            this._activated = true;

            Game_Manager.Instance.DebugLog( "Rating The Game..." );
        }
    }

    /// <summary>
    /// Button handlers do nothing unless the animation controller reports the panel as loaded,
    /// which blocks double handling during unload.
    /// </summary>
    public void OK_Action() {

        if ( !_Animations_Controller.isLoaded )
            return;

        Close_Panel();

        // The market: scheme with the running app's identifier opens that app's store page.
        Application.OpenURL( "market://details?id=" + Application.identifier );

        String jsonData = String.Empty;
        // Sent with empty JSON and not awaited; the coroutine runs on this component.
        StartCoroutine( Game_Manager.Instance.ServerManager.FileOperationsManagerV2( Game_Manager.ServerManagerClass.FileOperation.RateGame, jsonData ) );

        Game_Manager.Instance.FirebaseManager.LogEvent( "rateGame_OK" );
    }

    public void Later_Action() {

        if ( !_Animations_Controller.isLoaded )
            return;

        Close_Panel();

        String jsonData = String.Empty;
        // Records the postponed attempt on the server with the same empty payload.
        StartCoroutine( Game_Manager.Instance.ServerManager.FileOperationsManagerV2( Game_Manager.ServerManagerClass.FileOperation.LogRateAttempt, jsonData ) );

        Game_Manager.Instance.FirebaseManager.LogEvent( "rateGame_later" );
    }

    /// <summary>
    /// Unlike the button handlers, this does not check isLoaded before unloading.
    /// </summary>
    public void Close_Panel() {

        this._Animations_Controller.UnLoadPanel( UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, false );
        this._activated = false;
    }
}
