/*
 * Shows a dialog that sends the player to a store section, for example when they run out of a
 * power-up. Activate maps an option string to the message, section label and store option, then
 * loads the panel through a UI_Panel_Animations_Controller on its Content child. OpenStore closes
 * the dialog and opens the store panel with the stored option. Close_Panel unloads with a flag
 * chosen by whether the game-over panel is currently loaded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RedirectToStorePanel_Controller : MonoBehaviour {

    public Text MessageText;
    public Text SectionName;

    /// <summary>
    /// Passed to the store panel by OpenStore. It keeps the value from the last recognized option.
    /// </summary>
    String Store_Option;

    private Single Master_TimeScale;

    // Animation Related
    internal UI_Panel_Animations_Controller _Animations_Controller;
    private Boolean _isAnimation_Controller_Added;
    
    #region Public

    // Local
    private GameObject _content;
    #endregion


    /// <summary>
    /// Registers before looking up Content, so the controller is reachable through Game_Manager
    /// even before its children are resolved.
    /// </summary>
    private void Awake() {
        RegisterPanel();
        _content = Game_Manager.Instance.getChildGameObject( this.gameObject, "Content" );
        Add_Animation_Controller();
    }

    private void RegisterPanel() {
        Game_Manager.Instance.Controllers.RedirectToStorePanel = this;
    }

    private void Add_Animation_Controller() {

        _Animations_Controller = _content.GetComponent( typeof( UI_Panel_Animations_Controller ) ) as UI_Panel_Animations_Controller;
        if ( !_Animations_Controller ) {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }

    public void Activate( String _option ) {

        // Which Section to open in the Store
        // ==================================
        if ( _option == "Time_Slowers" ) {

            // Both power-up options lead to the same PowerUps store section; only the texts
            // differ.
            MessageText.text = "You don't have Time Slowers.\nGet More !";
            SectionName.text = "Time Slowers";
            Store_Option = "PowerUps";
        }
        else if ( _option == "Path_Showers" ) {
            MessageText.text = "You don't have Path Showers.\nGet More !";
            SectionName.text = "Path Showers";
            Store_Option = "PowerUps";
        }
        else if ( _option == "Diamonds" ) {
            // This branch leaves MessageText as it was. An unrecognized option changes no text and
            // leaves Store_Option as it was.
            SectionName.text = "Diamonds";
            Store_Option = "Diamonds";
        }
        
        // Make Sure you add animation controller when first activated
        // ==========================================================
        if ( !_isAnimation_Controller_Added ) {
            Add_Animation_Controller();
        }

        this._Animations_Controller.LoadPanel( UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true );
        
        // Moves the panel to second-to-last among its siblings, just as the ranking panel does.
        this.transform.SetSiblingIndex( this.transform.parent.childCount - 1 - 1 );
    }

    /// <summary>
    /// Ignored unless the panel is loaded. The dialog is closed before the store panel is
    /// activated.
    /// </summary>
    public void OpenStore() {

        if ( !_Animations_Controller.isLoaded )
            return;

        Close_Panel();

        // Open Store Panel
        Game_Manager.Instance.Controllers.StorePanel.Activate( Store_Option );

    }

    public void Close_Panel() {

        // The second UnLoadPanel argument is false while the game-over panel's animation
        // controller is loaded, and true otherwise.
        if( Game_Manager.Instance.Controllers._GameOver_Panel_Controller.animationsController.isLoaded ) {
            this._Animations_Controller.UnLoadPanel( UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, false );
        }
        else {
            this._Animations_Controller.UnLoadPanel( UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, true );
        }        
    }

    void OnDisable() {
        
    }
}
