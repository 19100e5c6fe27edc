/*
 * Shows a "Welcome back" greeting with the player's name, then unloads it three seconds later.
 * Game_Manager's welcomePanelActivated flag guards Run, so only the first call shows the panel,
 * whether it came from Activate or from the delayed ActivateLater.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomePanel_Controller : MonoBehaviour {

	public Text Welcome_Text;

	UI_Panel_Animations_Controller _Animations_Controller;

	bool _isAnimation_Controller_Added;

	internal int _activationCounter = 0;

	GameObject _content;

	void Awake(){
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		Add_Animation_Controller();
		RegisterPanel();
	}

	void RegisterPanel(){
		Game_Manager.Instance.Controllers.WelcomePanel = this;
	}
	
	void Add_Animation_Controller(){
		_Animations_Controller =  _content.GetComponent<UI_Panel_Animations_Controller>();
		
		if (!_Animations_Controller) {
			_Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
		}
		
		_isAnimation_Controller_Added = true;
	}

	public void ActivateLater(float _seconds){
		// Invoke looks Run up by its name, so renaming that method silently breaks this delay.
		this.Invoke("Run",_seconds);
	}

	public void Activate(){
		Run ();
	}

	void Run(){
		if(Game_Manager.Instance.welcomePanelActivated){
			return;
		}

		if (!Game_Manager.Instance.welcomePanelActivated) {
			Game_Manager.Instance.welcomePanelActivated = true;
		}

		Welcome_Text.text = "Welcome back "+Data_Vault.PlayerName+".";

		if (!_isAnimation_Controller_Added) {
			Add_Animation_Controller();
		}

		_Animations_Controller.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled, false,false);

		this.transform.SetSiblingIndex(this.transform.parent.childCount - 1 - 1);

		if (!Social.localUser.authenticated) {
		}

		// Close_Panel is also found by name, and Invoke counts three seconds of scaled time.
		Invoke("Close_Panel",3);
	}

	void Close_Panel(){

		_Animations_Controller.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled,false);
	}


}
