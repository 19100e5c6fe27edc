/*
 * Fades a UI object's CanvasGroup once after StartDelay, over FadeTime seconds. FadeDirection In
 * starts at alpha 0 and rises to 1; Out starts at 1 and falls to 0. The object stays afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fade_UI_Object : MonoBehaviour
{
    public enum Type
    {
        In,
        Out
    };

    public Type FadeDirection = Type.Out;
    public float StartDelay = 0;
    public float FadeTime = 2;
    private bool _isRunning;
    private CanvasGroup _CanvasGroup;


    private void Start()
    {
        _CanvasGroup = GetComponent<CanvasGroup>();

        if (_CanvasGroup == null)
        {
            gameObject.AddComponent<CanvasGroup>();
            _CanvasGroup = GetComponent<CanvasGroup>();
        }

        // Interactable is turned off, and nothing here turns it back on.
        _CanvasGroup.interactable = false;

        if (FadeDirection == Type.In)
        {
            _CanvasGroup.alpha = 0;
        }
        else
        {
            _CanvasGroup.alpha = 1;
        }

        StartCoroutine(Fade());
    }




    private IEnumerator Fade()
    {
        if (!_isRunning)
        {
            _isRunning = true;

            yield return new WaitForSeconds(StartDelay);

            float currentLerpTime = 0;
            // Read after the delay, so an alpha changed by other code during the wait becomes the
            // start value.
            float Initial_Alpha = _CanvasGroup.alpha;
            float Target_Alpha;
            if (FadeDirection == Type.Out)
            {
                Target_Alpha = 0;
            }
            else
            {
                Target_Alpha = 1;
            }




            // With FadeTime 2 and 0.5 s frames, an Out fade runs alpha through 0.75, 0.5, 0.25 and
            // then 0.
            while (currentLerpTime < FadeTime)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / FadeTime;

                var Temp_Value = Mathf.Lerp(Initial_Alpha, Target_Alpha, _lerpT);

                _CanvasGroup.alpha = Temp_Value;

                yield return null;
            }
            _CanvasGroup.alpha = Target_Alpha;


            _isRunning = false;
        }

        yield return null;

    }
}
