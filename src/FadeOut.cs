/*
 * Fades the attached Renderer's material to transparent. Start grabs the Renderer and starts
 * FadingOut, which waits _StartDelay seconds and then lerps alpha from its current value to 0 over
 * _Duration, keeping the colour's RGB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    private bool _isRunning = false;
    private Renderer _Renderer;
    public float _Duration = 2;
    public float _StartDelay = 3;




    // Start is called before the first frame update
    void Start()
    {

        _Renderer = GetComponent<Renderer>();
        StartCoroutine(FadingOut());

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private IEnumerator FadingOut ()
    {
        if (!_isRunning)
        {
            _isRunning = true;

            yield return new WaitForSeconds(_StartDelay);

            float currentLerpTime = 0;
            float Journey_Time = _Duration;

            // Reading material makes Unity use a material instance for this renderer, so only this
            // object fades.
            Color Start_Color = _Renderer.material.color;
            Color End_Color = new Color (Start_Color.r, Start_Color.g, Start_Color.b, 0);

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                Color Temp_Color = Color.Lerp(Start_Color, End_Color, _lerpT);

                _Renderer.material.color = Temp_Color;

                yield return null;
            }

            // The object is not destroyed; it stays at alpha 0.
            _isRunning = false;

            yield return null;
        }






    }
}
