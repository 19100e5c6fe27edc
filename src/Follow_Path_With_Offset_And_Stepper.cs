/*
 * Moves the object between points of a Direct_Path_Definition on request. Start aims at point 1,
 * and Move_To_Point sets a new target point and restarts the move from the current pose. Each
 * physics step eases position and rotation toward the target with smootherstep over a fixed time,
 * reading the target's live transform.
 */
using UnityEngine;

public class Follow_Path_With_Offset_And_Stepper : MonoBehaviour {


	public Direct_Path_Definition Path;
    Transform _currentPoint;
    Vector3 Offset;
    Vector3 Reference_Point;
    float Max_Distance_To_Goal = 0.1f;
    public float lerpTime_Between_Points_In_Seconds = 3f;

    float currentLerpTime;
    Vector3 Start_Position;
    Vector3 End_Position;
    Quaternion Start_Rotation;
    Quaternion End_Rotation;

    int Local_Point_Number;

    // Use this for initialization...
    void Start()
    {
        
        if (Path == null)
        {
			Debug.LogError("Path cannot be null", gameObject);
            return;
        }

        _currentPoint=Path.Get_Point(1);

        if (_currentPoint==null)
        {
            Game_Manager.Instance.DebugLog("can't find current point");
            return;
        }

        Start_Position = transform.position;
        End_Position = _currentPoint.position;
        Start_Rotation = transform.rotation;
        End_Rotation = _currentPoint.rotation;

        Local_Point_Number = 1;
    }

    void FixedUpdate()
    {
        if (_currentPoint == null)
        {
            return;
        }

        // deltaTime inside FixedUpdate is the fixed step; clamping holds t at 1, so the object
        // then stays on the target.
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime_Between_Points_In_Seconds)
        {
            currentLerpTime = lerpTime_Between_Points_In_Seconds;
        }

        float t = currentLerpTime / lerpTime_Between_Points_In_Seconds;

        // Example with the default 3 s: 1.5 s in gives t 0.5, which eases to 0.5.
        t = t * t * t * (t * (6f * t - 15f) + 10f);

        transform.position = Vector3.Lerp(
            Start_Position,
            _currentPoint.position,
            t);

        transform.rotation = Quaternion.Lerp(
            Start_Rotation,
            _currentPoint.rotation,
            t);
    }

    public void Move_To_Point(int Point_Number)
    {
        // Asking for the point already targeted does nothing, so repeated calls do not restart the
        // ease.
        if (Local_Point_Number!= Point_Number)
        {
            Local_Point_Number = Point_Number;
            _currentPoint = Path.Get_Point(Point_Number);

            Start_Position = transform.position;
            End_Position = _currentPoint.position;
            Start_Rotation = transform.rotation;
            End_Rotation = _currentPoint.rotation;

            currentLerpTime = 0f;
        }
    }
}
