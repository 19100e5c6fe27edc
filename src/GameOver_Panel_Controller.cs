/*
 * The game-over dialog of a level: Activate_NoMoreTime when the countdown reaches zero, Activate_NoMoreLives
 * when the last egg is lost (that loss is sent to the server here). It pauses the play timer and shows the window
 * of its reason; Home_Action and Reload_Action then pass control to the loading panel, to World_Map or to a reload
 * of the level, or with no egg left to the lives dialog.
 */
using UnityEngine;

public class GameOver_Panel_Controller : MonoBehaviour
{
	internal UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;

	public GameObject NoMoreTimeWindow;
	public GameObject NoMoreLivesWindow;

	GameObject _content;

	void Awake()
	{
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		Add_Animation_Controller();
		RegisterPanel();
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
		Game_Manager.Instance.Controllers._GameOver_Panel_Controller = this;
	}

	public void Activate_NoMoreTime()
	{
		Activate(NoMoreTimeWindow, "gameOver_noMoreTime");
	}

	// LivesPanel_Controller.Lose_Life sends the loss of every egg but the last to the server: the last is sent here.
	public void Activate_NoMoreLives()
	{
		Game_Manager.Instance.StartCoroutine(Game_Manager.Instance.ServerManager.LivesManagerV2(Game_Manager.ServerManagerClass.LivesManOperation.LoseLife));
		Activate(NoMoreLivesWindow, "gameOver_noMoreLives");
	}

	void Activate(GameObject window, string screenName)
	{
		if (animationsController.isLoaded)
		{
			return;
		}

		// Home and Reload leave the level running until the loading panel has loaded the next scene.
		if (Game_Manager.Instance.Controllers.LoadingPanel._isActive)
		{
			return;
		}

		if (!_isAnimation_Controller_Added)
		{
			Add_Animation_Controller();
		}

		Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

		NoMoreTimeWindow.SetActive(window == NoMoreTimeWindow);
		NoMoreLivesWindow.SetActive(window == NoMoreLivesWindow);

		animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true);
		transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
		Game_Manager.Instance.FirebaseManager.SetScreenName(screenName);
	}

	public void Home_Action()
	{
		if (!animationsController.isLoaded)
		{
			return;
		}

		Game_Manager.Instance.Controllers.LoadingPanel.Activate("World_Map");
		Close_Panel();
	}

	public void Reload_Action()
	{
		if (!animationsController.isLoaded)
		{
			return;
		}

		// With no egg left, Reload opens the lives dialog as the level select's Play does.
		Close_Panel();
		if (int.Parse(Data_Vault.RemainingLives) >= 1)
		{
			Game_Manager.Instance.Controllers.LoadingPanel.ReloadCurrentLevel();
		}
		else
		{
			Game_Manager.Instance.Controllers._Lives_Dialog_Controller.ActivateThenLoadLevel(Level_Controller.Instance.ActiveLevelNumber);
		}
	}

	public void Close_Panel()
	{
		animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, true);
	}
}
