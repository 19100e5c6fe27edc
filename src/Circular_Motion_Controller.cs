/*
 * Rotates the object either continuously about a signed local axis, or as a timed swing of
 * Rotation_Degrees on one Euler axis, optionally ping-ponging back and forth. Start picks the
 * first direction sign and calls Reset_Rotation_Parameters, which captures the start rotation,
 * rebuilds the axis vector and zeroes the swing timer. FixedUpdate honours the dialog and
 * master-timer pause unless timeScaleIndependent is set, waits out startDelay, then either spins
 * or advances the swing along the chosen easing curve. In ping-pong mode each finished leg flips
 * the sign, runs Gimble_Lock_Correction and recaptures the current rotation as the next start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Circular_Motion_Controller : MonoBehaviour
{
    public float startDelay = 0;
    /// <summary>
    /// When true, elapsed time is divided by Time.timeScale so the motion runs at real-time speed,
    /// and the dialog and master-timer pauses are ignored.
    /// </summary>
    public bool timeScaleIndependent;
    Vector3 Rotation_Vector;
    public Values rotationAxis;
    public bool Circular_Motion = true;
    public float Rotation_Degrees = 45.0f;
    public float Speed = 100.0f;

    [SerializeField]
    public bool Ping_Pong = false;
    private bool Lock_1 = false;
    private float Ping_Pong_Direction = 1.0f;
    public float Pause = 0.0f;

    public float Journey_Time = 3.0f;

    Quaternion Add_Degrees;
    Quaternion Start_Rotation;
    Quaternion End_Rotation;
    Vector3 Temp_Eular_Angles;

    public enum Values
    {
        xPositive,
        yPositive,
        zPositive,
        xNegative,
        yNegative,
        zNegative
    }
    public enum Curves
    {
        Linear,
        Smooth_1,
        Smooth_2
    }

    private float currentLerpTime;
    private float tempTime;
    private bool Gimble_Lock_Detected = false;
    /// <summary>
    /// Direction multiplier for the swing, +1 or -1. It is set from the axis sign in Start and
    /// flipped after each ping-pong leg.
    /// </summary>
    private int Next_Sign = 1;

    public Curves motionCurve;

    void Start()
    {
        if (rotationAxis == Values.xNegative
            || rotationAxis == Values.yNegative
            || rotationAxis == Values.zNegative
            )
        {
            Next_Sign = -1;
        }

        Reset_Rotation_Parameters();
    }


    public void FixedUpdate()
    {
        if (!timeScaleIndependent)
        {
            if (Game_Manager.Instance.ActiveDialogsList.Count > 0)
            {
                return;
            }

            if (!Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled)
            {
                return;
            }
        }

        if (timeScaleIndependent)
        {
            // Example: with timeScale 0.5 and a scaled step of 0.01 s, 0.02 s is added.
            tempTime += Time.deltaTime/Time.timeScale;
        }
        else
        {
            tempTime += Time.deltaTime;
        }

        // tempTime keeps growing after the delay has passed, so the delay holds the motion back
        // only once, at the beginning.
        if (tempTime < startDelay)
        {
            return;
        }


        if (Circular_Motion)
        {
            if (timeScaleIndependent)
            {
                transform.Rotate(Rotation_Vector * Time.deltaTime / Time.timeScale * Speed);
            }
            else
            {
                transform.Rotate(Rotation_Vector * Time.deltaTime * Speed);
            }
            
        }
        else
        {
            if (timeScaleIndependent)
            {
                currentLerpTime += Time.deltaTime / Time.timeScale;
            }
            else
            {
                currentLerpTime += Time.deltaTime;
            }
                

            if (!Ping_Pong)
            {
                // Without ping-pong, the swing stops once Journey_Time is exceeded. The last
                // rotation applied is from the final frame at or before Journey_Time, so it can
                // end slightly short of Rotation_Degrees.
                if (currentLerpTime > Journey_Time)
                {
                    return;
                }
            }
            else
            {
                // At the end of a leg, the sign flips and Reset_Rotation_Parameters recaptures the
                // start from where the object now stands and zeroes currentLerpTime. The same
                // frame then continues with perc 0 in the new direction.
                if (currentLerpTime > Journey_Time)
                {
                    if (Next_Sign == 1)
                    {
                        Next_Sign = -1;
                    }
                    else
                    {
                        Next_Sign = 1;
                    }

                    // Example: a +45 degree swing on x that started at 0 and ended near 45 starts
                    // its next leg there, with sign -1, heading back towards 0.
                    Next_Sign = Gimble_Lock_Correction(rotationAxis, Start_Rotation, Next_Sign);

                    Reset_Rotation_Parameters();
                }
            }

            // perc runs from 0 to 1 across Journey_Time. Example: 1.5 s into a 3 s journey gives
            // 0.5.
            float perc = currentLerpTime / Journey_Time;

            if (motionCurve == Curves.Linear)
            {
                perc *= 1.0f;
            }
            else if (motionCurve == Curves.Smooth_1)
            {
                // Smoothstep eases in at both ends. Example: 0.5 stays 0.5, while 0.25 becomes
                // 0.15625.
                perc = perc * perc * (3f - 2f * perc);
            }
            else if (motionCurve == Curves.Smooth_2)
            {
                // Smootherstep, 6t^5 - 15t^4 + 10t^3, is flatter still at the ends. Example: 0.25
                // becomes about 0.104.
                perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            }


            // Only the one Euler component on the chosen axis is offset from Start_Rotation.
            // Example: start x 10, Rotation_Degrees 45, perc 0.5 and sign -1 give x = 10 - 22.5 =
            // -12.5.
            if (rotationAxis == Values.xPositive || rotationAxis == Values.xNegative)
            {
                Temp_Eular_Angles = Start_Rotation.eulerAngles;
                Temp_Eular_Angles.x = Start_Rotation.eulerAngles.x + Mathf.Lerp(0.0f, Rotation_Degrees, perc) * Next_Sign;
                transform.localRotation = Quaternion.Euler(Temp_Eular_Angles);
            }
            else if (rotationAxis == Values.yPositive || rotationAxis == Values.yNegative)
            {
                Temp_Eular_Angles = Start_Rotation.eulerAngles;
                Temp_Eular_Angles.y = Start_Rotation.eulerAngles.y + Mathf.Lerp(0.0f, Rotation_Degrees, perc) * Next_Sign;
                transform.localRotation = Quaternion.Euler(Temp_Eular_Angles);
            }
            else if (rotationAxis == Values.zPositive || rotationAxis == Values.zNegative)
            {
                Temp_Eular_Angles = Start_Rotation.eulerAngles;
                Temp_Eular_Angles.z = Start_Rotation.eulerAngles.z + Mathf.Lerp(0.0f, Rotation_Degrees, perc) * Next_Sign;
                transform.localRotation = Quaternion.Euler(Temp_Eular_Angles);
            }
        }
    }

    void Prepare_Values()
    {
        if (rotationAxis == Values.xPositive)
        {
            Rotation_Vector = new Vector3(1.0f, 0.0f, 0.0f);
        }
        else if (rotationAxis == Values.yPositive)
        {
            Rotation_Vector = new Vector3(0.0f, 1.0f, 0.0f);
        }
        else if (rotationAxis == Values.zPositive)
        {
            Rotation_Vector = new Vector3(0.0f, 0.0f, 1.0f);
        }
        else if (rotationAxis == Values.xNegative)
        {
            Rotation_Vector = new Vector3(-1.0f, 0.0f, 0.0f);
        }
        else if (rotationAxis == Values.yNegative)
        {
            Rotation_Vector = new Vector3(0.0f, -1.0f, 0.0f);
        }
        else if (rotationAxis == Values.zNegative)
        {
            Rotation_Vector = new Vector3(0.0f, 0.0f, -1.0f);
        }
    }
    public void Reset_Rotation_Parameters()
    {
        // Built from localEulerAngles, so Start_Rotation is in the parent's space, the same space
        // as the localRotation written in FixedUpdate.
        Start_Rotation = Quaternion.Euler(transform.localEulerAngles);
        Temp_Eular_Angles = Start_Rotation.eulerAngles;

        Prepare_Values();
        currentLerpTime = 0.0f;
    }

    /// <summary>
    /// Runs after a leg ends. It compares the two Euler components that the swing should not touch
    /// with those of the leg's start rotation. If either differs, the sign just chosen is inverted
    /// again, so the next leg keeps the previous direction.
    /// </summary>
    int Gimble_Lock_Correction(Values _rotationAxis, Quaternion _startRotation, int _nextSign)
    {
        int _tempSign = _nextSign;

        if (rotationAxis == Values.xPositive || rotationAxis == Values.xNegative)
        {
            // Components are compared exactly, so any difference at all, however small, triggers
            // the inversion.
            if (transform.localEulerAngles.y != _startRotation.eulerAngles.y || transform.localEulerAngles.z != _startRotation.eulerAngles.z)
            {
                _tempSign = -1 * _nextSign;
            }
        }
        else if (rotationAxis == Values.yPositive || rotationAxis == Values.yNegative)
        {
            if (transform.localEulerAngles.x != _startRotation.eulerAngles.x || transform.localEulerAngles.z != _startRotation.eulerAngles.z)
            {
                Game_Manager.Instance.DebugLog("Gimble Lock Detected");
                _tempSign = -1 * _nextSign;
                Game_Manager.Instance.DebugLog("Next Sign after Gimble Lock = " + _tempSign);
            }
        }
        else if (rotationAxis == Values.zPositive || rotationAxis == Values.zNegative)
        {
            if (transform.localEulerAngles.x != _startRotation.eulerAngles.x || transform.localEulerAngles.y != _startRotation.eulerAngles.y)
            {
                Game_Manager.Instance.DebugLog("Gimble Lock Detected");
                _tempSign = -1 * _nextSign;
                Game_Manager.Instance.DebugLog("Next Sign after Gimble Lock = " + _tempSign);
            }


        }
        return _tempSign;
    }


}
