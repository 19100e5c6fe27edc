/*
 * Walks the object through a Ping_Bong_Path_Definition's points at a constant overall speed,
 * pausing for Delay_Between_Points after each point. A coroutine started in Start gives each
 * segment time in proportion to its length, eases it by the chosen step type, and waits out
 * master-timer stops and open dialogs. The do-while makes one pass when pingPong is off, and when
 * it is on it repeats forever with the order reversed each time.
 */
using UnityEngine;
using System.Collections;

public class Follow_Path_With_Pause_Between_Points : MonoBehaviour {

	public enum StepTypeEnum  { Linear, Smooth, Smoother}

    public StepTypeEnum stepType = StepTypeEnum.Linear;


	public Ping_Bong_Path_Definition Path;

    bool _isFollowPathRunning;

    public bool pingPong = true;

    public float Speed = 10f;
    /// <summary>
    /// Scaled seconds to wait on each reached point; 0 or less skips the wait.
    /// </summary>
    public float Delay_Between_Points = 2f;

    void Start()
    {
        if (Path == null)
        {
			Debug.LogError("Follow Path. \nPath cannot be null");
            return;
        }

        if (Path.Num_Of_Points()<1)
        {
            Debug.LogError("Follow Path Error. \nYou must have at least one point on path.");
            Debug.Break();
        }

        StartCoroutine(FollowPath());
    }

    //Follow the path
    IEnumerator FollowPath()
    {
        if (!_isFollowPathRunning)
        {
            _isFollowPathRunning = true;

            int totalPoints = Path.Num_Of_Points();
            // Read once, so toggling pingPong mid-walk has no effect.
            bool PingPongValue = pingPong;

            // A single-point path keeps the coroutine here, holding the object on that point every
            // frame.
            while (totalPoints == 1)
            {
                transform.position = Path.Points[0].position;
                yield return null;
            }

            float _fullDistance = Path.CalculateTotalDistance();
            // Each segment's time works out to its length over Speed; for example, 4 units at
            // Speed 10 take 0.4 s.
            float _fullDistance_JourneyTime = _fullDistance / Speed;


            Transform[] tempPoints = (Transform[])Path.Points.Clone();

            do
            {


                // Point 0 of the current order is never a target; each segment starts from the
                // current position.
                for (int i = 0; i < tempPoints.Length - 1; i++)
                {
                    Vector3 startPosition = transform.position;
                    Vector3 endPosition = tempPoints[i + 1].position;

                    Quaternion startRotation = transform.rotation;
                    Quaternion endRotation = tempPoints[i + 1].rotation;

                    float currentLerpTime = 0f;

                    float _currentDistance = Vector3.Distance(startPosition, endPosition);
                    float _currentDistance_JourneyTime = _fullDistance_JourneyTime * (_currentDistance / _fullDistance);

                    while (currentLerpTime < _currentDistance_JourneyTime)
                    {
                        currentLerpTime += Time.deltaTime;

                        float t = currentLerpTime / _currentDistance_JourneyTime;

                        if (stepType == StepTypeEnum.Smooth)
                        {
                            t = t * t * (3f - 2f * t);
                        }
                        else if (stepType == StepTypeEnum.Smoother)
                        {
                            t = t * t * t * (t * (6f * t - 15f) + 10f);
                        }

                        transform.position = Vector3.Lerp(startPosition, endPosition, t);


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


                        // The pause loops above add nothing to currentLerpTime, so a paused
                        // segment resumes where it stopped.
                        yield return new WaitForFixedUpdate();
                    }

                    transform.position = endPosition;

                    if (Delay_Between_Points > 0f)
                    {
                        yield return new WaitForSeconds(Delay_Between_Points);
                    }

                }
                // Reversal puts the point just reached at index 0, so the next pass walks back.
                System.Array.Reverse(tempPoints);
                yield return null;
            } while (PingPongValue);

            _isFollowPathRunning = false;
        }

        yield return null;
    }

}
