/*
 * Runs the lives popup, which offers diamond prices to refill one life or every missing life, plus
 * a rewarded-ad free life when none remain. Activate and ActivateThenLoadLevel reset the free-egg
 * controls, load the panel through its animation controller, and start Activate_Coroutine. That
 * coroutine reprices the buttons from Data_Vault's recovery time once per second until Close_Panel
 * stops it. The confirm actions recompute their price at the moment of the tap, then either run
 * the purchase through the server manager or send the player to the store with the shortfall.
 * FreeEgg_IEnum shows the ad, polls its status for about five seconds, and on success adds the
 * life and starts any level held by ActivateThenLoadLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Lives_Dialog_Controller : MonoBehaviour
{

    public Text Message;
    public GameObject BigAnswers;
    public Text Button1Text;
    public Text Button2Text;

    float Master_TimeScale;
    int Diamonds_Count;
    int Lives_Count;

    internal UI_Panel_Animations_Controller animationsController;

    bool _isAnimation_Controller_Added = false;

    bool _isActivateCoroutineRunning;
    /// <summary>
    /// Last computed prices for one life and for all missing lives; the starting values are
    /// replaced at the first repricing.
    /// </summary>
    int DiamondsCount1 = 5;
    int DiamondsCount2 = 45;




    GameObject _content;

    void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
        // freeEgg is set in the inspector; its Button is cached here for the interactable toggles
        // below.
        freeEggButton = freeEgg.GetComponent<Button>();
    }

    void OnDisable()
    {

    }
    //////////// ==========================================================================          Activation & Deactivation
    #region Activation & Deactivation

    void Add_Animation_Controller()
    {
        animationsController = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!animationsController)
        {
            animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }
    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers._Lives_Dialog_Controller = this;
    }

    public void Activate()
    {

        // StopCoroutine by name stops a copy started with the same string, and the flag is cleared
        // too so the new copy passes its guard.
        StopCoroutine("Activate_Coroutine");
        _isActivateCoroutineRunning = false;
        // A plain Activate clears any pending level, so a later free egg does not start one.
        LoadLevelAfterwords = false;
        freeEgg.SetActive(true);
        freeEggButton.interactable = true;
        separatorPanel.SetActive(true);
        // The free-egg option and its separator show only when no lives remain.
        if (int.Parse(Data_Vault.RemainingLives) > 0)
        {
            freeEgg.SetActive(false);
            separatorPanel.SetActive(false);
        }

        // Replaces the true set above: the button is usable only while a rewarded video is ready.
        freeEggButton.interactable = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeEgg");

        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true);

        // Second from last among siblings, so the last child still draws above the dialog.
        this.transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

        StartCoroutine("Activate_Coroutine");
    }

    /// <summary>
    /// Same steps as Activate, but also holds a level to start once a free life is earned.
    /// </summary>
    public void ActivateThenLoadLevel(int levelNum)
    {

        StopCoroutine("Activate_Coroutine");
        _isActivateCoroutineRunning = false;
        freeEgg.SetActive(true);
        freeEggButton.interactable = true;
        separatorPanel.SetActive(true);
        if (int.Parse(Data_Vault.RemainingLives) > 0)
        {
            freeEgg.SetActive(false);
            separatorPanel.SetActive(false);
        }

        freeEggButton.interactable = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeEgg");

        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true);

        this.transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

        StartCoroutine("Activate_Coroutine");

        // Read only by FreeEgg_IEnum after a watched ad.
        LoadLevelAfterwords = true;
        LevelToLoad = levelNum;

    }

    IEnumerator Activate_Coroutine()
    {
        if (_isActivateCoroutineRunning == false)
        {
            _isActivateCoroutineRunning = true;

            while (true)
            {

                System.TimeSpan _totalRecoveryTimeSpan = System.TimeSpan.FromSeconds(int.Parse(Data_Vault.totalRecoveryTimeInSeconds));
                // The part of the total left in the current life, as in the lives panel's small
                // timer.
                System.TimeSpan _smallRecoveryTimeSpan = System.TimeSpan.FromSeconds(_totalRecoveryTimeSpan.TotalSeconds % (60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)));


                float CalReferenceValue = float.Parse(Data_Vault.Constants.Lives_CalculationReferenceValue);
                // The price is the seconds left divided by Lives_CalculationReferenceValue,
                // truncated, with a floor of 1: with a reference of 60, 700 s gives 11 for one
                // life and 2500 s gives 41 for all.
                DiamondsCount1 = (int)(_smallRecoveryTimeSpan.TotalSeconds / CalReferenceValue);
                if (DiamondsCount1 < 1)
                {
                    DiamondsCount1 = 1;
                }
               
                DiamondsCount2 = (int)(_totalRecoveryTimeSpan.TotalSeconds / CalReferenceValue);
                if (DiamondsCount2 < 1)
                {
                    DiamondsCount2 = 1;
                }



                // While any life is missing, both prices show; with all lives present, the
                // purchase answers are hidden.
                if (int.Parse(Data_Vault.RemainingLives) < Game_Manager.Instance.Controllers.LivesPanel.Lives.Length)
                {

                    // A total of exactly one life's time gives a remainder of 0, e.g. 1800 % 1800
                    // with 30-minute lives, and both prices are then set to 14 in place of 1 and
                    // 30.
                    if (_totalRecoveryTimeSpan == System.TimeSpan.FromMinutes(int.Parse(Data_Vault.Constants.MinutesToRecoverALife))
                        && _smallRecoveryTimeSpan == System.TimeSpan.FromSeconds(0))
                    {
                        DiamondsCount1 = 14;
                        DiamondsCount2 = 14;
                    }


                    Message.text = "You have " + Data_Vault.RemainingLives + " eggs ready !";
                    Button1Text.text = DiamondsCount1.ToString();
                    Button2Text.text = DiamondsCount2.ToString();
                    BigAnswers.SetActive(true);
                }
                else
                {
                    Message.text = "All eggs are ready for you :)";
                    BigAnswers.SetActive(false);
                }

                // Waits in scaled time, so repricing pauses while Time.timeScale is 0.
                yield return new WaitForSeconds(1f);
            }
        }
        yield return null;
    }

    public void Confirm1_Action()
    {
        // Taps during the load animation are ignored.
        if (animationsController.isLoaded == false)
        {
            return;
        }

        // Recomputes the price from the current total rather than reading the shown text, using
        // the same rules as Activate_Coroutine.
        System.TimeSpan _totalRecoveryTimeSpan = System.TimeSpan.FromSeconds(int.Parse(Data_Vault.totalRecoveryTimeInSeconds));
        System.TimeSpan _smallRecoveryTimeSpan = System.TimeSpan.FromSeconds(_totalRecoveryTimeSpan.TotalSeconds % (60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)));


        float CalReferenceValue = float.Parse(Data_Vault.Constants.Lives_CalculationReferenceValue);
        DiamondsCount1 = (int)(_smallRecoveryTimeSpan.TotalSeconds / CalReferenceValue);
        if (DiamondsCount1 < 1)
        {
            DiamondsCount1 = 1;
        }
        if (_totalRecoveryTimeSpan == System.TimeSpan.FromMinutes(int.Parse(Data_Vault.Constants.MinutesToRecoverALife))
            && _smallRecoveryTimeSpan == System.TimeSpan.FromSeconds(0))
        {
            DiamondsCount1 = 14;
        }

        Diamonds_Count = DiamondsCount1;
        // The panel closes in both branches; e.g. with 20 diamonds and a price of 11 it buys,
        // while with 5 the store message asks for 6 more.
        if (int.Parse(Data_Vault.Diamonds) >= Diamonds_Count)
        {
            Close_Panel();
            StartCoroutine(Game_Manager.Instance.ServerManager.LivesManagerV2(Game_Manager.ServerManagerClass.LivesManOperation.BuyNextLife));
        }
        else
        {
            Close_Panel();
            Game_Manager.Instance.Controllers.RedirectToStorePanel.Activate("Diamonds");
            Game_Manager.Instance.Controllers.RedirectToStorePanel.MessageText.text = "You need " + (Diamonds_Count - int.Parse(Data_Vault.Diamonds)) + " more Diamonds.\nGet more !";
        }
    }
    public void Confirm2_Action()
    {
        if (animationsController.isLoaded == false)
        {
            return;
        }

        System.TimeSpan _totalRecoveryTimeSpan = System.TimeSpan.FromSeconds(int.Parse(Data_Vault.totalRecoveryTimeInSeconds));
        System.TimeSpan _smallRecoveryTimeSpan = System.TimeSpan.FromSeconds(_totalRecoveryTimeSpan.TotalSeconds % (60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)));


        float CalReferenceValue = float.Parse(Data_Vault.Constants.Lives_CalculationReferenceValue);
        // The price for every missing life uses the whole total, e.g. 2500 s at a reference of 60
        // costs 41.
        DiamondsCount2 = (int)(_totalRecoveryTimeSpan.TotalSeconds / CalReferenceValue);
        if (DiamondsCount2 < 1)
        {
            DiamondsCount2 = 1;
        }
        if (_totalRecoveryTimeSpan == System.TimeSpan.FromMinutes(int.Parse(Data_Vault.Constants.MinutesToRecoverALife))
            && _smallRecoveryTimeSpan == System.TimeSpan.FromSeconds(0))
        {
            DiamondsCount2 = 14;
        }

        Diamonds_Count = DiamondsCount2;
        if (int.Parse(Data_Vault.Diamonds) >= Diamonds_Count)
        {
            Close_Panel();
            StartCoroutine(Game_Manager.Instance.ServerManager.LivesManagerV2(Game_Manager.ServerManagerClass.LivesManOperation.BuyRemainingLives));
        }
        else
        {
            Close_Panel();
            Game_Manager.Instance.Controllers.RedirectToStorePanel.Activate("Diamonds");
            Game_Manager.Instance.Controllers.RedirectToStorePanel.MessageText.text = "You need " + (Diamonds_Count - int.Parse(Data_Vault.Diamonds)) + " more Diamonds.\nGet more !";
        }
    }

    public void Close_Panel()
    {
        // Stops the repricing loop and clears its guard so the next activation can start it again.
        StopCoroutine("Activate_Coroutine");
        _isActivateCoroutineRunning = false;
        animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, true);
    }
    #endregion
    //////////// ==========================================================================          Working Section
    #region FreeEgg

    public GameObject freeEgg;
    public GameObject separatorPanel;
    Button freeEggButton;

    public void FreeEgg_Action()
    {
        if (animationsController.isLoaded == false)
        {
            return;
        }
        StartCoroutine(FreeEgg_IEnum());
    }

    bool LoadLevelAfterwords;
    int LevelToLoad;

    bool _isFreeEgg_IEnum_Running;
    IEnumerator FreeEgg_IEnum()
    {
        if (_isFreeEgg_IEnum_Running == false)
        {
            _isFreeEgg_IEnum_Running = true;
            // Disabled for the whole attempt, along with the running flag, so a second tap cannot
            // request another ad.
            freeEggButton.interactable = false;

            Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Activate();

            // Shows the verifying panel for one second before asking the ads manager for the
            // video.
            yield return new WaitForSeconds(1f);

            Game_Manager.Instance.AdsManager.ShowAvailableRewardedVideo_FreeEgg();

            float timeOutSeconds = 0f;

            while (true)
            {
                // Gives up once about five seconds of half-second polls pass without a Watched
                // status, shows a toast and closes the verifying panel.
                if(timeOutSeconds >= 5)
                {
                    string toastMessage1 = "You need to watch sponsored ad to get rewarded.";
                    if (Game_Manager.Instance.AdsManager._rewardedVideoAdStatus != Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Watched)
                    {
                        toastMessage1 = "You need to watch sponsored ad to get rewarded.";
                    }
                    Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage1);


                    yield return new WaitForSeconds(1f);
                    Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Deactivate();
                    break;
                }

                if (Game_Manager.Instance.AdsManager._rewardedVideoAdStatus == Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Watched)
                {

                    string addEggdata = string.Empty;
                    // Waits for the server's AddFreeEgg file operation, sent with an empty
                    // payload, before redrawing the lives panel.
                    yield return StartCoroutine(Game_Manager.Instance.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.AddFreeEgg, addEggdata));

                    Game_Manager.Instance.Controllers.LivesPanel.UpdateScreen();

                    string toastMessage = "Live Added !";
                    Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage);
                    yield return new WaitForSeconds(1f);


                   
                    Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Deactivate();
                    // Closes the dialog only if it is still loaded.
                    if (animationsController.isLoaded == true)
                    {
                        Close_Panel();
                    }


                    // Starts the held level and clears the flag so the level starts only once.
                    if (LoadLevelAfterwords == true)
                    {
                        Game_Manager.Instance.Controllers.LoadingPanel.ActivatePlayRequest(LevelToLoad);
                        LoadLevelAfterwords = false;
                    }

                    // Resets the ad status so a later attempt cannot count this watch.
                    Game_Manager.Instance.AdsManager._rewardedVideoAdStatus = Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Null;
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    timeOutSeconds += 0.5f;
                }

                yield return null;
            }

            // Re-enables the button only if another rewarded video is ready.
            freeEggButton.interactable = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeEgg");

            _isFreeEgg_IEnum_Running = false;
        }
        yield return null;
    }
    #endregion
}
