/*
 * Shows a UI object once and then removes it. Start ensures a CanvasGroup exists and makes it
 * non-interactable and invisible. Fade then waits StartDelay and raises alpha to 1 over
 * FadeInDuration. It holds for StillTime, lowers alpha to 0 over FadeOutDuration, and destroys the
 * GameObject one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fade_In_Out_UI_Object : MonoBehaviour
{
    public float StartDelay = 0;
    public float FadeInDuration = 1;
    public float StillTime = 2;
    public float FadeOutDuration = 1;

    private bool _isRunning;
    private CanvasGroup _CanvasGroup;

    // Start is called before the first frame update
    void Start()
    {

        _CanvasGroup = GetComponent<CanvasGroup>();

        // Adds a CanvasGroup when the object has none, since alpha is driven only through it.
        if (_CanvasGroup == null)
        {
            gameObject.AddComponent<CanvasGroup>();
            _CanvasGroup = GetComponent<CanvasGroup>();
        }

        _CanvasGroup.interactable = false;
        _CanvasGroup.alpha = 0;

        StartCoroutine(Fade());
    }


    private IEnumerator Fade()
    {
        if (!_isRunning)
        {
            _isRunning = true;

            yield return new WaitForSeconds(StartDelay);

            float currentLerpTime = 0;
            float Initial_Alpha;
            float Target_Alpha;
           


            Initial_Alpha = _CanvasGroup.alpha;
            Target_Alpha = 1.0f;
            // A zero duration skips the loop, and the alpha is set straight to the target below;
            // Mathf.Lerp clamps the last frame's overshoot.
            while (currentLerpTime < FadeInDuration)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / FadeInDuration;

                var Temp_Value = Mathf.Lerp(Initial_Alpha, Target_Alpha, _lerpT);

                _CanvasGroup.alpha = Temp_Value;

                yield return null;
            }
            _CanvasGroup.alpha = Target_Alpha;


            yield return new WaitForSeconds(StillTime);



            currentLerpTime = 0;

            // Read after StillTime, so the fade-out starts from whatever alpha the object has at
            // that moment.
            Initial_Alpha = _CanvasGroup.alpha;
            Target_Alpha = 0f;
            while (currentLerpTime < FadeOutDuration)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / FadeOutDuration;

                var Temp_Value = Mathf.Lerp(Initial_Alpha, Target_Alpha, _lerpT);

                _CanvasGroup.alpha = Temp_Value;

                yield return null;
            }
            _CanvasGroup.alpha = Target_Alpha;


            // Destroy is delayed one second past the end of the fade-out.
            Destroy(gameObject, 1);
            _isRunning = false;
        }

        yield return null;

    }
}
