/*
 * Runs the new-user dialog. On wake it registers itself with Game_Manager and makes sure its
 * Content child has a UI_Panel_Animations_Controller to show and hide it. The Activate method that
 * opened the panel sets ActivationReason, and OK_Action maps that to the destination "Google" or
 * "Normal". CreateFile checks the typed name and the terms toggle before closing and passing the
 * name to the loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class NewUser_Panel_Controller : MonoBehaviour {

	public InputField _Input_Field;
	public Text _errorText;
	internal UI_Panel_Animations_Controller animationsController;

	bool _isAnimation_Controller_Added = false;
	string ActivationReason;
	public Toggle _termsToggle;
	GameObject _content;

	void Awake()
	{
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.NewUserPanel = this;
	}
		
	void Add_Animation_Controller()
	{
        // Reuses a controller already on Content and adds one only when none exists, so repeated
        // calls never stack components.
        animationsController = _content.GetComponent<UI_Panel_Animations_Controller>();
		if(!animationsController) {
            animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
		}
		_isAnimation_Controller_Added = true;
	}
		
	public void Activate()
	{
		if(!_isAnimation_Controller_Added) {
			Add_Animation_Controller();
		}
		animationsController.LoadPanel();
		ActivationReason = "Temp File";
		transform.SetSiblingIndex(transform.parent.childCount - 1 -1); // set this new dialog box a second behind the last one.
		Game_Manager.Instance.FirebaseManager.SetScreenName("newUserPanel_tempFile");
	}
		
	public void Activate_ToGoogle()
	{
		if(!_isAnimation_Controller_Added) {
			Add_Animation_Controller();
		}
		animationsController.LoadPanel();
		ActivationReason = "Google File";
		Game_Manager.Instance.FirebaseManager.SetScreenName("newUserPanel_toGoogle");
	}
		
	public void OK_Action()
	{
		string destination = "Normal";
		// Any other reason falls back to Normal, including null when neither Activate method has
		// run.
		if(ActivationReason == "Google File") {
			destination = "Google";
		}
		CreateFile(destination);
	}
		
		

	
	// ---------- Main Functionalities ------------
	void CreateFile(string _destination)
	{
		// All three rules must hold. The name must be longer than 3 characters, so "abcd" passes
		// and "abc" fails, and the terms toggle must be on.
		if((_Input_Field.text != null) && (_Input_Field.text.Length > 3) && (_termsToggle.isOn == true))
		{
			Close_Panel();
			Game_Manager.Instance.Controllers.LoadingPanel.Activate_CreateNewUser(_destination, _Input_Field.text);
		}
		else if(_Input_Field.text == string.Empty) {
			_errorText.text = "Name can't be empty!";
			_errorText.gameObject.SetActive(true);
		}
		else if(_Input_Field.text.Length <= 3) {
			_errorText.text = "Name is too short!";
			_errorText.gameObject.SetActive(true);
		}
		else if(_termsToggle.isOn == false) {
			_errorText.text = "Please read and accept terms.";
			_errorText.gameObject.SetActive(true);
		}
	}
		
	void Close_Panel()
	{
        animationsController.UnLoadPanel();
	}


    public void OpenTermsURL()
    {
        Application.OpenURL(Data_Vault.ServerDetails.termsUrl);
    }

	
	void OnDisable()
	{
		
	}
	
}
