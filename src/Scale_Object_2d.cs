/*
 * After StartDelay seconds, grows the object's X and Y local scale from the current X value to
 * that value times ScaleFactor over ScaleTime seconds. Z keeps its value, so the object scales
 * only in 2D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scale_Object_2d : MonoBehaviour {

	public float ScaleFactor = 2f;
	public float ScaleTime = 2f;
	public float StartDelay;

	bool _isRunning;

	// Use this for initialization
	void Start()
	{
		StartCoroutine(Scale());
	}

	IEnumerator Scale()
	{
		// _isRunning drops an overlapping run instead of queuing it.
		if (!_isRunning) {

			_isRunning = true;
			yield return new WaitForSeconds (StartDelay);

			float currentLerpTime = 0;
			// Both axes start from the X scale, so Y jumps to match X on the first frame.
			float Initial_Scale = gameObject.transform.localScale.x;
			float Target_Scale = Initial_Scale * ScaleFactor;
			float Z_Scale = gameObject.transform.localScale.z;

			while (currentLerpTime < ScaleTime) {
				currentLerpTime += Time.deltaTime;
				float _lerpT = currentLerpTime / ScaleTime;

				float Temp_Value = Mathf.Lerp (Initial_Scale, Target_Scale, _lerpT);
				gameObject.transform.localScale = new Vector3 (Temp_Value, Temp_Value, Z_Scale);

				yield return null;
			}
			// Sets the exact target at the end, which also covers a ScaleTime of zero or less,
			// where the loop never runs. For example, an X scale of 1.5 with factor 2 ends at 3.
			gameObject.transform.localScale = new Vector3 (Target_Scale, Target_Scale, Z_Scale);

			_isRunning = false;
		}
		yield return null;
	}
}
