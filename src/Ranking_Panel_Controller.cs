/*
 * Drives a rankings dialog with a local tab and a worldwide tab. Activate starts a coroutine that
 * resets the panel and shows it through a UI_Panel_Animations_Controller on its Content child. It
 * then waits for the server manager's GetRankingsV2 coroutine and fills both lists from
 * Data_Vault.Rankings by cloning row prefabs. Only after that does it hide the loading overlay and
 * let the tab buttons respond. The player's own entry uses a separate prefab, drawn either in
 * place of the list entry with the same rank or appended after the list. Awake caches every child
 * reference and registers the controller with Game_Manager, so it has to run before Activate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ranking_Panel_Controller : MonoBehaviour {

    // Animation Related
    UI_Panel_Animations_Controller _Animations_Controller;
    /// <summary>
    /// Set by Add_Animation_Controller. Activate_Coroutine checks it, so the controller lookup is
    /// repeated only if Awake did not already do it.
    /// </summary>
    private Boolean _isAnimation_Controller_Added;
    private Boolean _isActivateCoroutineRunning = false;


    #region Public

    // Local
    private GameObject _content;
    /// <summary>
    /// Written only by Activate_Coroutine (true once the panel has been asked to load) and
    /// Close_Panel (false). Unity serialization ignores it.
    /// </summary>
    [NonSerialized]
    internal Boolean _activated;

    /// <summary>
    /// False from InitializePanel until PopulatePanels has finished, so both tab handlers ignore
    /// presses while rows are still being built.
    /// </summary>
    Boolean canClick;

    public GameObject LocalRankingButton;
    public GameObject WorldwideRankingButton;
    
    public GameObject LoadingPanel;

    public GameObject LocalRankingPanel;
    public GameObject WorldwideRankingPanel;

    /// <summary>
    /// Highlight children of the two tab buttons. After InitializePanel or any accepted tab click,
    /// exactly one of them is active.
    /// </summary>
    GameObject _selectedStateA;
    GameObject _selectedStateB;

    Boolean _isLoadingRunning = false;

    public Text loadingText;
    
    /// <summary>
    /// Content containers of the local (A) and worldwide (B) lists. New rows are parented here, and
    /// both are reset on each activation.
    /// </summary>
    RectTransform _contentRectTransformA;
    RectTransform _contentRectTransformB;

    /// <summary>
    /// Guard so that only one PopulatePanels call builds rows at a time.
    /// </summary>
    Boolean _isPopulatingPanelsRunning = false;

    [Header ("Prefabs")]
    public GameObject RankPanelPrefab;
    public GameObject Player_RankPanelPrefab;

    /// <summary>
    /// These point at Text children of the prefab assets themselves, not of any clone.
    /// PopulatePanels writes a row's values here just before each Instantiate, so the clone starts
    /// out showing them.
    /// </summary>
    Text _rankPanel_RankText;
    Text _rankPanel_NameText;
    Text _rankPanel_ScoreText;
    Text _rankPanel_StarsText;

    Text _playerPanel_RankText;
    Text _playerPanel_NameText;
    Text _playerPanel_ScoreText;
    Text _playerPanel_StarsText;
    Text _playerPanel_CountryText;
    Text _rankPanel_CountryText;

    Text _localButtonText;

    /// <summary>
    /// Guard so that only one GetRankings call runs the server fetch at a time.
    /// </summary>
    Boolean _isGettingRanksRunning = false;

    #endregion

    /// <summary>
    /// Resolves children by name through Game_Manager.getChildGameObject, so the names used here
    /// have to exist under each referenced object and prefab.
    /// </summary>
    private void Awake() {
        _content = Game_Manager.Instance.getChildGameObject( this.gameObject, "Content" );
        Add_Animation_Controller();
        RegisterPanel();

        _selectedStateA = Game_Manager.Instance.getChildGameObject( LocalRankingButton, "selectedState" );
        _selectedStateB = Game_Manager.Instance.getChildGameObject( WorldwideRankingButton, "selectedState" );

        _localButtonText = Game_Manager.Instance.getChildGameObject( LocalRankingButton, "buttonText" ).GetComponent<Text>();

        _contentRectTransformA = Game_Manager.Instance.getChildGameObject( LocalRankingPanel, "Content" ).GetComponent<RectTransform>();
        _contentRectTransformB = Game_Manager.Instance.getChildGameObject( WorldwideRankingPanel, "Content" ).GetComponent<RectTransform>();

        _rankPanel_RankText = Game_Manager.Instance.getChildGameObject( RankPanelPrefab, "rankText" ).GetComponent<Text>();
        _rankPanel_NameText = Game_Manager.Instance.getChildGameObject( RankPanelPrefab, "nameText" ).GetComponent<Text>();
        _rankPanel_ScoreText = Game_Manager.Instance.getChildGameObject( RankPanelPrefab, "scoreText" ).GetComponent<Text>();
        _rankPanel_StarsText = Game_Manager.Instance.getChildGameObject( RankPanelPrefab, "starsText" ).GetComponent<Text>();
        _rankPanel_CountryText = Game_Manager.Instance.getChildGameObject( RankPanelPrefab, "countryText" ).GetComponent<Text>();

        _playerPanel_RankText = Game_Manager.Instance.getChildGameObject( Player_RankPanelPrefab, "rankText" ).GetComponent<Text>();
        _playerPanel_NameText = Game_Manager.Instance.getChildGameObject( Player_RankPanelPrefab, "nameText" ).GetComponent<Text>();
        _playerPanel_ScoreText = Game_Manager.Instance.getChildGameObject( Player_RankPanelPrefab, "scoreText" ).GetComponent<Text>();
        _playerPanel_StarsText = Game_Manager.Instance.getChildGameObject( Player_RankPanelPrefab, "starsText" ).GetComponent<Text>();
        _playerPanel_CountryText = Game_Manager.Instance.getChildGameObject( Player_RankPanelPrefab, "countryText" ).GetComponent<Text>();
    }

    /// <summary>
    /// Reuses a UI_Panel_Animations_Controller already on Content or adds one, so repeated calls
    /// never stack a second component.
    /// </summary>
    private void Add_Animation_Controller() {

        _Animations_Controller = _content.GetComponent( typeof( UI_Panel_Animations_Controller ) ) as UI_Panel_Animations_Controller;
        if ( !_Animations_Controller ) {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }

    /// <summary>
    /// Lets other code reach this panel through Game_Manager.Instance.Controllers.
    /// </summary>
    private void RegisterPanel() {
        Game_Manager.Instance.Controllers._Ranking_Panel_Controller = this;
    }

    /// <summary>
    /// Does nothing while the animation controller reports the panel as loaded, so a second press
    /// while the panel is open does not restart the fetch and fill.
    /// </summary>
    public void Activate() {

        if ( _Animations_Controller.isLoaded )
            return;

        StartCoroutine( Activate_Coroutine() );
    }

    private void setTestRankings() {
        
        // Populate Test Rankings ( Local )

        Int32 totalTestLocalRankings = 3;

        for ( Int32 x = 0; x < totalTestLocalRankings; x++ ) {
            Data_Vault.Rankings.Local.Add( new DataVault_RankingUnitClass() );
        }

        // First Ranking Unit
        Data_Vault.Rankings.Local[0].Rank = "1";
        Data_Vault.Rankings.Local[0].PlayerName = "Tomas";
        Data_Vault.Rankings.Local[0].Overall_Score = "34201";
        Data_Vault.Rankings.Local[0].Overall_Stars = "1000";
        Data_Vault.Rankings.Local[0].CountryCode = "EG";

        // Second Ranking Unit
        Data_Vault.Rankings.Local[1].Rank = "2";
        Data_Vault.Rankings.Local[1].PlayerName = "Nadia";
        Data_Vault.Rankings.Local[1].Overall_Score = "5121";
        Data_Vault.Rankings.Local[1].Overall_Stars = "333";
        Data_Vault.Rankings.Local[1].CountryCode = "EG";

        // Third Ranking Unit
        Data_Vault.Rankings.Local[2].Rank = "3";
        Data_Vault.Rankings.Local[2].PlayerName = "Bella";
        Data_Vault.Rankings.Local[2].Overall_Score = "2154";
        Data_Vault.Rankings.Local[2].Overall_Stars = "175";
        Data_Vault.Rankings.Local[2].CountryCode = "EG";

        // ================================================

        // Populate Test Rankings ( Worldwide )

        Int32 totalTestWorldwideRankings = 4;

        for ( Int32 x = 0; x < totalTestWorldwideRankings; x++ ) {
            Data_Vault.Rankings.Worldwide.Add( new DataVault_RankingUnitClass() );
        }

        // First Ranking Unit
        Data_Vault.Rankings.Worldwide[0].Rank = "1";
        Data_Vault.Rankings.Worldwide[0].PlayerName = "Tomas";
        Data_Vault.Rankings.Worldwide[0].Overall_Score = "34201";
        Data_Vault.Rankings.Worldwide[0].Overall_Stars = "1000";
        Data_Vault.Rankings.Worldwide[0].CountryCode = "EG";

        // Second Ranking Unit
        Data_Vault.Rankings.Worldwide[1].Rank = "2";
        Data_Vault.Rankings.Worldwide[1].PlayerName = "Nadia";
        Data_Vault.Rankings.Worldwide[1].Overall_Score = "5121";
        Data_Vault.Rankings.Worldwide[1].Overall_Stars = "333";
        Data_Vault.Rankings.Worldwide[1].CountryCode = "EG";

        // Third Ranking Unit
        Data_Vault.Rankings.Worldwide[2].Rank = "3";
        Data_Vault.Rankings.Worldwide[2].PlayerName = "Bella";
        Data_Vault.Rankings.Worldwide[2].Overall_Score = "2154";
        Data_Vault.Rankings.Worldwide[2].Overall_Stars = "175";
        Data_Vault.Rankings.Worldwide[2].CountryCode = "EG";

        // Fourth Ranking Unit
        Data_Vault.Rankings.Worldwide[3].Rank = "4";
        Data_Vault.Rankings.Worldwide[3].PlayerName = "Greta";
        Data_Vault.Rankings.Worldwide[3].Overall_Score = "1127";
        Data_Vault.Rankings.Worldwide[3].Overall_Stars = "75";
        Data_Vault.Rankings.Worldwide[3].CountryCode = "EG";

        // ================================================

        // Populate Test Rankings ( Player )

        Data_Vault.Rankings.Player.Local.Rank = "1";
        Data_Vault.Rankings.Player.Local.PlayerName = "Tomas";
        Data_Vault.Rankings.Player.Local.Overall_Score = "34201";
        Data_Vault.Rankings.Player.Local.Overall_Stars = "1000";
        Data_Vault.Rankings.Player.Local.CountryCode = "EG";

        Data_Vault.Rankings.Player.Worldwide.Rank = "1";
        Data_Vault.Rankings.Player.Worldwide.PlayerName = "Tomas";
        Data_Vault.Rankings.Player.Worldwide.Overall_Score = "34201";
        Data_Vault.Rankings.Player.Worldwide.Overall_Stars = "1000";
        Data_Vault.Rankings.Player.Worldwide.CountryCode = "EG";

    }

    /// <summary>
    /// The steps run strictly in order: reset, show, fetch, fill, then unlock. Each nested yield
    /// return StartCoroutine suspends this coroutine until the inner one completes.
    /// </summary>
    IEnumerator Activate_Coroutine() {

        // Runs before LoadPanel, so the panel appears with the local tab selected, emptied lists
        // and the loading overlay visible.
        InitializePanel();

        // Make Sure you add animation controller when first activated
        // ==========================================================
        if ( !_isAnimation_Controller_Added ) {
            Add_Animation_Controller();
        }

        // Show Main Panel, and add it to the Active Dialogs, so when the user presses the mobile Back button the dialog gets closed
        this._Animations_Controller.LoadPanel( UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true );

        // Panel Activated
        this._activated = true;

        // Moves the panel to second-to-last among its siblings. With 5 siblings, 5 - 1 - 1 = 3, so
        // one sibling still draws above it.
        this.transform.SetSiblingIndex( this.transform.parent.childCount - 1 - 1 );

        // Waits out a fetch still running from an earlier activation. GetRankings returns without
        // fetching when its flag is set, so skipping this wait could fill the lists from data that
        // is not yet updated.
        while ( _isGettingRanksRunning )
            yield return null;

        yield return StartCoroutine( GetRankings() );

        // Same wait for a fill in progress, because PopulatePanels also skips its work while its
        // flag is set.
        while ( _isPopulatingPanelsRunning )
            yield return null;

        yield return StartCoroutine( PopulatePanels() );

        // Reached only after both lists have been built.
        LoadingPanel.SetActive( false );

        // Tab clicks are accepted from this point on.
        canClick = true;
    }

    IEnumerator GetRankings() {
        
        // When a fetch is already running, nothing is started and the coroutine just yields one
        // frame.
        if( !_isGettingRanksRunning ) {
            _isGettingRanksRunning = true;
            yield return StartCoroutine( Game_Manager.Instance.ServerManager.GetRankingsV2() );
            _isGettingRanksRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Resets the state left over from the previous activation before the panel becomes visible
    /// again.
    /// </summary>
    void InitializePanel() {

        canClick = false;

        _selectedStateA.SetActive( true );
        _selectedStateB.SetActive( false );

        // Raises the local tab button with the same second-to-last index, computed from this
        // panel's parent's child count.
        LocalRankingButton.transform.SetSiblingIndex( this.transform.parent.childCount - 1 - 1 );

        LoadingPanel.SetActive( true );
        LocalRankingPanel.SetActive( true );
        WorldwideRankingPanel.SetActive( false );

        _contentRectTransformA.localPosition = Vector2.zero;
        _contentRectTransformB.localPosition = Vector2.zero;
        // Clear is called on both containers here, before PopulatePanels adds rows to them.
        _contentRectTransformA.transform.Clear();
        _contentRectTransformB.transform.Clear();

        // Reset so that PopulatePanels decides again whether the player row needs appending to
        // each list.
        playerRankFound_Local = false;
        playerRankFound_Worldwide = false;

        // The local tab label shows the stored country code, for example "Local - EG".
        _localButtonText.text = "Local - " + Data_Vault.CountryCode;
    }

    /// <summary>
    /// Shows the local list and its highlight and hides the worldwide ones. It is ignored until the
    /// first fill after activation has completed.
    /// </summary>
    public void LocalTabClick() {

        if ( !canClick )
            return;

        WorldwideRankingPanel.SetActive( false );
        LocalRankingPanel.SetActive( true );
        _selectedStateA.SetActive( true );
        _selectedStateB.SetActive( false );
        LocalRankingButton.transform.SetSiblingIndex( this.transform.parent.childCount - 1 - 1 );
    }

    /// <summary>
    /// Mirror of LocalTabClick for the worldwide list.
    /// </summary>
    public void WorldwideTabClick() {

        if ( !canClick )
            return;

        LocalRankingPanel.SetActive( false );
        WorldwideRankingPanel.SetActive( true );
        _selectedStateB.SetActive( true );
        _selectedStateA.SetActive( false );
        WorldwideRankingButton.transform.SetSiblingIndex( this.transform.parent.childCount - 1 - 1 );
    }

    IEnumerator Loading() {

        if ( !_isLoadingRunning ) {

            _isLoadingRunning = true;

            String _startText = "Loading.";

            loadingText.text = _startText;

            Int32 x = 0;
            while ( true ) {

                x += 1;
                if ( x >= 5 ) {
                    loadingText.text = _startText;
                    x = 0;
                }
                else
                    loadingText.text = loadingText.text + ".";

                yield return new WaitForSeconds( 0.5f );
            }
        }

        yield return null;
    }

    /// <summary>
    /// Set when a list entry's rank equals the player's rank. Each flag decides whether the player
    /// row still has to be appended after its loop.
    /// </summary>
    Boolean playerRankFound_Local;
    Boolean playerRankFound_Worldwide;
    /// <summary>
    /// Builds the rows for both lists in a single frame, since nothing inside the guarded block
    /// yields. Each list gets one row per entry, plus one player row afterwards if no entry
    /// matched.
    /// </summary>
    IEnumerator PopulatePanels() {

        if ( !_isPopulatingPanelsRunning ) {

            _isPopulatingPanelsRunning = true;

            // Local
            Int32 localIndexTotal = Data_Vault.Rankings.Local.Count;
            // Counts are read once, before any rows are built.
            Int32 worldwideIndexTotal = Data_Vault.Rankings.Worldwide.Count;

            GameObject _tempPanel;

            // Local ranks
            for ( Int32 x = 0; x < localIndexTotal; x++ ) {

                // Check if the current Rank is the player rank
                if ( Data_Vault.Rankings.Player.Local.Rank == Data_Vault.Rankings.Local[x].Rank ) {

                    // Ranks are compared as strings. When the player's rank equals this entry's,
                    // the player prefab replaces the normal row and shows the player's own values.
                    // If several entries share that rank, each becomes a player row.
                    _playerPanel_RankText.text = Data_Vault.Rankings.Player.Local.Rank;
                    _playerPanel_NameText.text = Data_Vault.Rankings.Player.Local.PlayerName;
                    _playerPanel_ScoreText.text = Data_Vault.Rankings.Player.Local.Overall_Score;
                    _playerPanel_StarsText.text = Data_Vault.Rankings.Player.Local.Overall_Stars;
                    _playerPanel_CountryText.text = Data_Vault.Rankings.Player.Local.CountryCode;

                    // Instantiate copies the prefab with the texts just written. SetParent keeps
                    // world values, so local position, rotation and scale are reset so the clone
                    // sits neutrally inside the list's content.
                    _tempPanel = GameObject.Instantiate( Player_RankPanelPrefab );
                    _tempPanel.name = "RankPanel_Player";
                    _tempPanel.transform.SetParent( _contentRectTransformA.gameObject.transform );
                    _tempPanel.transform.localPosition = Vector3.zero;
                    _tempPanel.transform.localRotation = Quaternion.identity;
                    _tempPanel.transform.localScale = Vector3.one;
                    _tempPanel.SetActive( true );

                    // Prevents the extra player row after the loop.
                    playerRankFound_Local = true;
                }
                // Else populate normally
                else {

                    _rankPanel_RankText.text = Data_Vault.Rankings.Local[x].Rank;
                    _rankPanel_NameText.text = Data_Vault.Rankings.Local[x].PlayerName;
                    _rankPanel_ScoreText.text = Data_Vault.Rankings.Local[x].Overall_Score;
                    _rankPanel_StarsText.text = Data_Vault.Rankings.Local[x].Overall_Stars;
                    _rankPanel_CountryText.text = Data_Vault.Rankings.Local[x].CountryCode;

                    _tempPanel = GameObject.Instantiate( RankPanelPrefab );
                    // Rows are named by list position, not by the Rank string: the entry at index
                    // 2 becomes RankPanel_3.
                    _tempPanel.name = "RankPanel_" + ( x + 1 ).ToString();
                    _tempPanel.transform.SetParent( _contentRectTransformA.gameObject.transform );
                    _tempPanel.transform.localPosition = Vector3.zero;
                    _tempPanel.transform.localRotation = Quaternion.identity;
                    _tempPanel.transform.localScale = Vector3.one;
                    _tempPanel.SetActive( true );
                }
            }

            // If no entry matched, the player row goes last. For example, a player rank of "12"
            // against entries "1" to "10" gives ten normal rows followed by the player row.
            if ( !playerRankFound_Local ) {

                _playerPanel_RankText.text = Data_Vault.Rankings.Player.Local.Rank;
                _playerPanel_NameText.text = Data_Vault.Rankings.Player.Local.PlayerName;
                _playerPanel_ScoreText.text = Data_Vault.Rankings.Player.Local.Overall_Score;
                _playerPanel_StarsText.text = Data_Vault.Rankings.Player.Local.Overall_Stars;
                _playerPanel_CountryText.text = Data_Vault.Rankings.Player.Local.CountryCode;

                _tempPanel = GameObject.Instantiate( Player_RankPanelPrefab );
                _tempPanel.name = "RankPanel_Player";
                _tempPanel.transform.SetParent( _contentRectTransformA.gameObject.transform );
                _tempPanel.transform.localPosition = Vector3.zero;
                _tempPanel.transform.localRotation = Quaternion.identity;
                _tempPanel.transform.localScale = Vector3.one;
                _tempPanel.SetActive( true );
            }

            // Worldwide ranks
            for ( Int32 y = 0; y < worldwideIndexTotal; y++ ) {

                // Check if the current Rank is the player rank
                if ( Data_Vault.Rankings.Player.Worldwide.Rank == Data_Vault.Rankings.Worldwide[y].Rank ) {

                    // Same matching as the local loop, using the worldwide player entry and
                    // container B.
                    _playerPanel_RankText.text = Data_Vault.Rankings.Player.Worldwide.Rank;
                    _playerPanel_NameText.text = Data_Vault.Rankings.Player.Worldwide.PlayerName;
                    _playerPanel_ScoreText.text = Data_Vault.Rankings.Player.Worldwide.Overall_Score;
                    _playerPanel_StarsText.text = Data_Vault.Rankings.Player.Worldwide.Overall_Stars;
                    _playerPanel_CountryText.text = Data_Vault.Rankings.Player.Worldwide.CountryCode;

                    _tempPanel = GameObject.Instantiate( Player_RankPanelPrefab );
                    _tempPanel.name = "RankPanel_Player";
                    _tempPanel.transform.SetParent( _contentRectTransformB.gameObject.transform );
                    _tempPanel.transform.localPosition = Vector3.zero;
                    _tempPanel.transform.localRotation = Quaternion.identity;
                    _tempPanel.transform.localScale = Vector3.one;
                    _tempPanel.SetActive( true );

                    playerRankFound_Worldwide = true;
                }
                // Else populate normally
                else {

                    _rankPanel_RankText.text = Data_Vault.Rankings.Worldwide[y].Rank;
                    _rankPanel_NameText.text = Data_Vault.Rankings.Worldwide[y].PlayerName;
                    _rankPanel_ScoreText.text = Data_Vault.Rankings.Worldwide[y].Overall_Score;
                    _rankPanel_StarsText.text = Data_Vault.Rankings.Worldwide[y].Overall_Stars;
                    _rankPanel_CountryText.text = Data_Vault.Rankings.Worldwide[y].CountryCode;

                    _tempPanel = GameObject.Instantiate( RankPanelPrefab );
                    _tempPanel.name = "RankPanel_" + ( y + 1 ).ToString();
                    _tempPanel.transform.SetParent( _contentRectTransformB.gameObject.transform );
                    _tempPanel.transform.localPosition = Vector3.zero;
                    _tempPanel.transform.localRotation = Quaternion.identity;
                    _tempPanel.transform.localScale = Vector3.one;
                    _tempPanel.SetActive( true );
                }
            }

            // If Player Rank Not Added in Worldwide
            if ( !playerRankFound_Worldwide ) {

                // Appends the worldwide player row after all entries when none matched.
                _playerPanel_RankText.text = Data_Vault.Rankings.Player.Worldwide.Rank;
                _playerPanel_NameText.text = Data_Vault.Rankings.Player.Worldwide.PlayerName;
                _playerPanel_ScoreText.text = Data_Vault.Rankings.Player.Worldwide.Overall_Score;
                _playerPanel_StarsText.text = Data_Vault.Rankings.Player.Worldwide.Overall_Stars;
                _playerPanel_CountryText.text = Data_Vault.Rankings.Player.Worldwide.CountryCode;

                _tempPanel = GameObject.Instantiate( Player_RankPanelPrefab );
                _tempPanel.name = "RankPanel_Player";
                _tempPanel.transform.SetParent( _contentRectTransformB.gameObject.transform );
                _tempPanel.transform.localPosition = Vector3.zero;
                _tempPanel.transform.localRotation = Quaternion.identity;
                _tempPanel.transform.localScale = Vector3.one;
                _tempPanel.SetActive( true );
            }

            // Cleared only after both lists are complete, which releases the wait in
            // Activate_Coroutine.
            _isPopulatingPanelsRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Ignored unless the panel is loaded. Unloading removes the panel from the active dialogs and
    /// clears _activated.
    /// </summary>
    public void Close_Panel() {

        if ( !_Animations_Controller.isLoaded )
            return;

        this._Animations_Controller.UnLoadPanel( UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, true );
        this._activated = false;
    }
}
