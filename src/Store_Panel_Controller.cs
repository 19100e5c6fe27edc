/*
 * Drives a store panel that swaps between a main Store view and Diamonds, Power-Ups and Packages
 * bodies inside one Content object. Activate fills the chosen body's price and count texts from
 * the IAP manager and Data_Vault constants, then shows it. On first opening it loads the panel
 * through a UI_Panel_Animations_Controller and logs the visit to Firebase. The free-diamonds flow
 * saves the latest server reward index, shows a rewarded ad and waits about five seconds for it to
 * be watched. It then polls the server until a newer reward index appears.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Firebase.Analytics;

public class Store_Panel_Controller : MonoBehaviour {

	[Header("Store Settings")]
	public GameObject Body_Store;
	public Text AdsNote;

	[Header("Diamonds")]
	public GameObject Body_Diamonds;
	public Text Diamonds_A_LocalizedPrice;
	public Text Diamonds_A_Count;
	public Text Diamonds_B_LocalizedPrice;
	public Text Diamonds_B_Count;
	public Text Diamonds_C_LocalizedPrice;
	public Text Diamonds_C_Count;
	public Text Diamonds_D_LocalizedPrice;
	public Text Diamonds_D_Count;
	public Text Diamonds_E_LocalizedPrice;
	public Text Diamonds_E_Count;

	[Space(20)]
	public GameObject FreeDiamonds;
	public GameObject separatorPanel;
	/// <summary>
	/// Cached in Awake from FreeDiamonds; Display_Store and the free-diamonds flow set its
	/// interactable state together with fDB_ShockWave.
	/// </summary>
	Button freeDiamondsButton;
	public GameObject fDB_ShockWave;
	public GameObject freeDiamondsNotif;

	[Header("Power-Ups")]
	public GameObject Body_Powerups;
	public Text TimeSlowers_A_Cost;
	public Text TimeSlowers_A_Count;
	public Text TimeSlowers_B_Cost;
	public Text TimeSlowers_B_Count;
	public Text TimeSlowers_C_Cost;
	public Text TimeSlowers_C_Count;
	public Text TimeSlowers_D_Cost;
	public Text TimeSlowers_D_Count;
	public Text PathShowers_A_Cost;
	public Text PathShowers_A_Count;
	public Text PathShowers_B_Cost;
	public Text PathShowers_B_Count;
	public Text PathShowers_C_Cost;
	public Text PathShowers_C_Count;
	public Text PathShowers_D_Cost;
	public Text PathShowers_D_Count;

	[Header("Packages")]
	public GameObject Body_Packages;
	public Text Packages_A_LocalizedPrice;
	public Text Packages_A_Diamonds;
	public Text Packages_A_TimeSlowers;
	public Text Packages_A_PathShowers;
	public Text Packages_B_LocalizedPrice;
	public Text Packages_B_Diamonds;
	public Text Packages_B_TimeSlowers;
	public Text Packages_B_PathShowers;

	[Space(20)]
	public Text Title_Text;
	public GameObject Back_Button;

	float Master_TimeScale;

	UI_Panel_Animations_Controller animationsController;
	bool _isAnimation_Controller_Added;

	GameObject _content;

	// Functions and Methods -------------------------------------------------------------------------------------

	void Awake () {
		// The animation controller lives on Content, so Content has to be found before
		// Add_Animation_Controller runs.
		_content = Game_Manager.Instance.getChildGameObject (gameObject, "Content");
		Add_Animation_Controller ();
		RegisterPanel ();
		freeDiamondsButton = FreeDiamonds.GetComponent <Button> ();
	}

	public void WatchFreeDiamonds () {

		StartCoroutine ( freeDiamondsWatch () );
	}

	bool _isfreeDiamondsWatchRunning;

	/// <summary>
	/// Refreshes the free-diamonds notification every five seconds from whether the
	/// "freeDiamonds_15" rewarded video is ready. The loop never exits and its guard flag is never
	/// cleared, so only the first call runs the loop; later calls fall through and end after one
	/// frame.
	/// </summary>
	IEnumerator freeDiamondsWatch () {

		if (! _isfreeDiamondsWatchRunning) {
			_isfreeDiamondsWatchRunning = true;

			while (true) {
				bool rewardedVideoAvailability = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeDiamonds_15");
				freeDiamondsNotif.SetActive ( rewardedVideoAvailability );
				yield return new WaitForSeconds (5);
			}
		}

		yield return null;
	}

	bool _isrewardGrantWatchRunning;
	/// <summary>
	/// Started once an ad is reported watched. It shows the diamonds panel's loading circle and
	/// asks the server for the latest reward details every five seconds. It stops when that index
	/// rises above the one saved in tempRewardDetails before the ad: saved "7" and server "8" ends
	/// the wait.
	/// </summary>
	IEnumerator rewardGrantWatch () {
		
		if (! _isrewardGrantWatchRunning) {
			_isrewardGrantWatchRunning = true;

			Game_Manager.Instance.Controllers.DiamondsPanel.rewardLoadingCircle.SetActive (true);

			while (true) {

				string jsonData = string.Empty;

				// yield return on StartCoroutine waits for the server coroutine to finish, so
				// latestRewardDetails is read only after that call completes.
				yield return StartCoroutine (Game_Manager.Instance.ServerManager.FileOperationsManagerV2 (Game_Manager.ServerManagerClass.FileOperation.GetLatestRewardDetails, jsonData));

				// Both indices are strings; Int32.Parse throws on empty or non-numeric text, which
				// ends this coroutine before the guard flag below is cleared.
				if (Int32.Parse (Data_Vault.latestRewardDetails.Index) > Int32.Parse (Data_Vault.tempRewardDetails.Index)) {
					Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens ();
					string toastMessage = "Reward Added Successfully!";
					Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage);
					// WaitForSecondsRealtime ignores Time.timeScale, so the loading circle is
					// hidden one real second after the toast is requested.
					yield return new WaitForSecondsRealtime (1);

					Game_Manager.Instance.Controllers.DiamondsPanel.rewardLoadingCircle.SetActive (false);
					break;
				}


				yield return new WaitForSeconds (5);
			}

			_isrewardGrantWatchRunning = false;
		}

		yield return null;
	}

	void Add_Animation_Controller () {
		animationsController = _content.GetComponent<UI_Panel_Animations_Controller> ();
		// A missing Unity component tests as false, so a new one is added only when Content has
		// none; Activate calls this again if the flag is unset.
		if (! animationsController) animationsController = _content.AddComponent <UI_Panel_Animations_Controller> ();
		_isAnimation_Controller_Added = true;
	}

	void RegisterPanel () {
		Game_Manager.Instance.Controllers.StorePanel = this;
	}

	void Display_Store () {
		Back_Button.SetActive (false);
		Body_Diamonds.SetActive (false);
		Body_Powerups.SetActive (false);
		Body_Packages.SetActive (false);
		Body_Store.SetActive (true);
		Title_Text.text = "Store";
		// numOfPurchases is stored as text; null or empty counts as zero, and "2" gives n = 2,
		// which hides AdsNote. Nothing in this method shows it again.
		int n = 0;
		if (! String.IsNullOrEmpty (Data_Vault.FileLog.numOfPurchases)) {
			n = Int32.Parse (Data_Vault.FileLog.numOfPurchases);
		}
		if (n >= 1) {
			AdsNote.gameObject.SetActive (false);
		}
		FreeDiamonds.SetActive (true);
		separatorPanel.SetActive (true);
		// Each time the main view opens, the free-diamonds button and its shockwave effect follow
		// rewarded-ad readiness.
		bool rewardedVideoAvailability = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeDiamonds_15");
		freeDiamondsButton.interactable = rewardedVideoAvailability;
		fDB_ShockWave.SetActive ( rewardedVideoAvailability );	
	}

	void Display_Diamonds () {
		Body_Store.SetActive (false);
		Body_Powerups.SetActive (false);
		Body_Packages.SetActive (false);
		Body_Diamonds.SetActive (true);
		Title_Text.text = "Diamonds";
		Back_Button.SetActive (true);
	}

	void Display_PowerUps () {
		Body_Store.SetActive (false);
		Body_Diamonds.SetActive (false);
		Body_Packages.SetActive (false);
		Body_Powerups.SetActive (true);
		Title_Text.text = "Power Ups";
		Back_Button.SetActive (true);
	}

	void Display_Packages () {
		Body_Store.SetActive (false);
		Body_Diamonds.SetActive (false);
		Body_Powerups.SetActive (false);
		Body_Packages.SetActive (true);
		Title_Text.text = "Packages";
		Back_Button.SetActive (true);
	}

	public void Activate (string _option) {

		// No view is opened while the extras menu is running.
		if ( Game_Manager.Instance.Controllers.ExtrasMenu._isExtrasControllerRunning ) return;
		
		if (_option == "Store") {
			Display_Store ();
		} 
		else if (_option == "Diamonds") {
			// Diamonds and Packages show store prices, so both stop with a toast when IAP is not
			// initialized; the panel is then neither filled nor loaded.
			if (! Game_Manager.Instance.IAP_Manager.IsInitialized ()) {
				string toastMessage = "Diamonds is not ready. \nIAP Manager not initialized.";
				Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage);
				return;
			}
			PrepareDiamondsValues ();
			Display_Diamonds ();
		} 
		else if (_option == "PowerUps") {
			PreparePowerupsValues ();
			Display_PowerUps ();
		}
		else if (_option == "Packages") {
			if (! Game_Manager.Instance.IAP_Manager.IsInitialized ()) {
				string toastMessage = "Packages is not ready. \nPlease update Google Play Services.";
				Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage);
				return;
			}
			PreparePackagesValues ();
			Display_Packages ();
		}

		// Loading, reordering and analytics happen only when the panel is not already loaded, so
		// switching views in an open panel only swaps bodies. An unrecognised option changes no
		// body but still loads a closed panel.
		if (! animationsController.isLoaded) {

			if (! _isAnimation_Controller_Added) {
				Add_Animation_Controller ();
			}
			animationsController.LoadPanel (UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled, true, true);
			// Second-to-last among siblings: with 5 siblings the panel goes to index 3.
			transform.SetSiblingIndex (transform.parent.childCount - 1 - 1);

			Game_Manager.Instance.FirebaseManager.LogEvent ("storePanel");
			Game_Manager.Instance.FirebaseManager.SetScreenName ("storePanel");

		}

	}

	public void Close_Panel () {
		// The second UnLoadPanel argument is false while the game-over panel is loaded and true
		// otherwise.
		if (Game_Manager.Instance.Controllers._GameOver_Panel_Controller.animationsController.isLoaded) {
			animationsController.UnLoadPanel (UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, false);
		} else {
			animationsController.UnLoadPanel (UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled, true);
		}
	}

	void PrepareDiamondsValues () {
		Diamonds_A_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Diamonds_A_ID);
		// Counts get an "x " prefix, so a count of 50 shows as "x 50"; each price is looked up
		// from the IAP manager by product ID.
		Diamonds_A_Count.text = "x " + Data_Vault.Constants.Diamonds_A_Diamonds;

		Diamonds_B_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Diamonds_B_ID);
		Diamonds_B_Count.text = "x " + Data_Vault.Constants.Diamonds_B_Diamonds;

		Diamonds_C_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Diamonds_C_ID);
		Diamonds_C_Count.text = "x " + Data_Vault.Constants.Diamonds_C_Diamonds;

		Diamonds_D_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Diamonds_D_ID);
		Diamonds_D_Count.text = "x " + Data_Vault.Constants.Diamonds_D_Diamonds;

		Diamonds_E_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Diamonds_E_ID);
		Diamonds_E_Count.text = "x " + Data_Vault.Constants.Diamonds_E_Diamonds;
	}

	void PreparePackagesValues () {
		Packages_A_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Packages_A_ID);
		Packages_A_Diamonds.text = "x " + Data_Vault.Constants.Packages_A_Diamonds.ToString();
		Packages_A_TimeSlowers.text = "x " + Data_Vault.Constants.Packages_A_TimeSlowers.ToString();
		Packages_A_PathShowers.text = "x " + Data_Vault.Constants.Packages_A_PathShowers.ToString();
		Packages_B_LocalizedPrice.text = Game_Manager.Instance.IAP_Manager.GetLocalizedPrice (Data_Vault.Constants.Packages_B_ID);
		Packages_B_Diamonds.text = "x " + Data_Vault.Constants.Packages_B_Diamonds.ToString();
		Packages_B_TimeSlowers.text = "x " + Data_Vault.Constants.Packages_B_TimeSlowers.ToString();
		Packages_B_PathShowers.text = "x " + Data_Vault.Constants.Packages_B_PathShowers.ToString();
	}

	void PreparePowerupsValues () {
		// Power-up costs come from Data_Vault constants in diamonds rather than from the IAP
		// manager, which is why this view needs no IAP check.
		TimeSlowers_A_Cost.text = Data_Vault.Constants.PowerUps_TimeSlowers_A_CostInDiamonds.ToString ();
		TimeSlowers_A_Count.text = "x " + Data_Vault.Constants.PowerUps_TimeSlowers_A_Count;
		TimeSlowers_B_Cost.text = Data_Vault.Constants.PowerUps_TimeSlowers_B_CostInDiamonds.ToString ();
		TimeSlowers_B_Count.text = "x " + Data_Vault.Constants.PowerUps_TimeSlowers_B_Count;
		TimeSlowers_C_Cost.text = Data_Vault.Constants.PowerUps_TimeSlowers_C_CostInDiamonds.ToString ();
		TimeSlowers_C_Count.text = "x " + Data_Vault.Constants.PowerUps_TimeSlowers_C_Count;
		TimeSlowers_D_Cost.text = Data_Vault.Constants.PowerUps_TimeSlowers_D_CostInDiamonds.ToString ();
		TimeSlowers_D_Count.text = "x " + Data_Vault.Constants.PowerUps_TimeSlowers_D_Count;

		PathShowers_A_Cost.text = Data_Vault.Constants.PowerUps_PathShowers_A_CostInDiamonds.ToString ();
		PathShowers_A_Count.text = "x " + Data_Vault.Constants.PowerUps_PathShowers_A_Count;
		PathShowers_B_Cost.text = Data_Vault.Constants.PowerUps_PathShowers_B_CostInDiamonds.ToString ();
		PathShowers_B_Count.text = "x " + Data_Vault.Constants.PowerUps_PathShowers_B_Count;
		PathShowers_C_Cost.text = Data_Vault.Constants.PowerUps_PathShowers_C_CostInDiamonds.ToString ();
		PathShowers_C_Count.text = "x " + Data_Vault.Constants.PowerUps_PathShowers_C_Count;
		PathShowers_D_Cost.text = Data_Vault.Constants.PowerUps_PathShowers_D_CostInDiamonds.ToString ();
		PathShowers_D_Count.text = "x " + Data_Vault.Constants.PowerUps_PathShowers_D_Count;
	}

	public void FreeDiamonds_Action () {
		// Ignored unless the panel is loaded.
		if (! animationsController.isLoaded) return;

		StartCoroutine (FreeDiamonds_IEnum ());
	}

	bool _isFreeDiamondsIEnumRunning;

	/// <summary>
	/// The guard lets one free-diamonds attempt run at a time; the button is disabled and the
	/// verifying panel shown for the whole attempt.
	/// </summary>
	IEnumerator FreeDiamonds_IEnum () {

		if (! _isFreeDiamondsIEnumRunning) {
			_isFreeDiamondsIEnumRunning = true;

			freeDiamondsButton.interactable = false;
			fDB_ShockWave.SetActive ( freeDiamondsButton.interactable );

			Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Activate();
			yield return new WaitForSeconds (1);

			string jsonData = string.Empty;

			yield return StartCoroutine (Game_Manager.Instance.ServerManager.FileOperationsManagerV2 (Game_Manager.ServerManagerClass.FileOperation.GetLatestRewardDetails, jsonData));

			// The latest reward before the ad is copied into tempRewardDetails; rewardGrantWatch
			// takes any higher index as the new reward.
			Data_Vault.tempRewardDetails.Index = Data_Vault.latestRewardDetails.Index;
			Data_Vault.tempRewardDetails.Reward = Data_Vault.latestRewardDetails.Reward;
			Data_Vault.tempRewardDetails.ItemName = Data_Vault.latestRewardDetails.ItemName;

			Game_Manager.Instance.AdsManager.ShowAvailableRewardedVideo_15Diamonds ();

			// Polls the ad status every half second. timeOutSeconds grows by 0.5 per pass, so the
			// tenth pass reaches 5 and ends the wait after about five seconds plus one frame per
			// pass. The reward watch starts only if Watched is seen before that.
			float timeOutSeconds = 0;
			while (true) {

				if (timeOutSeconds >= 5) {

					// At timeout a toast appears only if the status is not Watched; the verifying
					// panel closes one second later either way.
					if (Game_Manager.Instance.AdsManager._rewardedVideoAdStatus != Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Watched ) {
						string toastMessage = "You need to watch sponsored ad to get rewarded."; 
						Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage);
					}

					yield return new WaitForSeconds (1);

					Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Deactivate();

					break;
				} else {

					if (Game_Manager.Instance.AdsManager._rewardedVideoAdStatus == Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Watched) {
						Game_Manager.Instance.FirebaseManager.LogEvent ("free5Diamonds");

						string toastMessage = "Verification will complete in a moment...";
						Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(toastMessage);

						StartCoroutine ( rewardGrantWatch () );

						yield return new WaitForSeconds (2);

						Game_Manager.Instance.Controllers._Verifing_Panel_Controller.Deactivate();

						// The status goes back to Null after use, so a later attempt starts
						// without this Watched value.
						Game_Manager.Instance.AdsManager._rewardedVideoAdStatus = Game_Manager.AdsManagerClass.rewardedVideoAdStatus.Null;
						break;
					}

					yield return new WaitForSeconds (0.5f);
					timeOutSeconds += 0.5f;
					yield return null;
				}

			}

			// On exit the button again follows ad readiness, as in Display_Store.
			freeDiamondsButton.interactable = Game_Manager.Instance.AdsManager.isRewardedVideoReady("freeDiamonds_15") ;
			fDB_ShockWave.SetActive ( freeDiamondsButton.interactable );
			_isFreeDiamondsIEnumRunning = false;
		}
		yield return null;
	}

	/// <summary>
	/// Each Buy_ method passes straight to the same-named method on ExtrasPurchasePanel; this panel
	/// keeps no purchase state of its own.
	/// </summary>
	public void Buy_TimeSlowers_Bundle_A () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_TimeSlowers_Bundle_A ();
	}

	public void Buy_TimeSlowers_Bundle_B () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_TimeSlowers_Bundle_B ();
	}

	public void Buy_TimeSlowers_Bundle_C () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_TimeSlowers_Bundle_C ();
	}

	public void Buy_TimeSlowers_Bundle_D () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_TimeSlowers_Bundle_D ();
	}
		
	public void Buy_PathShowers_Bundle_A () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_PathShowers_Bundle_A ();
	}

	public void Buy_PathShowers_Bundle_B () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_PathShowers_Bundle_B ();
	}

	public void Buy_PathShowers_Bundle_C () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_PathShowers_Bundle_C ();
	}

	public void Buy_PathShowers_Bundle_D () {
		Game_Manager.Instance.Controllers.ExtrasPurchasePanel.Buy_PathShowers_Bundle_D ();
	}

}
