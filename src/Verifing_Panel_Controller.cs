/*
 * Shows a "Verifing" wait panel and keeps Game_Manager's mWaitingForAuth flag raised while it is
 * open. Awake registers the instance with Game_Manager so other panels can reach it. Activate
 * loads the panel and starts a coroutine that animates trailing dots. Deactivate stops that
 * coroutine, clears the flag through Close_Panel and unloads the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Verifing_Panel_Controller : MonoBehaviour {

	private float Master_TimeScale;

	internal UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;

	public Text messageText;

	bool _isRunning = false;

	bool _isChecking = false;

	bool _isWaitingRunning = false;

	Coroutine WaitingCoroutine;

	GameObject _content;

	void Awake(){
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		Add_Animation_Controller();
		RegisterPanel();
	}

	void Add_Animation_Controller(){
		animationsController =  _content.GetComponent<UI_Panel_Animations_Controller>();
		
		if (!animationsController) {
			animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
		}
		
		_isAnimation_Controller_Added = true;
	}

	void RegisterPanel(){
		Game_Manager.Instance.Controllers._Verifing_Panel_Controller = this;
	}

	public void Activate(){

		messageText.text = "Verifing.";

		Game_Manager.Instance.mWaitingForAuth = true;

		if (!_isAnimation_Controller_Added) {
			Add_Animation_Controller();
		}

		// Moves the panel to second-to-last among its siblings, so it draws above every child
		// except the last.
		this.transform.SetSiblingIndex(this.transform.parent.childCount - 1 - 1);

		animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled,true,true);

		if (!_isWaitingRunning) WaitingCoroutine = StartCoroutine(Waiting());
	}

	IEnumerator Waiting(){

		if (!_isWaitingRunning) {

			_isWaitingRunning = true;

			string _startText = "Verifing.";

			messageText.text = _startText;

			// A dot is added every half second of scaled time, and the fifth tick resets the text.
			// The message therefore cycles from one dot to five dots and back to one.
			int x = 0;
			while (true) {
				x = x + 1;
				if (x >= 5) {
					messageText.text = _startText;
					x = 0;
				}else{
					messageText.text = messageText.text + ".";
				}

				yield return new WaitForSeconds(0.5f);
			}
		}

		yield return null;
	}

	void Close_Panel(){

		animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled,true);

		Game_Manager.Instance.mWaitingForAuth = false;
	}

	public void Deactivate(){

		if (!animationsController.isLoaded) {
			return;
		}

		StopCoroutine (WaitingCoroutine);
		WaitingCoroutine = null;
		// Clearing the flag lets the next Activate start a fresh dot cycle; if it stayed set,
		// Waiting would exit at once.
		_isWaitingRunning = false;
		Close_Panel ();
	}
}
