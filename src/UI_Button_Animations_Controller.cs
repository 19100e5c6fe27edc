/*
 * Gives a UI element a press-and-bounce feel. Press shrinks it to 95% of the scale captured in
 * Awake and hides its Shadow. Release shows the shadow again and starts a coroutine that grows the
 * element from 95% to 105% in 0.1 s and then settles it back to 100% in 0.2 s. _isRunning blocks
 * Press and a second bounce while one is playing. OnDisable stops the coroutine and restores
 * scale, shadow and flag, so the element never reappears shrunk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;







public class UI_Button_Animations_Controller : MonoBehaviour {
    Vector3 InitialScale;

  Shadow _Shadow;
    bool _isRunning;
    float Scale_Factor;

    void Awake() {
        // Captured once; every scale set below is a multiple of this value.
        InitialScale = transform.localScale;

      _Shadow = GetComponent<Shadow>();
    }

    void Update() {

  }



    public void Press() {
        if (!_isRunning) {
            Scale_Factor = 0.95f;
            transform.localScale = InitialScale * Scale_Factor;

          if (_Shadow != null) {
            _Shadow.enabled = false;
          }
        }
    } // Press

    public void Release() {
      if (_Shadow != null) {
          _Shadow.enabled = true;
        }
        StartCoroutine(Release_Coroutine());
    } // Release

    /// <summary>
    /// Stopping the coroutine mid-bounce would otherwise leave _isRunning true and block every
    /// later press.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();

        _isRunning = false;

        transform.localScale = InitialScale;

      if (_Shadow != null) {
        _Shadow.enabled = true;
      }
    } // OnDisable

    IEnumerator Release_Coroutine() {
        if (!_isRunning) {
            _isRunning = true;

        float currentLerpTime = 0.0f;
        float Journey_Time = 0.1f;
        Scale_Factor = 0.95f;
        float Target_Scale_Factor = 1.05f;
        Vector3 _startScale = InitialScale * Scale_Factor;
        Vector3 _endScale = InitialScale * Target_Scale_Factor;
        while (currentLerpTime < Journey_Time)
        { 
        // The unscaled step counts real time. For example, at timeScale 0.5 or 0 the 0.1 s phase
        // still lasts 0.1 s.
        currentLerpTime += Time.unscaledDeltaTime;
        float _lerpT = currentLerpTime / Journey_Time;
        Vector3 tempScale;
        tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
        transform.localScale = tempScale;
        yield return null;
        } // while 



        // Lerp clamps t to 1, so this snap only removes any shortfall left by the last frame.
        transform.localScale = _endScale;
        currentLerpTime = 0.0f;
        Journey_Time = 0.2f;
        _startScale = InitialScale * Target_Scale_Factor;
        _endScale = InitialScale;
        while (currentLerpTime < Journey_Time)
        { 
        currentLerpTime += Time.unscaledDeltaTime;
        float _lerpT = currentLerpTime / Journey_Time;
        Vector3 tempScale;
        tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
        transform.localScale = tempScale;

        yield return null;
        } // while
          transform.localScale = _endScale;
            _isRunning = false;
        } // if
    } // Release_Coroutine
} // class
