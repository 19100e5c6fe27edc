/*
 * Runs the level-complete sequence. MasterCoroutine pauses the play timer, marks the level won and
 * shows a loading text while a server close-play request runs. It then fills one star per earned
 * star, shows the score, offers free diamonds if a rewarded video is ready, and may open the
 * rating panel. FreeDiamonds_IEnum plays the ad and waits for it to report Watched. It then starts
 * rewardGrantWatch, which polls the server until the reward index rises above the one saved before
 * the ad. Each coroutine has its own running flag, so a repeated start does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Winning_Panel_Controller : MonoBehaviour {

	/// <summary>
	/// Indexed by the earned star count, so the array must hold at least as many images as
	/// TempLevel.Stars can reach.
	/// </summary>
	public Image[] Stars;

	private float Master_TimeScale;

	internal UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;

	bool _isRunning = false;

	GameObject _content;

	public GameObject LoadingWindow;
	public GameObject ScoreWindow;

	bool _isMasterCoroutineRunning = false;
	public Text loadingText;
	/// <summary>
	/// MasterCoroutine clears this after it stops Loading, because StopCoroutine ends that loop
	/// before any reset inside it.
	/// </summary>
	internal bool _isLoadingRunning = false;
	public Text scoreText;
	public GameObject finishMessagePanel;

	public GameObject answers;

	bool _isFreeDiamondsIEnumRunning = false;

	public GameObject freeDiamondsPanel;

	public Button freeDiamondsButton;

	bool _isrewardGrantWatchRunning = false;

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
		Game_Manager.Instance.Controllers._Winning_Panel_Controller = this;
	}


	public void Activate(){

		if (animationsController.isLoaded) {
			return;
		}

		if (Game_Manager.Instance.Controllers.LoadingPanel._isActive) {
			return;
		}
		

		StartCoroutine(MasterCoroutine());
	}

	IEnumerator MasterCoroutine(){
		if (!_isMasterCoroutineRunning) {

			_isMasterCoroutineRunning = true;

			int currentLevel = Level_Controller.Instance.ActiveLevelNumber;

			this.transform.SetSiblingIndex (this.transform.parent.childCount - 1 - 1);

			Game_Manager.Instance._Timer_Manager.Pause_PlayTimer ();

			Level_Controller.Instance.Won_Flag = true;

			answers.SetActive(false);

			scoreText.transform.parent.gameObject.SetActive(false);

			freeDiamondsPanel.SetActive(false);

			ScoreWindow.SetActive(false);

			LoadingWindow.SetActive(true);

			if (!_isAnimation_Controller_Added) {
				Add_Animation_Controller ();
			}

			animationsController.LoadPanel (UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true);

			this.transform.SetSiblingIndex (this.transform.parent.childCount - 1 - 1);

			// The handle is kept so the dot animation can be stopped once the server call returns.
			Coroutine loadingCoroutine = StartCoroutine(Loading());

			// At level 50 no request is made, so the loading text is stopped almost at once.
			if (Level_Controller.Instance.ActiveLevelNumber != 50) {
				yield return StartCoroutine (Game_Manager.Instance.ServerManager.ClosePlayRequestV2 ());
			}

			StopCoroutine(loadingCoroutine);

			// Clears every star before the fill, so fills left over from an earlier win do not
			// show.
			unFillStars ();

			LoadingWindow.SetActive(false);

			ScoreWindow.SetActive(true);

			yield return StartCoroutine (Animate_Stars ());

			yield return new WaitForSecondsRealtime(0.5f);

			// TempLevel keeps Score and Stars as strings, and both must parse as integers.
			int _score = (int.Parse(Data_Vault.TempLevel.Score));

			scoreText.text = "SCORE : "+_score;

			scoreText.transform.parent.gameObject.SetActive(true);

			yield return new WaitForSecondsRealtime(0.5f);

			// The free-diamonds offer appears only when the ad placement reports ready, and its
			// button is enabled again on each win.
			if(Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeDiamonds_50")){

				freeDiamondsPanel.SetActive(true);

				freeDiamondsButton.interactable = true;

				yield return new WaitForSecondsRealtime(0.5f);
			}

			if(Level_Controller.Instance.ActiveLevelNumber == 50){

				finishMessagePanel.SetActive(true);

				yield return new WaitForSecondsRealtime(0.5f);
			}

			answers.SetActive(true);

			_isLoadingRunning = false;


			Game_Manager.Instance.Controllers.ScorePanel.Update_Overall_Score();

			AskForRating();

			_isMasterCoroutineRunning = false;
		}

		yield return null;
	}

	/// <summary>
	/// Opens the rating panel from level 2 on, unless Status is "1". It opens when no request has
	/// been recorded, or when 2 × Counter days have passed since the last request, measured against
	/// the server's live time. Example: with Counter 3 and the last request on day 0, the panel can
	/// open again from day 6. A missing or non-positive Counter counts as 1, which gives two days.
	/// </summary>
	void AskForRating(){

		int _currentLevel = Level_Controller.Instance.ActiveLevelNumber;

		if (_currentLevel<2) {
			return;
		}

		System.DateTime sDateTime = Game_Manager.Instance.ServerManager.LiveDateTime ();

		int _counter = 0;
		if(!string.IsNullOrEmpty(Data_Vault.FileLog.RateGame.Counter)){
			_counter = int.Parse(Data_Vault.FileLog.RateGame.Counter);
		}

		if (_counter <= 0) {
			_counter = 1;
		}

		if(Data_Vault.FileLog.RateGame.Status != "1"){
			if (string.IsNullOrEmpty(Data_Vault.FileLog.RateGame.LastRequestDateTime)||(System.Convert.ToDateTime (Data_Vault.FileLog.RateGame.LastRequestDateTime) + System.TimeSpan.FromDays(2*_counter) <= sDateTime)) {
				Game_Manager.Instance.Controllers._RateGame_Panel_Controller.Activate();
			}
		}
	}

	/// <summary>
	/// Adds a dot to the loading text every half second of real time and resets on the fifth tick.
	/// The loop never ends on its own; MasterCoroutine stops it.
	/// </summary>
	IEnumerator Loading(){

		if (!_isLoadingRunning) {
			
			_isLoadingRunning = true;

			string _startText = "Loading. Please wait.";

			loadingText.text = _startText;

			int x = 0;
			while (true) {
				x = x + 1;
				if (x >= 5) {
					loadingText.text = _startText;
					x = 0;
				}else{
					loadingText.text = loadingText.text + ".";
				}

				yield return new WaitForSecondsRealtime(0.5f);
			}
		}
		
		yield return null;
	}

	IEnumerator Animate_Stars(){

		if (!_isRunning) {

			_isRunning = true;

			int _currentLevel = Level_Controller.Instance.ActiveLevelNumber;

			int _stars = int.Parse(Data_Vault.TempLevel.Stars);

			// Stars fill in order, each over half a second of unscaled time. With Stars "2",
			// Stars[0] fills, then Stars[1], and the rest stay empty.
			for(int i=0;i<_stars; i = i+1){
				float currentLerpTime;
				float Journey_Time;
				float startFillAmount = 0f;
				float endFillAmount = 1f;

				Journey_Time = 0.5f;
				currentLerpTime = 0f;

				while(currentLerpTime < Journey_Time ){

					currentLerpTime=currentLerpTime + Time.unscaledDeltaTime;

					float _lerpT = currentLerpTime/Journey_Time;

					float tempValue = Mathf.Lerp (startFillAmount, endFillAmount, _lerpT);

					Stars[i].fillAmount = tempValue;

					yield return null;
				}

				Stars[i].fillAmount = endFillAmount;
			}


			_isRunning = false;
		}

		yield return null; 
	}

	void unFillStars(){
		for (int i=0; i < Stars.Length; i = i + 1) {
			Stars [i].fillAmount = 0f;
		}
	}

	/// <summary>
	/// Acts only while the panel is loaded. It starts loading World_Map first, then unloads this
	/// panel.
	/// </summary>
	public void Home_Action(){

		if (!animationsController.isLoaded) {
			return;
		}

		Game_Manager.Instance.Controllers.LoadingPanel.Activate("World_Map");

		this.Close_Panel();
	}

	public void Reload_Action(){

		if (!animationsController.isLoaded) {
			return;
		}

		Game_Manager.Instance.Controllers.LoadingPanel.ReloadCurrentLevel();

		this.Close_Panel();
	}

	public void Close_Panel(){
	
		animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled,true);
	}

	public void FB_Share(){
		
	}

	public void FreeDiamonds_Action(){

		if (!animationsController.isLoaded) {
			return;
		}

		StartCoroutine (FreeDiamonds_IEnum ());
	}

	IEnumerator FreeDiamonds_IEnum(){

		if (!_isFreeDiamondsIEnumRunning) {
		
			_isFreeDiamondsIEnumRunning = true;

			// The button is disabled at once, so it cannot start a second ad while this one runs.
			freeDiamondsButton.interactable = false;

			Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Activate();

			yield return new WaitForSeconds(1f);

			string jsonData = string.Empty;
			
			yield return StartCoroutine (Game_Manager.Instance.ServerManager.FileOperationsManagerV2 (Game_Manager.ServerManagerClass.FileOperation.GetLatestRewardDetails, jsonData));
			
			// Saves the latest reward as a baseline before the ad, so rewardGrantWatch can tell
			// when a new reward appears.
			Data_Vault.tempRewardDetails.Index = Data_Vault.latestRewardDetails.Index;
			Data_Vault.tempRewardDetails.Reward = Data_Vault.latestRewardDetails.Reward;
			Data_Vault.tempRewardDetails.ItemName = Data_Vault.latestRewardDetails.ItemName;

			Game_Manager.Instance.AdsManager.ShowAvailableRewardedVideo_50_Diamonds();

			// Each pass waits half a second of scaled time and adds 0.5 to the counter, which
			// gives the ad about five seconds to report Watched.
			float timeOutSeconds = 0.0f;

			while (true) {

				if (timeOutSeconds >= 5.0f) {
					
					string toastMessage = "You need to watch sponsored ad to get rewarded.";
					
					if(Game_Manager.Instance.AdsManager._rewardedVideoAdStatus != Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Watched){
						Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage (toastMessage);
					}

					
					yield return new WaitForSeconds(1);

					Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Deactivate();

					break;
				}

				// When the ad reports Watched, this logs an analytics event and starts the server
				// poll without waiting for it. It then closes the verifying panel, resets the ad
				// status to Null so a later offer starts fresh, and returns to the world map.
				if (Game_Manager.Instance.AdsManager._rewardedVideoAdStatus == Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Watched) {

					Game_Manager.Instance.FirebaseManager.LogEvent("free10Diamonds");

					string toastMessage = "Verification will complete in a moment...";
					
					Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage (toastMessage);
					
					StartCoroutine (rewardGrantWatch());
					
					yield return new WaitForSeconds(2f);
					
					Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Deactivate();

					yield return new WaitForSeconds(1f);
					
					Game_Manager.Instance.AdsManager._rewardedVideoAdStatus = Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Null;
					
					Home_Action ();

					break;
				}

				yield return new WaitForSeconds(0.5f);

				timeOutSeconds = timeOutSeconds + 0.5f;

				yield return null;
			}




			// The button becomes usable again only if another rewarded video is ready.
			freeDiamondsButton.interactable = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeDiamonds_50");
			
			_isFreeDiamondsIEnumRunning = false;
		}

		yield return null;
	}

	IEnumerator rewardGrantWatch(){
		
		if (!_isrewardGrantWatchRunning) {
			
			_isrewardGrantWatchRunning = true;
			
			// The diamonds panel's loading circle stays on until the reward shows up.
			Game_Manager.Instance.Controllers.DiamondsPanel.rewardLoadingCircle.SetActive(true);
			
			while (true) {
				
				string jsonData = string.Empty;
				
				yield return StartCoroutine (Game_Manager.Instance.ServerManager.FileOperationsManagerV2 (Game_Manager.ServerManagerClass.FileOperation.GetLatestRewardDetails, jsonData));
				
				// Example: with a baseline of "7", a fetched "8" grants the reward, while a
				// fetched "7" waits five seconds and asks again. The loop has no limit.
				if (int.Parse(Data_Vault.latestRewardDetails.Index) > int.Parse(Data_Vault.tempRewardDetails.Index)) {

					Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens();
					
					string toastMessage = "Reward Added Successfully!";
					
					Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage (toastMessage);
					
					yield return new WaitForSecondsRealtime(1);
					
					Game_Manager.Instance.Controllers.DiamondsPanel.rewardLoadingCircle.SetActive(false);
					
					break;
				}
				
				yield return new WaitForSeconds(5);
			}
			
			_isrewardGrantWatchRunning = false;
		}
		
		yield return null;
	}

	void OnDisable(){
		
	}
}
