/*
 * On Start, reports its parent as the active bowl together with the assigned camera point, sets
 * the play camera's lerp time to two seconds and moves the camera.
 */
using UnityEngine;

public class Set_This_Active : MonoBehaviour {
	public GameObject _CameraPoint;

	float _CameraLerpTime = 2.0f;

	// Use this for initialization
	void Awake () {
		
	}

	void Start () {
		
		Level_Controller.Instance.Update_Active_Bowl_And_CameraPoint (gameObject.transform.parent.gameObject, _CameraPoint.transform);
		// The lerp time is set before Update_Camera_Location is called so that move uses it.
		Level_Controller.Instance.PlayCamera_LerpTime = _CameraLerpTime;
		Level_Controller.Instance.Update_Camera_Location ();
	}
}
