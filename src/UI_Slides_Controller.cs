/*
 * Fades a list of intro slides in one at a time. Awake hides every slide and sets its alpha to
 * zero. Each run of the Change_Slides coroutine then fades out the slide shown last, deactivates
 * it, fades in the next slide and advances nextSlide. Each fade takes half of fadeTime, so one
 * step lasts fadeTime. While a step is in progress, _isRunning_2 makes any other call do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Slides_Controller : MonoBehaviour {

	public GameObject[] Introduction_Slides;

	private int _numOfSlides;

	bool _isRunning = false;

	bool _isRunning_2;

	/// <summary>
	/// Index of the slide the next Change_Slides call will fade in; the slide before it is the one
	/// on screen.
	/// </summary>
	int nextSlide;



	// Use this for initialization
	void Awake () {
		PrepareSlides ();
	}
	
	void Start () {
		_numOfSlides = Introduction_Slides.Length;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator Change_Slides(float fadeTime){

		if (nextSlide > Introduction_Slides.Length) {
			_isRunning_2 = false;
			yield break;
		}

		// A call made while another step is still fading returns at once; it is not queued.
		if (!_isRunning_2) {
			
			_isRunning_2 = true;

			if (nextSlide > 0) {
			
				CanvasGroup previousSlideCanvasGroup = Introduction_Slides [nextSlide - 1].GetComponent<CanvasGroup>();

				float p_currentLerpTime;
				float p_Journey_Time;
				float p_startAlpha = previousSlideCanvasGroup.alpha;
				float p_endAlpha = 0f;
				 
				// Example: a fadeTime of 2 gives 1 second to fade the old slide out and 1 second
				// to fade the new one in.
				p_Journey_Time = fadeTime/2f;
				p_currentLerpTime = 0f;

				while(p_currentLerpTime < p_Journey_Time ){
					
					p_currentLerpTime = p_currentLerpTime + Time.deltaTime;
					float _lerpT = p_currentLerpTime / p_Journey_Time;

					previousSlideCanvasGroup.alpha = Mathf.Lerp (p_startAlpha, p_endAlpha, _lerpT);

					yield return null;
				}


				// Sets the exact end value even when the loop never runs, as with a fadeTime of
				// zero.
				previousSlideCanvasGroup.alpha = p_endAlpha;

				Introduction_Slides [nextSlide - 1].SetActive(false);

			}
			
			// no need to show a slide after looping the slides

			if (nextSlide == Introduction_Slides.Length) {
				_isRunning_2 = false;
				yield break;
			}
			

			CanvasGroup tempCanvasGroup = Introduction_Slides [nextSlide].GetComponent<CanvasGroup>();
			
			// The slide is activated before its fade so that its alpha, set to zero by
			// PrepareSlides, becomes visible as it rises.
			Introduction_Slides [nextSlide].SetActive(true);
			
			float currentLerpTime;
			float Journey_Time;
			float startAlpha = tempCanvasGroup.alpha;
			float endAlpha = 1f;
			

			Journey_Time = fadeTime/2f;
			currentLerpTime = 0f;
			
			while(currentLerpTime < Journey_Time ){
				
				currentLerpTime = currentLerpTime + Time.deltaTime;
				float _lerpT = currentLerpTime / Journey_Time;

				tempCanvasGroup.alpha = Mathf.Lerp (startAlpha, endAlpha, _lerpT);

				yield return null;
			}


			tempCanvasGroup.alpha = endAlpha;

			// Advanced only after the fade-in completes, so the next call fades out this slide.
			nextSlide = nextSlide + 1;

			_isRunning_2 = false;

		}

		yield return null;
	}


	void PrepareSlides(){

		nextSlide = 0;

		for(int a=0; a<Introduction_Slides.Length; a=a+1){
			Introduction_Slides [a].SetActive (false);
			
			// Every slide must carry a CanvasGroup, because both fades read and write its alpha.
			CanvasGroup tempCanvasGroup = Introduction_Slides [a].GetComponent<CanvasGroup> ();
			tempCanvasGroup.alpha = 0f;
		}

	}


}
