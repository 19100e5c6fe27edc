/*
 * Runs the on-screen countdown for one power-up item. Initiate reads the item's duration from
 * Data_Vault.Constants and prints it as minutes:seconds. Run then activates the matching effect in
 * Level_Controller._Extras_Manager, counts the display down once per grow-and-shrink cycle of
 * Digital_Timer, and deactivates the effect when the count ends. Initiate must run before Run,
 * because Run loops over _effectTimeInSeconds, which only Initiate sets; left at 0, the loop is
 * skipped and the effect is switched off at once. Only the item names "TimeSlower" and
 * "PathShower" get an effect and a duration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Extras_Item_Controller : MonoBehaviour
{
    public GameObject Digital_Timer;
    public UnityEngine.UI.Text Timer_Text;
    public UnityEngine.UI.Text _Pulse_Text_Prefab;
    public string ItemName;

    /// <summary>
    /// The remaining time is split into the displayed minutes and seconds, so 75 seconds gives 1
    /// and 15, shown as "1:15".
    /// </summary>
    private int _seconds, _minutes;
    private int _effectTimeInSeconds;
    /// <summary>
    /// _isRunning stops a second Run call from starting another countdown while one is active, and
    /// _isPulsing does the same for Pulse.
    /// </summary>
    bool _isRunning, _isPulsing;

    public IEnumerator Run()
    {
        // A call made while a countdown is running skips straight to the final yield and changes
        // nothing.
        if(_isRunning == false)
        {
            _isRunning = true;
            if (ItemName == "TimeSlower")
                Level_Controller._Extras_Manager.Time_Slowers.Activate();
            else if (ItemName == "PathShower")
                Level_Controller._Extras_Manager.Path_Showers.Activate();

            // Each pass is one displayed second, and the text drops by one between the grow and
            // shrink halves. With 90 seconds, the first pass shows "1:29" and the last shows
            // "0:00".
            for (int i = 1; i <= _effectTimeInSeconds; i++)
            {
                // These waits hold the countdown while the master timer is off or any dialog is
                // open, so that time is not counted against the effect.
                while (Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled == false)
                    yield return null;

                while (Game_Manager.Instance.ActiveDialogsList.Count > 0)
                    yield return null;
           
                
                // The animation uses unscaledDeltaTime, so each half takes half a real second no
                // matter how Time.timeScale is set.
                float _currentLerpTime = 0f;
                float _Journey_Time = .5f;
                float Target_Scale = 1.25f;
                float Temp_Value;
                while (_currentLerpTime < _Journey_Time)
                {
                    _currentLerpTime += Time.unscaledDeltaTime;
                    var _lerpT = _currentLerpTime / _Journey_Time;
                    Temp_Value = Mathf.Lerp(1, Target_Scale, _lerpT);
                    Digital_Timer.transform.localScale = new Vector3(Temp_Value, Temp_Value, 1);

                    yield return null;
                }
                Digital_Timer.transform.localScale = new Vector3(Target_Scale, Target_Scale, 1);

                var _tempTimeInSeconds = _effectTimeInSeconds - i;
                _minutes = _tempTimeInSeconds / 60;
                _seconds = _tempTimeInSeconds % 60;
                Timer_Text.text = _minutes + ":" + _seconds.ToString("00");

                _currentLerpTime = 0f;
                _Journey_Time = .5f;
                Target_Scale = 1f;
                while (_currentLerpTime < _Journey_Time)
                {
                    _currentLerpTime += Time.unscaledDeltaTime;
                    var _lerpT = _currentLerpTime / _Journey_Time;
                    Temp_Value = Mathf.Lerp(1.25f, Target_Scale, _lerpT);
                    Digital_Timer.transform.localScale = new Vector3(Temp_Value, Temp_Value, 1);

                    yield return null;
                }
                Digital_Timer.transform.localScale = new Vector3(Target_Scale, Target_Scale, 1);
            }

            // The effect is switched off only after every pass has finished, so pauses in the
            // waits above lengthen it in real time.
            if (ItemName == "TimeSlower")
                Level_Controller._Extras_Manager.Time_Slowers.De_Activate();
            else if (ItemName == "PathShower")
                Level_Controller._Extras_Manager.Path_Showers.De_Activate();

            _isRunning = false;
        }
        yield return null;
    }

    public void Initiate()
    {
        if (ItemName == "TimeSlower")
        {
            // int.Parse throws if the constant is not a whole number, and then neither text is
            // set.
            _effectTimeInSeconds = int.Parse(Data_Vault.Constants.Extras_TimeSlower_EffectDuration);
            _minutes = _effectTimeInSeconds / 60;
            _seconds = _effectTimeInSeconds % 60;
            Timer_Text.text = _minutes + ":" + _seconds.ToString("00");
            _Pulse_Text_Prefab.text = _minutes + ":" + _seconds.ToString("00");
        }
        else if (ItemName == "PathShower")
        {
            _effectTimeInSeconds = int.Parse(Data_Vault.Constants.Extras_PathShower_EffectDuration);
            _minutes = _effectTimeInSeconds / 60;
            _seconds = _effectTimeInSeconds % 60;
            Timer_Text.text = _minutes + ":" + _seconds.ToString("00");
            _Pulse_Text_Prefab.text = _minutes + ":" + _seconds.ToString("00");
        }
        else
        {
            Debug.LogError("ItemName not recognized, please check !");
            // Debug.Break pauses the editor so an unknown ItemName is noticed at once.
            Debug.Break();
        }
    }

    /// <summary>
    /// Spawns a copy of _Pulse_Text_Prefab under this object that grows from 1 to 3 times its scale
    /// while fading to transparent over half a second. The clone is left in place afterwards.
    /// </summary>
    IEnumerator Pulse(int i, float _effectTime)
    {
        if (_isPulsing == false)
        {
            _isPulsing = true;
            Text Pulse_Text_Clone = Instantiate(_Pulse_Text_Prefab);
            Pulse_Text_Clone.transform.SetParent(transform);
            Pulse_Text_Clone.transform.position = _Pulse_Text_Prefab.transform.position;
            Pulse_Text_Clone.transform.rotation = _Pulse_Text_Prefab.transform.rotation;
            Pulse_Text_Clone.transform.localScale = _Pulse_Text_Prefab.transform.localScale;
            Pulse_Text_Clone.gameObject.SetActive(true);
            Pulse_Text_Clone.text = "00:" + (_effectTime - i);

            float _currentLerpTime = 0f;
            float _Journey_Time = .5f;
            float Target_Scale = 3f;
            Pulse_Text_Clone.CrossFadeAlpha(0f, _Journey_Time, false);
            while (_currentLerpTime < _Journey_Time)
            {
                // Dividing by timeScale turns the scaled delta back into real time, so the pulse
                // lasts about half a real second whatever the time scale. At a scale of 0, the
                // division is skipped.
                if (Time.timeScale > 0)
                    _currentLerpTime += Time.deltaTime / Time.timeScale;
                else
                    _currentLerpTime += Time.deltaTime;

                var _lerpT = _currentLerpTime / _Journey_Time;
                var Temp_Value = Mathf.Lerp(1, Target_Scale, _lerpT);
                Pulse_Text_Clone.transform.localScale = new Vector3(Temp_Value, Temp_Value, 1);

                yield return null;
            }
            Pulse_Text_Clone.transform.localScale = new Vector3(Target_Scale, Target_Scale, 1);

            _isPulsing = false;
        }
        
        yield return null;
    }
}
