/*
 * The fairy's help on the levels that have one (Level_Controller asks on level 1). Activate_Help shows the
 * level's help slides (the child "Help_<level>") and records "<level>_FiaryHelpDisplayed", so later plays show
 * only the fairy icon, which opens the help again; the world map hides the icon, so only levels with help show
 * it. The level's countdown waits while _isRunning. Next_Action steps through the slides and closes the help
 * after the last one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FairyHelp_Controller : MonoBehaviour
{
	internal UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;

	internal bool _isRunning;

	public GameObject fairyIcon;

	UI_Help_Messages_Controller _help;

	GameObject _content;

	void Awake()
	{
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		Add_Animation_Controller();
		RegisterPanel();
		SceneManager.sceneLoaded += Scene_Loaded;
	}

	// The icon belongs to the level that showed it: every level is left for the world map, which hides it.
	void Scene_Loaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == "World_Map") fairyIcon.SetActive(false);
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

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.FairyHelp = this;
	}

	public void ShowFairyIcon()
	{
		fairyIcon.SetActive(true);
	}

	public void Activate_Help(int level)
	{
		if (_isRunning)
		{
			return;
		}

		_isRunning = true;

		fairyIcon.SetActive(false);

		PlayerPrefs.SetInt(level + "_FiaryHelpDisplayed", 1);
		PlayerPrefs.Save();

		if (!_isAnimation_Controller_Added)
		{
			Add_Animation_Controller();
		}

		_help = Game_Manager.Instance.getChildGameObject(_content, "Help_" + level).GetComponent<UI_Help_Messages_Controller>();
		_help.PrepareSlides();

		animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled, true, false);
		StartCoroutine(_help.Change_Slides(1f));

		Game_Manager.Instance.FirebaseManager.SetScreenName("fairyHelp");
	}

	public void FairyIcon_Action()
	{
		Activate_Help(Level_Controller.Instance.ActiveLevelNumber);
	}

	public void Next_Action()
	{
		StartCoroutine(Next_Slide());
	}

	IEnumerator Next_Slide()
	{
		yield return StartCoroutine(_help.Change_Slides(1f));

		// After the last slide has faded out no slide is left on.
		if (!System.Array.Exists(_help.helpMessages, slide => slide.activeSelf))
		{
			Close_Panel();
		}
	}

	public void Close_Panel()
	{
		animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, false);
		ShowFairyIcon();
		_isRunning = false;
	}
}
