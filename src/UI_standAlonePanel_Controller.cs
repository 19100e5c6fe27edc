/*
 * Shows and hides a panel through the UI_Panel_Animations_Controller on its "Content" child,
 * adding that component if it is missing. Activate and Close_Panel check isLoaded first, so a
 * repeated call does nothing. It registers as Game_Manager's ExitGamePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_standAlonePanel_Controller : MonoBehaviour {

	internal UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;


	GameObject _content;

	void Awake(){
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		Add_Animation_Controller();
		Game_Manager.Instance.Controllers.ExitGamePanel = this;
	}

	void Add_Animation_Controller(){
		// An existing controller is reused, so each Content object keeps a single one.
		animationsController =  _content.GetComponent<UI_Panel_Animations_Controller>();

		if (!animationsController) {
			animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
		}
		
		_isAnimation_Controller_Added = true;
	}

	// Use this for initialization
	void Start () {
		
	}

	public void Activate(){

		if (animationsController.isLoaded) {
			return;
		}

		animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled,true,false);
	}

	public void Close_Panel(){

		if (!animationsController.isLoaded) {
			return;
		}


		animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, false);
	}


}
