/*
 * Controls the start screen until the game is marked as started. Activate shows the content at
 * full opacity only while Game_Manager._gameStarted is false. Deactivate marks the game started,
 * fades the canvas group out over one second and then disables this whole object. One second after
 * Deactivate, the new-user panel opens unless ServerManager reports a linked save file. When that
 * file exists, Deactivate instead shows the displays, schedules the welcome panel for two seconds
 * later and calls WatchFreeDiamonds right away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartGamePanel_Controller : MonoBehaviour {

	private CanvasGroup _canvasGroup;

	bool _isRunning;
	bool _isDeactivating;

	private GameObject _content;

	internal bool _isActive;

	void Awake()
	{
		// Load content gameobject
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		// Register controller to Game_Manager
		RegisterPanel();

		_canvasGroup = _content.GetComponent<CanvasGroup>();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.StartGamePanel = this;
	}

	void Initialize()
	{
		if (Game_Manager.Instance._gameStarted) {
			_content.SetActive (false);
			_isActive = false;
		} else {
			_canvasGroup.alpha = 1;
			_content.SetActive (true);
			_isActive = true;
		}
	}

	public void Activate()
	{		
		if (!Game_Manager.Instance._gameStarted) {

			// Set panel at the bottom of the dialog stack
			this.transform.SetSiblingIndex (this.transform.parent.childCount - 1 - 1);

			_content.SetActive(true);

			_canvasGroup.alpha = 1;
			_isActive = true;

			Game_Manager.Instance.FirebaseManager.SetScreenName ("startGame");
		}
	}

	public void Deactivate()
	{
		_isActive = false;
		StartCoroutine (Fade_Guide ("Out"));
		// The linked-file check runs again when the invoked method fires, one second from now.
		Invoke ("ActivateNewUserPanel", 1);
		// Once this flag is set, later Activate calls do nothing.
		Game_Manager.Instance._gameStarted = true;

		Game_Manager.Instance.FirebaseManager.SetScreenName ("worldMap");

		if (Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad ()) {
			// There is an online save to import
			Game_Manager.Instance.Controllers.GameCanvas.ShowDisplays ();
			Game_Manager.Instance.Controllers.WelcomePanel.ActivateLater (2);
			Game_Manager.Instance.Controllers.StorePanel.WatchFreeDiamonds ();
		}
	}

	void ActivateNewUserPanel()
	{
		if (!Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad ()) {
			Game_Manager.Instance.DebugLog ("File not found - activating new user panel...");
			Game_Manager.Instance.Controllers.NewUserPanel.Activate ();
		}
	}

	IEnumerator Fade_Guide (string direction)
	{
		// A fade requested while another fade is running is dropped, not queued.
		if (!_isRunning) {

			_isRunning = true;

			float currentLerpTime = 0;
			float Journey_Time = 1;
			float startAlpha = _canvasGroup.alpha;
			float endAlpha;

			// Any direction other than "In", not only "Out", fades toward zero.
			if (direction == "In") {
				endAlpha = 1;
			} else {
				endAlpha = 0;
			}

			while(currentLerpTime < Journey_Time) {
				currentLerpTime += Time.deltaTime;

				// For example, fading out from alpha 1 gives 0.75 after 0.25 s. Mathf.Lerp clamps
				// t, so a frame that overshoots past one second still ends at endAlpha.
				float _lerpT = currentLerpTime / Journey_Time;

				_canvasGroup.alpha = Mathf.Lerp (startAlpha, endAlpha, _lerpT);

				yield return null;
			}

			_canvasGroup.alpha = endAlpha;

			// This disables the whole object rather than only _content, which also calls
			// OnDisable.
			if (direction == "Out") {
				// Deativate panel
				this.gameObject.SetActive(false);
			} 

			_isRunning = false;
		}
		yield return null;
	}

	/// <summary>
	/// Keeps _isActive false whenever the object is switched off by any path.
	/// </summary>
	private void OnDisable()
	{
		_isActive = false;
	}
}
