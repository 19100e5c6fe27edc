using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using QuickType;

using Firebase.Analytics;

public class ServerMessages_Panel_Controller : MonoBehaviour {

	public Text Message;

	public GameObject ExitButton;
	public GameObject UpdateButton;
	public GameObject RetryButton;
	public GameObject RetryBundleDownloadButton;

	private GameObject _content;
	internal bool _activated;

	bool _isRunningPreparationCheck;
	bool _isShowMessageRunning;
	bool waitingForRetry;

	internal string yieldALinkResponse;

	private float Master_TimeScale;
	private UI_Panel_Animations_Controller _Animations_Controller;
	private bool _isAnimation_Controller_Added;

	private bool _isRunningCheck;
	bool _isCheckingVesion;
	internal bool CheckResult;
	private bool _isWaitingForAnswer;
	private bool Answered;

	private int retrySignalCount;

	void Awake()
	{
		// Load content gameobject
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		Add_Animation_Controller();
		// Register controller to Game_Manager
		RegisterPanel();
	}

	void Add_Animation_Controller()
	{
		_Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
		if (!_Animations_Controller) {
			_Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller> ();
		}
		_isAnimation_Controller_Added = true;
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller = this;
	}

	// Use this for initialization
	void Start () {
		
	}

	public void Activate()
	{
		// Pause Timer0
		if (!_activated) {
			if (!_isAnimation_Controller_Added) {
				Add_Animation_Controller();
			}
			_Animations_Controller.LoadPanel (UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled,true, true);

			Game_Manager.Instance._Timer_Manager.Pause_MasterTimer ();
			_activated = true;
			this.transform.SetSiblingIndex (this.transform.parent.childCount - 1 - 1);
		}
	}

	public IEnumerator ShowMessage(string _message)
	{
		if (!_isShowMessageRunning) {

			_isShowMessageRunning = true;

			Message.text = _message;

			DeactivateButtons ();

			ExitButton.SetActive (true);

			// Activate the panel
			Activate();

			while (true) {
				yield return new WaitForSeconds (1);
			}
		}
		yield return null;
	}

	public IEnumerator UpdateGameMessage(string _message)
	{
		if (!_isShowMessageRunning) {

			_isShowMessageRunning = true;

			Message.text = _message;

			DeactivateButtons ();

			ExitButton.SetActive (true);
			UpdateButton.SetActive (true);

			// Activate the panel
			Activate ();

			Game_Manager.Instance.FirebaseManager.SetScreenName ("updateGame");

			while (true) {
				yield return new WaitForSeconds (5);
			}
		}
		yield return null;
	}

	public void ActivateStartBundleDownloadErrorDetected(string _message)
	{
		Message.text = _message;

		DeactivateButtons ();

		RetryBundleDownloadButton.SetActive (true);

		ExitButton.SetActive (true);

		// Activate the panel
		Activate ();

		Game_Manager.Instance.FirebaseManager.SetScreenName ("startBundle_downloadError");
	}

	private bool _isYieldALinkRunning;

