/*
 * Runs a slideshow guide. Activate hides every slide, shows the Content object and fades its
 * CanvasGroup in over one second. When that fade-in ends it calls Next_Action itself, so the first
 * slide appears without input. Each later Next_Action fades the current slide out and the next one
 * in, half a second each. After the last slide, Deactivate fades the whole guide out, clears the
 * manager's startupGuideSwitch and may schedule a cloud sign-in. _isRunning and _isRunning_2 stop
 * overlapping guide fades and slide changes from running at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartupGuide_Controller : MonoBehaviour {

	public GameObject[] slides;
	public Text playerName;

	int _numOfSlides;
	CanvasGroup _canvasGroup;
	bool _isRunning;

	GameObject _content;

	// Functions and Methods -------------------------------------------------------------------------------------

	void Awake () {
		// Content must be found before the CanvasGroup lookup below; every guide fade acts on that
		// child's CanvasGroup, not on this object.
		_content = Game_Manager.Instance.getChildGameObject (gameObject, "Content");
		RegisterPanel ();
		_canvasGroup = _content.GetComponent<CanvasGroup>();
	}

	void RegisterPanel () {
		Game_Manager.Instance.Controllers.StartupGuide = this;
	}

	void OnDisable () {
		_isActive = false;
	}

	// Use this for initialization
	void Start () {
		_numOfSlides = slides.Length;
		// nextSlide is the index of the slide the next Change_Slides will show; it is set to zero
		// here in Start and not in Activate.
		nextSlide = 0;
	}

	// Update is called once per frame
	void Update () {

	}

	public void Activate () {
		Prepare_Slides ();
		_content.gameObject.SetActive (true);
		// Places the guide second-to-last among its siblings: with 6 siblings it goes to index 4,
		// so the last child is still drawn above it.
		transform.SetSiblingIndex (transform.parent.childCount - 1 - 1);
		StartCoroutine (Fade_Guide ("In"));
		_isActive = true;
	}

	public void Next_Action () {
		StartCoroutine (Change_Slides ());
	}

	IEnumerator Fade_Guide (string direction) {

		if (!_isRunning) {
			_isRunning = true;

			float currentLerpTime = 0;
			float Journey_Time = 1;
			float startAlpha = _canvasGroup.alpha;
			float endAlpha;

			if (direction == "In") {
				endAlpha = 1;
			} else {
				endAlpha = 0;
			}

			// Mathf.Lerp clamps t to 1, so a frame that passes the one-second mark lands on
			// endAlpha; the assignment after the loop sets the exact value.
			while (currentLerpTime < Journey_Time) {
				currentLerpTime += Time.deltaTime;
				float _lerpT = currentLerpTime / Journey_Time;
				_canvasGroup.alpha = Mathf.Lerp (startAlpha, endAlpha, _lerpT);
				yield return null;
			}

			_canvasGroup.alpha = endAlpha;

			// The fade-in leads straight into the first slide, and this call happens before
			// _isRunning is cleared.
			if (direction == "In") {
				Next_Action ();
			}
			if (direction == "Out" ) {
				_content.gameObject.SetActive (false);
				_isActive = false;
			}
			
			_isRunning = false;
		}

		yield return null;
	}

	bool _isRunning_2;

	int nextSlide;
	IEnumerator Change_Slides () {

		if (nextSlide > slides.Length) {
			_isRunning_2 = false;
			yield break;
		}

		if (!_isRunning_2) {
			_isRunning_2 = true;

			// With nextSlide 0 no slide is showing yet, so only the fade-in below runs; otherwise
			// slide nextSlide - 1 fades out and is disabled first.
			if (nextSlide > 0) {
				CanvasGroup previousSlideCanvasGroup = slides [nextSlide - 1].GetComponent<CanvasGroup> ();

				float currentLerpTime = 0;
				float Journey_Time = 0.5f;
				float startAlpha = previousSlideCanvasGroup.alpha;
				float endAlpha = 0;

				while (currentLerpTime < Journey_Time) {
					currentLerpTime += Time.deltaTime;
					float _lerpT = currentLerpTime / Journey_Time;
					previousSlideCanvasGroup.alpha = Mathf.Lerp (startAlpha, endAlpha, _lerpT);
					yield return null;
				}

				previousSlideCanvasGroup.alpha = endAlpha;
				slides [nextSlide - 1].SetActive (false);

			}

			// With 3 slides, calls at nextSlide 0, 1 and 2 show slides 0 to 2; the fourth call
			// (nextSlide 3) only fades slide 2 out and ends the guide, leaving nextSlide at 3.
			if (nextSlide == slides.Length) {
				Deactivate ();
				_isRunning_2 = false;
				yield break;
			}

			CanvasGroup tempCanvasGroup = slides [nextSlide].GetComponent<CanvasGroup> ();
			slides [nextSlide].SetActive (true);

			float currentLerpTime2 = 0;
			float Journey_Time2 = 0.5f;
			float startAlpha2 = tempCanvasGroup.alpha;
			float endAlpha2 = 1;

			while (currentLerpTime2 < Journey_Time2) {
				currentLerpTime2 += Time.deltaTime;
				float _lerpT2 = currentLerpTime2 / Journey_Time2;
				tempCanvasGroup.alpha = Mathf.Lerp (startAlpha2, endAlpha2, _lerpT2);
				yield return null;
			}

			tempCanvasGroup.alpha = endAlpha2;

			// Advanced only after a full fade-in, so a call turned away by _isRunning_2 does not
			// skip a slide.
			nextSlide++;

			_isRunning_2 = false;
		}

		yield return null;
	}

	void Deactivate () {
		Game_Manager.Instance.startupGuideSwitch = false;
		StartCoroutine (Fade_Guide ("Out"));

		_isActive = false;

		Game_Manager.Instance.DebugLog ("Startup Guide. \nGuide ended - trying to load from cloud now...");

		// Sign-in is scheduled only when there is a file link to load, the saved
		// LoadGoogleFileEscaped value is not 1 (GetInt gives 0 when unset) and the user is not
		// authenticated; Invoke calls SignIn by name three seconds later.
		if (Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad ()) {

			if (PlayerPrefs.GetInt ("LoadGoogleFileEscaped") == 1) return;

			if (Social.localUser.authenticated) return;

			Invoke ("SignIn", 3);

		}
	
	}

	void SignIn () {
		Game_Manager.Instance.DebugLog ("StartupGuide : \nSigning-In...");
		Game_Manager.Instance.GPGManager.SignIn ("null");
	}

	internal bool _isActive;

	void Prepare_Slides () {
		Game_Manager.Instance.DebugLog ("------------####------------- new player name is : " + Data_Vault.PlayerName);
		playerName.text = Data_Vault.PlayerName;

		// Hiding every slide and zeroing its alpha here makes each Change_Slides fade-in start
		// from 0.
		_canvasGroup.alpha = 0;
		for (int i = 0; i < slides.Length; i++) {
			slides [i].SetActive (false);
			CanvasGroup _tempCanvasGroup = slides [i].GetComponent<CanvasGroup> ();
			_tempCanvasGroup.alpha = 0;
		}
	}
}
