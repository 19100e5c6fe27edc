/*
 * Runs help slides that fade through each slide's CanvasGroup, by two separate routes.
 * PrepareSlides hides every slide and resets nextSlide, after which each Change_Slides call fades
 * out the previous slide and fades in the next one, each taking half of fadeTime. PlaySlide
 * instead jumps to any slide, first fading out the slide recorded in is_there_a_slide and
 * activeSlideNumber. The guard flags make an overlapping call end at once without effect, and
 * callers must run these methods with StartCoroutine.
 */
using UnityEngine;
using System.Collections;





public class UI_Help_Messages_Controller : MonoBehaviour {
	public GameObject[] helpMessages;
	int _numOfSlides;
	bool _isRunning;
    bool _isRunning_2;
	// Animation variables
	int nextSlide;
	bool _isPlayingSlide;
	bool _isFadingSlide;
	bool is_there_a_slide;
	int activeSlideNumber;

	// Use this for initialization
	void Awake () {
        

    } // Awake



    void Start()
    {
        

        _numOfSlides = helpMessages.Length;
    }

    // Update is called once per frame
    void Update () {
   

	} // Update


// Animations
 
	public IEnumerator Change_Slides(float fadeTime) {
		// Example with 3 slides: the calls fade in slide 0, then 0→1 and 1→2, and the fourth call
		// fades out slide 2 and leaves nextSlide at 3.
		if (nextSlide > helpMessages.Length) {
            _isRunning_2 = false;
            yield break;
		} // if

        if (!_isRunning_2) {
            _isRunning_2 = true;
            if (nextSlide > 0) {
			
			// Slide nextSlide - 1 is the one shown by the previous call, so it is faded out first.
			CanvasGroup previousSlideCanvasGroup = helpMessages[nextSlide - 1].GetComponent<CanvasGroup>();



            float p_currentLerpTime = 0.0f;
            float p_Journey_Time = fadeTime / 2.0f;
            float p_startAlpha = previousSlideCanvasGroup.alpha;
            float p_endAlpha = 0.0f;
            while (p_currentLerpTime < p_Journey_Time)
            {
                p_currentLerpTime += Time.deltaTime;

                float _lerpT = p_currentLerpTime / p_Journey_Time;
                previousSlideCanvasGroup.alpha = Mathf.Lerp(p_startAlpha, p_endAlpha, _lerpT);
                yield return null;
            } // while 
            previousSlideCanvasGroup.alpha = p_endAlpha;

            helpMessages[nextSlide - 1].SetActive(false);
            } // if

            // After the last slide has faded out there is nothing to show, so the method exits
            // without incrementing nextSlide.
            if (nextSlide == helpMessages.Length) {
                _isRunning_2 = false;
			    yield break;
		    } // if

            CanvasGroup tempCanvasGroup = helpMessages[nextSlide].GetComponent<CanvasGroup>();
            // The slide is activated before the fade because an inactive object stays invisible
            // whatever its alpha is.
            helpMessages[nextSlide].SetActive(true);
		
            float currentLerpTime = 0.0f;
            float Journey_Time = fadeTime / 2.0f;
            float startAlpha = tempCanvasGroup.alpha;
            float endAlpha = 1.0f;
            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;

                float _lerpT = currentLerpTime / Journey_Time;
                tempCanvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, _lerpT);
                yield return null;
            } // while 
            tempCanvasGroup.alpha = endAlpha;
		// nextSlide advances only after the fade-in has completed.
		nextSlide++;
            
            _isRunning_2 = false;
        } // if

		yield return null;
	} // Change_Slides


	public void PrepareSlides() {
		nextSlide = 0;
		for (int i = 0; i < helpMessages.Length; i++) {

			CanvasGroup tempCanvasGroup = helpMessages[i].GetComponent<CanvasGroup>();
			// Zero alpha makes every later fade-in start from invisible, and each slide must have
			// a CanvasGroup.
			tempCanvasGroup.alpha = 0.0f;
            helpMessages[i].SetActive(false);
		} // for
	} // PrepareSlides

	public IEnumerator PlaySlide(int _slideNumber) {
		if (!_isPlayingSlide) {
			_isPlayingSlide = true;
			if (is_there_a_slide) {
				// Yielding on the inner coroutine makes the fade-in below wait until the fade-out
				// has finished.
				yield return StartCoroutine(FadeSlideCoroutine(activeSlideNumber, "Out", 0.5f));
			} // if
			yield return StartCoroutine(FadeSlideCoroutine(_slideNumber, "In", 0.5f));
			_isPlayingSlide = false;
		} // if
		yield return null;
	} // PlaySlide


	IEnumerator FadeSlideCoroutine(int _slideNumber, string _direction, float fadeDuration) { 
		// While another fade is running, this returns at once without touching any slide or state,
		// so PlaySlide then moves straight on.
		if (!_isFadingSlide) {
			_isFadingSlide = true;
			float currentLerpTime = 0.0f;
			float Journey_Time = fadeDuration;
			CanvasGroup tempCanvas = helpMessages[_slideNumber].GetComponent<CanvasGroup>();
			float startAlpha = tempCanvas.alpha;
			float endAlpha;
			
			if (_direction == "In") {
				endAlpha = 1.0f;
				tempCanvas.gameObject.SetActive(true);
			} // if
			else {
				endAlpha = 0.0f;
			} // else

			while (currentLerpTime < Journey_Time)
			{ 
				currentLerpTime += Time.deltaTime;

				float _lerpT = currentLerpTime / Journey_Time;
				tempCanvas.alpha = Mathf.Lerp(startAlpha, endAlpha, _lerpT);
				yield return null;
			} // while 
			tempCanvas.alpha = endAlpha;

			if (_direction == "In") {
				is_there_a_slide = true;
				activeSlideNumber = _slideNumber;
			} // if
			if (_direction == "Out") {
				is_there_a_slide = false;
				// The slide is deactivated only after its alpha has reached 0, so it never
				// vanishes abruptly.
				tempCanvas.gameObject.SetActive(false);
			} // if

			_isFadingSlide = false;
		} // if
		yield return null;
	} // FadeSlideCoroutine 




} // UI_Help_Messages_Controller
