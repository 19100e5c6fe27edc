/*
 * Eases the object from the pose it had at Start, or at the last Update_Location call, to the
 * level's camera point over the level's play-camera lerp time. Both the target pose and the lerp
 * time are re-read every frame, so a moving camera point is followed.
 */
using UnityEngine;

public class Follow_Active_Bowl : MonoBehaviour {

    Vector3 Offset;
    bool _isRunning;
    Transform CameraPoint_Transform;
    float currentLerpTime;
    Vector3 Start_Position;
    Vector3 End_Position;
    Quaternion Start_Rotation;
    Quaternion End_Rotation;
    float _CameraLerpTime;

    void Start()
    {
        CameraPoint_Transform = Level_Controller.Instance.CameraPoint_Transform;
        _CameraLerpTime = Level_Controller.Instance.PlayCamera_LerpTime;

        Start_Position = transform.position;
        Start_Rotation = transform.rotation;
    }

    void Update()
    {
        End_Position = CameraPoint_Transform.transform.position;
        End_Rotation = CameraPoint_Transform.transform.rotation;

        _CameraLerpTime = Level_Controller.Instance.PlayCamera_LerpTime;

        // Clamping keeps t at most 1, so once the lerp time has passed the object stays locked on
        // the camera point.
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > _CameraLerpTime)
        {
            currentLerpTime = _CameraLerpTime;
        }

        float t = currentLerpTime / _CameraLerpTime;

        // Smootherstep: with a 2 s lerp time, 0.5 s in gives t 0.25, which eases to about 0.10,
        // while 1 s in gives 0.5, which stays 0.5.
        t = t * t * t * (t * (6f * t - 15f) + 10f);

        transform.position = Vector3.Lerp(Start_Position, End_Position, t);
        transform.rotation = Quaternion.Lerp(Start_Rotation, End_Rotation, t);
    }

    public void Update_Location()
    {
        CameraPoint_Transform = Level_Controller.Instance.CameraPoint_Transform;

        Start_Position = transform.position;
        Start_Rotation = transform.rotation;

        currentLerpTime = 0f;
    }
}