	public IEnumerator YieldALink_WithRetry(string _url, WWWForm _form)
	{
		if (!_isYieldALinkRunning) {

			_isYieldALinkRunning = true;

			yieldALinkResponse = null;

			// Pause the game
			Game_Manager.Instance._Timer_Manager.Pause_PlayTimer ();

			bool isDownloadDone = false;
			while (!isDownloadDone) {

				using (UnityWebRequest tempLink = UnityWebRequest.Post (_url, _form)) {

					tempLink.timeout = 10;
					tempLink.SetRequestHeader ("User-Agent", "DefaultBrowser");

					try {
						tempLink.SendWebRequest ();
					}
					catch(System.Exception e) {
						Debug.Log ("SendWebRequest error : " + e.Message);
						Debug.Log ("==============================");
					}

					bool errorDetected = false;
					bool timedOut = false;
					float timeOutSeconds = 0;

					while (!tempLink.isDone) {

						if (timeOutSeconds >= 20) {
							Debug.Log ("Link Download timedOut.");
							Debug.Log ("==============================");
							timedOut = true;
							break;
						}

						yield return new WaitForSeconds (0.5f);
						timeOutSeconds += 0.5f;

					}

					if (!string.IsNullOrEmpty (tempLink.error) || tempLink.isHttpError || tempLink.isNetworkError || timedOut) {

						if (!string.IsNullOrEmpty (tempLink.error)) {
							Debug.Log ("Link error : " + tempLink.error);
							Debug.Log ("Link responseCode : " + tempLink.responseCode);
							Debug.Log ("==============================");

							List<Parameter> _list = new List<Parameter> ();
							_list.Add (new Parameter ("url", tempLink.url));
							_list.Add (new Parameter ("responseCode", tempLink.responseCode));
							_list.Add (new Parameter ("error", tempLink.error));
							Game_Manager.Instance.FirebaseManager.LogEvent ("linkError", _list.ToArray());
						}

						if (retrySignalCount < 4) {

							// Activate the panel - to display the error message
							Message.text = "Internet connection failed. \nTry Again ?";
							DeactivateButtons ();
							ExitButton.SetActive (true);
							RetryButton.SetActive (true);
							Activate ();

						} else {
							
							string _refID = Data_Vault.ReferenceID;
							if (string.IsNullOrEmpty (_refID)) {
								_refID = Game_Manager.Instance.ServerManager.GetUniqueID ();
							}

							// Activate the panel - to display the error message
							Message.text = "Please check your internet connection. \n\nFor help contact us at \nsupport@mail.example";
							DeactivateButtons ();
							ExitButton.SetActive (true);
							Activate ();
						}

						errorDetected = true;

						// Wait for the answer from the panel used to display the error message
						waitingForRetry = true;
					}

					if (!errorDetected) {
						isDownloadDone = true;
						yieldALinkResponse = tempLink.downloadHandler.text;
						retrySignalCount = 0;
					}
				}

				// Check every frame to see if the panel answered yet
				while (waitingForRetry) {
					yield return null;
				}
			}

			// Resume the game
			Game_Manager.Instance._Timer_Manager.Resume_PlayTimer ();

			_isYieldALinkRunning = false;
		}

		yield return null;
	}

	public void Exit_Action()
	{
		// Check if panel is still loading
		if (!_Animations_Controller.isLoaded) {
			// The panel is still loading - ignore action
			return;
		}

		// If its not - continue

		// Close panel
		Close_Panel ();

		// Quit game
		Game_Manager.Instance.QuitGame ();
	}

	public void Retry_Action()
	{
		// Check if panel is still loading
		if (!_Animations_Controller.isLoaded) {
			// The panel is still loading - ignore action
			return;
		}

		// If its not - continue
			
		// Close panel
		Close_Panel ();

		// Activate the retry call back
		// Prevent this from being not run on the first frame due to direct panel closing prior
		// The order is important bellow. Instead of active go to the frame, goto the function then activate when 
		// back in the frame.
		Invoke ("sendRetrySignal", 1);
	}

	void sendRetrySignal()
	{
		waitingForRetry = false;
		retrySignalCount += 1;
	}

	public void Update_Action()
	{
		// Check if panel is still loading
		if (!_Animations_Controller.isLoaded) {
			// The panel is still loading - ignore action
			return;
		}

		// If its not - continue


		// Close panel
		Close_Panel ();

		// Go to store
		Application.OpenURL ("market://details?id=YOUR_APP_PACKAGE_ID");

		Game_Manager.Instance.FirebaseManager.LogEvent("updateGame");

		Invoke ("Quit", 0.5f);
	}

	void Quit()
	{
		// Quit game
		Game_Manager.Instance.QuitGame ();		
	}

	public void Close_Panel()
	{
		// Close panel
		_Animations_Controller.UnLoadPanel (UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, true);
		_activated = false;
	}

	void DeactivateButtons()
	{
		ExitButton.SetActive (false);
		RetryButton.SetActive (false);
		UpdateButton.SetActive (false);
		RetryBundleDownloadButton.SetActive (false);
	}

	public void RetryDownloadCurrentBundle_Action()
	{
		// Check if panel is still loading
		if (!_Animations_Controller.isLoaded) {
			// The panel is still loading - ignore action
			return;
		}

		// If its not - continue
		// Close panel
		Close_Panel ();

		// Activate the retry call back
		// Prevent this from being not run on the first frame due to direct panel closing prior
		// The order is important bellow. Instead of active go to the frame, goto the function then activate when 
		// back in the frame.
		Invoke ("sendBundleDownloadRetrySignal", 1);
	}

	void sendBundleDownloadRetrySignal()
	{
		AssetBundleManager_Low_APIs.RetryDownloadCurrentBundle ();

		Game_Manager.Instance.Controllers.PreparationController.runOnce_bundleDownload_retryButton = true;
	}
}
