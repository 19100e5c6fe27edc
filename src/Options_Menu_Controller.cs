/*
 * Slides a side options panel out on a toggle and back by itself three seconds later, and handles
 * the buttons inside it. Those buttons cover music and effects switches, Google sign-in, sharing,
 * and opening other panels through Game_Manager's controllers. Start records the panel's resting
 * anchored position, which every slide compares against to choose its direction. After sliding
 * out, Toggle_Panel starts Timed_Toggle, which calls Toggle_Menu again to slide back. Several
 * actions also log Firebase events and show toast messages.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;


public class Options_Menu_Controller : MonoBehaviour
{
	public RectTransform optionsPanelRecTrans;

	bool _isRunning = false;
    public Vector2 panelInitialAnchorPosition { get; private set; }
	
	Coroutine timedToggleCoroutine;
	
    void Start()
	{
		Game_Manager.Instance.Controllers._Options_Menu_Controller = this;

        // Captured once here, so the panel must be at rest when Start runs or every later
        // direction choice is offset.
        panelInitialAnchorPosition = optionsPanelRecTrans.anchoredPosition;

		if(Game_Manager.Instance._Sound_Manager.musicToggle) {
			musicBanningSign.SetActive(false);
		} else {
			musicBanningSign.SetActive(true);
		}

		if(Game_Manager.Instance._Sound_Manager.effectsToggle) {
			soundEffectsBanningSign.SetActive(false);
		} else {
			soundEffectsBanningSign.SetActive(true);
		}
		
		// Start only shows this sign when signed out; otherwise it keeps its scene default.
		if(PlayerPrefs.GetInt("_googleAccountSignedIn") == 0) {
			googlePlayGamesBanningSign.SetActive(true);
		}
    }

    
	
	public void Toggle_Menu()
	{
        if(Game_Manager.Instance.Controllers.ExtrasMenu._isExtrasControllerRunning) {
            return;
        }

		// Stopping the pending auto-close means a manual toggle is not followed by a second one
		// from the timer.
		if(timedToggleCoroutine != null) {
			StopCoroutine(timedToggleCoroutine);
		}
		StartCoroutine(Toggle_Panel());
	}
	
	IEnumerator Toggle_Panel()
	{
		// A toggle that arrives mid-slide is dropped, because a second run skips straight to the
		// final yield while _isRunning is set.
		if(!_isRunning) {
			_isRunning = true;

            float currentTime = 0f;
            float journeyTime = 0.25f;
			// The Vector3 converts to a Vector2 by dropping z, giving a 75-unit shift along x.
			Vector2 _anchorsShift = new Vector3(75, 0);
			
		    Vector2 startPosition = optionsPanelRecTrans.anchoredPosition;
            Vector2 endPosition;

            // Unity's Vector2 == tolerates tiny differences. At rest the panel slides 75 units
            // right; from anywhere else it returns to rest.
            if(optionsPanelRecTrans.anchoredPosition == panelInitialAnchorPosition) {
			    endPosition = startPosition + _anchorsShift;
            }
            else {
                endPosition = panelInitialAnchorPosition;
            }

			while(currentTime < journeyTime) {
				// Unscaled time keeps the slide at 0.25 s even at time scale 0. At 0.1 s, lerpT is
				// 0.4, and Lerp clamps values past 1.
				currentTime = currentTime + Time.unscaledDeltaTime;
                float lerpT = currentTime / journeyTime;
                optionsPanelRecTrans.anchoredPosition = Vector2.Lerp(startPosition, endPosition, lerpT);
				yield return null;
			}
		    // Sets the exact end point so the check below and the next rest comparison match.
		    optionsPanelRecTrans.anchoredPosition = endPosition;
			
			// The 3-second auto-close starts only after sliding out, not after sliding back.
			if(optionsPanelRecTrans.anchoredPosition == panelInitialAnchorPosition + _anchorsShift ) {
				Reset_Timed_Toggle();
			}
			
			_isRunning = false;
		}
		yield return null;
	}
	
	IEnumerator Timed_Toggle()
	{
		
		yield return new WaitForSecondsRealtime(3); // never use WaitForSeconds in a game related to time, because it uses the scaled time, so wait will wait for the time scale as well and so it will not return after 3 seconds. 
       	Toggle_Menu();                              // Use WaitForSecondsRealtime which uses the unscaled time, so it will wait for n seconds despite of the time scale.

		
		yield return null;
	}
	
	public void Reset_Timed_Toggle()
	{
		if(timedToggleCoroutine != null) {
			StopCoroutine(timedToggleCoroutine);
		}
		// Only one timer runs at a time: the old one is stopped before the new handle is stored.
		timedToggleCoroutine = StartCoroutine( Timed_Toggle() );
	}

    public GameObject musicBanningSign, soundEffectsBanningSign, googlePlayGamesBanningSign, fbBanningSign;
	
	public void Toggle_Music()
	{
		Game_Manager.Instance._Sound_Manager.Toggle_Music();

		// The sign follows the sound manager's state after toggling rather than flipping on its
		// own, so it stays in step with Toggle_Music.
		if(Game_Manager.Instance._Sound_Manager.musicToggle) {
            musicBanningSign.SetActive(false);
            Game_Manager.Instance.FirebaseManager.LogEvent("musicON");
            Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage("Music switched ON.");
        } else {
            musicBanningSign.SetActive(true);
            Game_Manager.Instance.FirebaseManager.LogEvent("musicOFF");
            Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage("Music switched OFF.");
        }
	}
	
	public void Toggle_SoundEffects()
	{
		Game_Manager.Instance._Sound_Manager.Toggle_SoundEffects();

		if(Game_Manager.Instance._Sound_Manager.effectsToggle) {
            soundEffectsBanningSign.SetActive(false);
            Game_Manager.Instance.FirebaseManager.LogEvent("sfxOn");
            Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage("Sfx switched On.");
        } else {
            soundEffectsBanningSign.SetActive(true);
            Game_Manager.Instance.FirebaseManager.LogEvent("sfxOFF");
            Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage("Sfx switched OFF.");
        }
	}

    bool _isSigningInOutRunning = false;
	public void Toggle_SignIn()
	{
		StartCoroutine(SigningInOut());
	}

	IEnumerator SigningInOut()
	{
        // Taps during the 2-second cooldown at the end are ignored.
        if(!_isSigningInOutRunning) {
            _isSigningInOutRunning = true;
            // While authentication is pending nothing changes, and the guard is cleared at once so
            // a later tap can try again.
            if(Game_Manager.Instance.mWaitingForAuth) {
                Game_Manager.Instance.DebugLog("OptionsMenuController : \nToggleSignInOut \nWaitingForAuth...");
                _isSigningInOutRunning = false;
                yield break;
            }

			if(!Social.localUser.authenticated) {
                Game_Manager.Instance.FirebaseManager.LogEvent("google_signIn");
                Game_Manager.Instance.GPGManager.SignIn("null");

                // LoadGoogleFileEscaped is stored as 0 on sign-in and 1 on sign-out, and saved
                // immediately.
                PlayerPrefs.SetInt( "LoadGoogleFileEscaped", 0);
                PlayerPrefs.Save();
            }
            else {
                Game_Manager.Instance.FirebaseManager.LogEvent("google_signOut");
                Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage("Signed out.");
                Game_Manager.Instance.DebugLog("------------------------------------- trying to sign out");
                Game_Manager.Instance.GPGManager.SignOut();

                PlayerPrefs.SetInt( "LoadGoogleFileEscaped", 1);
                PlayerPrefs.Save();
            }
            yield return new WaitForSecondsRealtime(2);
            _isSigningInOutRunning = false;
        }
        yield return null;
    }
	
	public void ShowLeaderboard()
	{
		Game_Manager.Instance.GPGManager.GooglePlayGames_ShowLeaderboard();
	}
	
	public void ShowAchievements()
	{
		Game_Manager.Instance.GPGManager.GooglePlayGames_ShowAchievements();
	}
	
	public void SaveGame()
	{
		
	}
	
	public void LoadCloud()
	{
		
	}
	
	public void ShareTheGame()
	{
	    StartCoroutine(ShareAndroidText() );
	}
	
	IEnumerator ShareAndroidText()
	{
        string shareUrl = Data_Vault.ServerDetails.share_AndroidUrl;
        string subject = "The Egg";
        string body = "This game is amazing, please give it a try. " + shareUrl;

	    // The Android share intent is built after the frame ends. Any Java exception is caught and
	    // logged, and the Firebase event is logged only if startActivity succeeded.
	    yield return new WaitForEndOfFrame();
	    try {
		    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		    intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		    // Wraps the send intent in a system chooser titled "Share Via", so the player picks
		    // the app to share with.
		    AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		    currentActivity.Call("startActivity", chooser);
            Game_Manager.Instance.DebugLog("Options_Menu : \nLog Firebase Share Event.");
            Game_Manager.Instance.FirebaseManager.LogEvent("shareTheGame");
        } catch(Exception e) {
            Game_Manager.Instance.DebugLog("Options_Menu : \nSharing The Game. \nError : " + e.ToString() );
        }
	}

    bool _isFBLoginInOutRunning = false;
	public void FB_LoginToggle()
	{
		StartCoroutine( FB_LoginInOut());
	}
	
	IEnumerator FB_LoginInOut()
	{
        yield return null;
	}

	
	
	
	public void Support_Action()
	{
	    // Each panel action opens its panel through Game_Manager's controllers first, then logs
	    // the event and screen name.
	    Game_Manager.Instance.Controllers.SupportPanel.Activate();
        Game_Manager.Instance.FirebaseManager.LogEvent("interactiveSupport");
        Game_Manager.Instance.FirebaseManager.SetScreenName("interactiveSupport");
    }
	
	public void Credit_Action()
	{
	    Game_Manager.Instance.Controllers.CreditPanel.Activate();
        Game_Manager.Instance.FirebaseManager.LogEvent("gameCredits");
        Game_Manager.Instance.FirebaseManager.SetScreenName("gameCredits");
    }
	
	public void PlayerInfo_Action()
	{
		Game_Manager.Instance.Controllers._PlayerInformation_Panel_Controller.Activate();
        Game_Manager.Instance.FirebaseManager.LogEvent("playerInfo");
        Game_Manager.Instance.FirebaseManager.SetScreenName("playerInfo");
    }
	
	public void GetRankings_Action()
	{
		Game_Manager.Instance.Controllers._Ranking_Panel_Controller.Activate();

        Game_Manager.Instance.FirebaseManager.LogEvent("scoreRankings");
        Game_Manager.Instance.FirebaseManager.SetScreenName("scoreRankings");
	}
	
	public void Exit_Action()
	{
		Game_Manager.Instance.Controllers.ExitGamePanel.Activate();
	}
	
}
