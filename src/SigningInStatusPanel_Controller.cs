/*
 * Runs the dialog that shows sign-in progress for Google Play Games. Activate loads the panel and
 * starts Waiting, which animates trailing dots and calls Login_Failed after 15 seconds.
 * CheckIfCloudFileIsDownloaded polls first for the server auth code and then for the ID token, and
 * gives up on either after its third empty check. It then waits for ServerManager.LoadGoogleFileV2
 * and calls SignIn_Succeeded. Both outcome methods act only while the panel is loaded: they stop
 * this component's coroutines, show a message and close the panel two seconds later, which clears
 * Game_Manager.mWaitingForAuth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;

public class SigningInStatusPanel_Controller : MonoBehaviour {

	public Text messageText;

	bool _isRunning;
	bool _isChecking;
	bool _isWaitingRunning;

	private float Master_TimeScale;

	internal UI_Panel_Animations_Controller animationsController;
	private bool _isAnimation_Controller_Added;

	Coroutine WaitingCoroutine;

	private GameObject _content;

	void Awake()
	{
		// Load content gameobject
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");

		Add_Animation_Controller();

		RegisterPanel();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.SigningInStatusPanel = this;
	}

	void Add_Animation_Controller()
	{
		animationsController = _content.GetComponent<UI_Panel_Animations_Controller>();
		if (!animationsController) {
			animationsController = _content.AddComponent<UI_Panel_Animations_Controller> ();
		}
		_isAnimation_Controller_Added = true;
	}

	public void Activate()
	{
		// Makes sure the animations controller exists even if Activate runs before the controller
		// has been added.
		if (!_isAnimation_Controller_Added) {
			Add_Animation_Controller();
		}
		animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled);
		// Set panel at the bottom of the dialog stack
		this.transform.SetSiblingIndex (this.transform.parent.childCount - 1 - 1);

		// Wait for time
		if (!_isWaitingRunning) WaitingCoroutine = this.StartCoroutine (Waiting());
	}

	public void Deactivate()
	{
		// Taps that arrive while the panel is still loading are ignored, and Waiting keeps
		// running.
		if(!animationsController.isLoaded) {
			return;
		}
		this.StopCoroutine (WaitingCoroutine);	WaitingCoroutine = null;
		_isWaitingRunning = false;
		Close_Panel ();
	}

	public IEnumerator CheckIfCloudFileIsDownloaded ()
	{
		if (!_isChecking) {
			_isChecking = true;

			int _counter = 0;
			// The third empty check fails the login: check 1, wait 3 s, check 2, wait 3 s, then
			// check 3 fails. That is at most about 6 seconds of real time, and a paused timescale
			// does not change it.
			while(string.IsNullOrEmpty(PlayGamesPlatform.Instance.GetServerAuthCode())) {
				_counter += 1;
				if (_counter == 3) {
					Game_Manager.Instance.DebugLog ("breaking out of getting server authcode.");
					_isChecking = false;
					Login_Failed ();
					yield break;
				}
				Game_Manager.Instance.DebugLog ("----------------- GetServerAuthCode..... waiting for AuthCode...");
				yield return new WaitForSecondsRealtime (3);
			}

			Game_Manager.Instance.DebugLog ("GetServerAuthCode received.");

			int _counterB = 0;
			// This uses the same three-check rule as the auth code but waits one second between
			// checks, so it fails after about 2 seconds.
			while(string.IsNullOrEmpty(PlayGamesPlatform.Instance.GetIdToken ())) {
				_counterB += 1;
				if (_counterB == 3) {
					Game_Manager.Instance.DebugLog ("breaking out of getting Id Token.");
					_isChecking = false;
					Login_Failed ();
					yield break;
				}
				Game_Manager.Instance.DebugLog ("GetIdToken..... getting IdToken...");
				yield return new WaitForSecondsRealtime (1);
			}

			Game_Manager.Instance.DebugLog ("GetIdToken received.|END");

			// Yielding the nested coroutine holds this check until the cloud file load finishes,
			// and only then reports success.
			yield return StartCoroutine(Game_Manager.Instance.ServerManager.LoadGoogleFileV2 ());

			SignIn_Succeeded ();

			_isChecking = false;
		}

		yield return null;
	}

	public void Login_Failed()
	{
		if (animationsController.isLoaded) {
			// Stopping all coroutines on this component ends Waiting, which means its 15-second
			// timeout cannot also fire Login_Failed.
			StopAllCoroutines();
			_isWaitingRunning = false;
			_isChecking = false;
			messageText.text = "Signing-In Failed !";
			Game_Manager.Instance.GPGManager.SignOut();
			// Close_Panel is called by name, so renaming that method would silently stop the panel
			// from closing.
			Invoke ("Close_Panel", 2f);
		}
	}

	public void SignIn_Succeeded()
	{
		if (animationsController.isLoaded) {
			StopAllCoroutines();
			WaitingCoroutine = null;
			_isWaitingRunning = false;
			_isChecking = false;
			messageText.text = "Signing-In Succeeded :)";

			// Turn off the ban
			Game_Manager.Instance.Controllers._Options_Menu_Controller.googlePlayGamesBanningSign.SetActive(false);

			// Stores and saves the signed-in flag at once, so it survives a quit that comes before
			// the next automatic save.
			PlayerPrefs.SetInt("_googleAccountSignedIn", 1);
			PlayerPrefs.Save ();

			Invoke ("Close_Panel", 2f);
		}
	}

	/// <summary>
	/// Called through Activate, which checks _isWaitingRunning first. Only Login_Failed,
	/// SignIn_Succeeded or Deactivate end the endless loop.
	/// </summary>
	IEnumerator Waiting () {
		if (!_isWaitingRunning) {
			_isWaitingRunning = true;
			
			string _startText = "Signing-In. Please wait.";
			messageText.text = _startText;

			int x = 0;

			float timeOutSeconds = 0;
			float maxWait = 15;

			while (true) {

				x += 1;
				// The dots go ".", "..", "..." and then reset on the fourth tick, so a full cycle
				// takes 2 seconds at 0.5 seconds per tick.
				if (x >= 4) {
					messageText.text = _startText;
					x = 0;
				} else {
					messageText.text += ".";
				}

				yield return new WaitForSeconds(0.5f);

				timeOutSeconds += 0.5f;
				// 15 seconds is 30 ticks. If the panel is not loaded, Login_Failed does nothing,
				// and the loop calls it again on every later tick.
				if (timeOutSeconds >= maxWait) {
					Login_Failed ();
				}

			}
		}
		yield return null;
	}

	void Reload_WorldMap()
	{
		Game_Manager.Instance.Controllers.LoadingPanel.Activate ("World_Map");
	}

	public void Close_Panel()
	{
		// Close panel
		animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled);
		// Clearing this flag tells Game_Manager that the sign-in wait is over, whatever the
		// outcome.
		Game_Manager.Instance.mWaitingForAuth = false;
	}

	private void OnDisable()
	{
	}
}
