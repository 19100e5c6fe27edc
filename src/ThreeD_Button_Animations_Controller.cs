/*
 * Gives a 3D button press and release feedback by scaling it against the size it had in Awake. A
 * press shrinks it to 95%. A release runs a bounce: up to 110% over 0.1 s, down to 95% over 0.2 s,
 * then back to 100% over 0.2 s. With autoAddTrigger set, Start hooks both methods to pointer
 * events on an EventTrigger. _isReleasing blocks presses and new bounces while one runs. OnDisable
 * cancels the bounce and restores the size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ThreeD_Button_Animations_Controller : MonoBehaviour {

    /// <summary>
    /// The reference size for every scale. It is read in Awake so the first press already has it.
    /// </summary>
    private Vector3 InitialScale;
    private bool _isReleasing = false;
    private float Scale_Factor;
    public bool autoAddTrigger;

    void Awake () {
        InitialScale = gameObject.transform.localScale;
    }
	
	void Start () 
    {
        if(autoAddTrigger)
        {
            // Reuses an existing EventTrigger and appends entries to it, so entries already there
            // keep working. Start runs once, so the entries are not added twice.
            EventTrigger trigger = GetComponent<EventTrigger>();
            if(trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry PointerDown = new EventTrigger.Entry();
            PointerDown.eventID = EventTriggerType.PointerDown;
            PointerDown.callback.AddListener((eventData) => { Press_Animation(); });
            trigger.triggers.Add(PointerDown);

            EventTrigger.Entry PointerUp = new EventTrigger.Entry();
            PointerUp.eventID = EventTriggerType.PointerUp;
            PointerUp.callback.AddListener((eventData) => { Release_Animation(); });
            trigger.triggers.Add(PointerUp);
        }
	}

    public void Press_Animation()
    {
        // Ignored during the bounce, so a press cannot cut into the animation.
        if(!_isReleasing)
        {
            Scale_Factor = 0.95f;
            gameObject.transform.localScale = InitialScale * Scale_Factor;
        }
    }

    public void Release_Animation()
    {
        // Each release starts a coroutine. One started while a bounce is running returns at once
        // because of the guard.
        StartCoroutine(Release_Coroutine());
    }

    private void OnDisable()
    {
        // A stopped coroutine never clears _isReleasing, so it is cleared here. Without that,
        // every later press and release would be ignored.
        StopAllCoroutines();
        _isReleasing = false;
        gameObject.transform.localScale = InitialScale;
    }

    IEnumerator Release_Coroutine()
    {
        if(!_isReleasing)
        {
            _isReleasing = true;
            float currentLerpTime = 0f;
            float Journey_Time = 0.1f;

            // The bounce starts from the current scale, normally the 95% left by a press.
            Vector3 _startScale = gameObject.transform.localScale;
            Vector3 _endScale = InitialScale * 1.1f;

            while(currentLerpTime < Journey_Time)
            {
                // At 60 frames per second this phase takes about 6 frames. The last step can
                // overshoot 1, so the end scale is also set exactly after the loop.
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;
                Vector3 tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
                gameObject.transform.localScale = tempScale;
                yield return null;
            }

            gameObject.transform.localScale = _endScale;

            currentLerpTime = 0f;
            Journey_Time = 0.2f;

            _startScale = _endScale;
            _endScale = InitialScale * 0.95f;

            while(currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;
                Vector3 tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
                gameObject.transform.localScale = tempScale;
                yield return null;
            }

            gameObject.transform.localScale = _endScale;

            currentLerpTime = 0f;
            Journey_Time = 0.2f;

            _startScale = _endScale;
            _endScale = InitialScale;

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;
                Vector3 tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
                gameObject.transform.localScale = tempScale;
                yield return null;
            }

            gameObject.transform.localScale = _endScale;

            _isReleasing = false;


        }
    }
}
