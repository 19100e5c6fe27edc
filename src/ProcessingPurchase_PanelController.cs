/*
 * Shows a processing panel while a store purchase is pending. Activate loads the panel if it is
 * not already loaded, starts the animated waiting text and sets Game_Manager's
 * _google_waitingForPurchase flag. Purchase_Succeeded, Purchase_Failed, or a 30 second timeout
 * inside the waiting coroutine stops the animation, shows the result and closes the panel two
 * seconds later. Close_Panel clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProcessingPurchase_PanelController : MonoBehaviour
{
	float Master_TimeScale;

    //UIAnimations ================
    internal UI_Panel_Animations_Controller animationsController;
    bool _isAnimation_Controller_Added;

    public Text messageText;
    bool _isRunning = false;
    bool _isChecking = false;
    bool _isWaitingRunning = false;
    Coroutine WaitingCoroutine;

    //GameObjects ================
    GameObject _content;

    // Use this for initialization
    void Awake()
	{
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    //Register _Panel_Controller
    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.ProcessingPurchasePanel = this;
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

    void Start()
    {
    }

    public void Activate()
    {
        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        // A repeated Activate while the panel is loaded skips the load and sibling move, but it
        // still starts a new waiting coroutine.
        if (!animationsController.isLoaded)
        {
            // Loaded with AddToActiveDialogs.Disabled, matching the Disabled flag passed when
            // unloading.
            animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled);
            transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
        }
        WaitingCoroutine = StartCoroutine(Waiting());
        Game_Manager.Instance._google_waitingForPurchase = true;
    }

    IEnumerator Waiting()
    {
        // The guard makes an overlapping call return at once, so only one text animation runs.
        if (!_isWaitingRunning)
        {
            _isWaitingRunning = true;
            string _startText = "Processing. Please wait.";
            messageText.text = _startText;
            int x = 0;

            float timeOutSeconds = 0;

            // Each 0.5 second tick adds a dot, and every fifth tick resets to the plain text, so
            // at most four dots are added and the cycle lasts 2.5 seconds; after 60 ticks the 30
            // second timeout fires.
            while (true)
            {
                if(timeOutSeconds >= 30f)
                {
                    Game_Manager.Instance.DebugLog("ProcessingPurchaseController : \nProcessing purchase timed out. Aborting.");
                    Purchase_Failed();
                    yield break;
                }

                x++;
                if (x >= 5)
                {
                    messageText.text = _startText;
                    x = 0;
                }
                else
                {
                    messageText.text += ".";
                }

                yield return new WaitForSeconds(0.5f);
                timeOutSeconds += 0.5f;
            }
        }
        yield return null;
    }

    public void Purchase_Succeeded()
    {
        // A success report while the panel is not loaded is ignored.
        if (!animationsController.isLoaded)
        {
            return;
        }

        // The guard flag is cleared along with the stop, because a stopped coroutine never resets
        // it itself.
        StopCoroutine(WaitingCoroutine);
        WaitingCoroutine = null;
        _isWaitingRunning = false;
        messageText.text = "Purchase Succeeded :)";

        string _message = "Purchase Completed :)";
        // Both a toast and the panel text report success; the panel closes after 2 seconds.
        Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(_message, 0, 4f);
        Invoke("Close_Panel", 2f);
    }

    public void Purchase_Failed()
    {
        StopCoroutine(WaitingCoroutine);
        WaitingCoroutine = null;
        _isWaitingRunning = false;
        messageText.text = "Purchase Failed !";
        Invoke("Close_Panel", 2f);
    }

    public void Close_Panel()
    {
        animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled);
		Game_Manager.Instance._google_waitingForPurchase = false;
	}

    void OnDisable()
    {
       
    }
}
