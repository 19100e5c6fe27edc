/*
 * Registers itself as the manager's support panel and opens or closes its Content child through a
 * UI_Panel_Animations_Controller. That component is added to Content when it has none.
 */
using UnityEngine;
using UnityEngine.UI;

using Firebase.Analytics;

public class SupportPanel_Controller : MonoBehaviour {

	internal UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;

	GameObject _content;

	// Functions and Methods -------------------------------------------------------------------------------------

	void Awake () {
		_content = Game_Manager.Instance.getChildGameObject (gameObject, "Content");
		Add_Animation_Controller ();
		RegisterPanel ();
	}

	void RegisterPanel () {
		Game_Manager.Instance.Controllers.SupportPanel = this;
	}

	void Add_Animation_Controller () {
		animationsController = _content.GetComponent<UI_Panel_Animations_Controller> ();
		if (! animationsController) animationsController = _content.AddComponent <UI_Panel_Animations_Controller> ();
		_isAnimation_Controller_Added = true;
	}

	public void Activate () {
		if (! _isAnimation_Controller_Added) {
			Add_Animation_Controller ();
		}
		animationsController.LoadPanel ();
		// After LoadPanel starts, the panel moves second-to-last among its siblings, index 2 of 4.
		transform.SetSiblingIndex (transform.parent.childCount - 1 - 1);
	}

	public void Close_Panel () {
		animationsController.UnLoadPanel ();
	}

	void OnDisable () {

	}
}
