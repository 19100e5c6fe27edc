/*
 * Plays a one-shot move along a Direct_Path_Definition once the level's active bowl is the
 * assigned activating object, or the object's parent is named V2_Bowl_With_PathIgnitor. A
 * coroutine then disables firing, waits a real-time delay, lerps position and rotation to each
 * following point for a fixed time per segment, and re-enables firing. It uses unscaled time, so
 * time scale does not slow it.
 */
using UnityEngine;
using System.Collections;

public class Follow_Cinema_Path : MonoBehaviour {


	public Direct_Path_Definition CinemaPath;
    public float LerpTimeBetweenPoints = 0.5f;
    public float TimeoutBeforeStart=0.5f;
    public GameObject ActivatingGameObject;

    Vector3 Start_Position;
    Vector3 End_Position;
    Quaternion Start_Rotation;
    Quaternion End_Rotation;
    GameObject Active_Bowl_GameObject;

    bool _isRunning;


    // Use this for initialization
    void Start()
    {
        if (CinemaPath==null)
        {
            Debug.LogError("CinemaPath is null, please check !");
            Debug.Break();
            return;
        }

        // At least two points are needed because the move targets point 1 onward; Debug.Break
        // pauses the editor so the setup problem is noticed.
        if (CinemaPath.Total_Points()<2)
        {
            Debug.LogError("CinemaPath Total Points < 2, please check !");
            Debug.Break();
            return;
        }

        Start_Position = transform.position;
        End_Position = CinemaPath.Points[1].position;
        Start_Rotation = transform.rotation;
        End_Rotation = CinemaPath.Points[1].rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (enabled)
        {
            Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;
            // Polled every frame; the _isRunning check keeps a second coroutine from starting
            // while one runs or after it has run.
            if (ActivatingGameObject==Active_Bowl_GameObject)
            {
                if (!_isRunning)
                {
                    StartCoroutine(LerpPath());
                }
            }
            else
            {
                if (transform.parent != null && transform.parent.name == "V2_Bowl_With_PathIgnitor" && !_isRunning)
                {
                    StartCoroutine(LerpPath());
                }
            }
        }
    }

    //Follow the path
    IEnumerator LerpPath()
    {
        if (!_isRunning)
        {
            // Never cleared, so the path plays at most once per component.
            _isRunning = true;

            //Disable Firing
            Level_Controller.Instance.Disable_Firing();

            yield return new WaitForSecondsRealtime(TimeoutBeforeStart);

            // Each segment starts from the current pose rather than from the previous point, so
            // the first segment runs from wherever the object is to point 1.
            for (int _PointNumber = 0; _PointNumber < CinemaPath.Total_Points()-1; _PointNumber++)
            {
                Start_Position = transform.position;
                End_Position = CinemaPath.Points[_PointNumber + 1].position;
                Start_Rotation = transform.rotation;
                End_Rotation = CinemaPath.Points[_PointNumber + 1].rotation;

                float currentLerpTime = 0f;
                while (currentLerpTime < LerpTimeBetweenPoints)
                {
                    currentLerpTime += Time.unscaledDeltaTime;

                    // t is not clamped here; Lerp clamps it, and the pose is snapped to the end
                    // after the loop.
                    float t = currentLerpTime / LerpTimeBetweenPoints;
                    transform.position = Vector3.Lerp(Start_Position, End_Position, t);
                    transform.rotation = Quaternion.Lerp(Start_Rotation, End_Rotation, t);

                    //If the master timer is not running we halt the Follower path.
                    while (!Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled)
                    {
                        yield return null;
                    }

                    //if there is any dialog panel around we stop the follower if its enabled
                    while (Game_Manager.Instance.ActiveDialogsList.Count > 0)
                    {
                        yield return null;
                    }

                    // Steps once per physics step; the pause loops above add nothing to
                    // currentLerpTime, so a paused segment resumes where it stopped.
                    yield return new WaitForFixedUpdate();
                }

                transform.position = End_Position;
                transform.rotation = End_Rotation;
            }


            Level_Controller.Instance.Enable_Firing();
        }

        yield return null;
    }


}
