/*
 * Start launches RotateMe_Step_By_Step, which turns the object 200 degrees about world X
 * (Vector3.right) over about three seconds, taking one step per frame. Each step is the even
 * per-frame share Degrees*deltaTime/inTime multiplied by 2^(frames done / frames expected). That
 * weight grows from 1 toward 2, so the turn speeds up and the total comes to roughly 200/ln 2,
 * about 288 degrees. RotateMe is an interpolating variant that blends from the current rotation
 * toward the current rotation plus the given Euler angles over inTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotation_Development_1 : MonoBehaviour {

	public float target = 270f;      
	public float speed = 45f;        

	// Use this for initialization
	void Start()
	{
		StartCoroutine(RotateMe_Step_By_Step(200, Vector3.right, 3));
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	IEnumerator RotateMe(Vector3 byAngles, float inTime) {

		Quaternion fromAngle = transform.rotation;
		Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + byAngles);

		// t goes up by deltaTime/inTime each frame and the loop stops before t reaches 1, so the
		// last rotation written is just short of toAngle.
		for(var t = 0f; t < 1; t += Time.deltaTime/inTime) {
			transform.rotation = Quaternion.Lerp(fromAngle, toAngle, t);
			yield return null;
		}
	}

	IEnumerator RotateMe_Step_By_Step(float Degrees, Vector3 Direction, float inTime) {

		Quaternion fromAngle = transform.rotation;
		Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + Direction * Degrees);

		float currentLerpTime = 0f;
		int Loop_Count = 0;
		for(var t = Time.deltaTime; t <= inTime; t += Time.deltaTime) {
			Game_Manager.Instance.DebugLog ("Loop_Count = " + Loop_Count);

			// This is worked out again each frame from the current frame time: at 60 fps, 3 /
			// 0.0167 gives about 180 expected frames.
			float Num_Of_Loops = inTime / Time.deltaTime;
			Game_Manager.Instance.DebugLog ("Num of loops = " + Num_Of_Loops);

			// For example, frame 90 of 180 gives 0.5, and 2^0.5 is about 1.41 times the even
			// per-frame step.
			float Zero_To_One_Weight = Loop_Count / Num_Of_Loops;
			Game_Manager.Instance.DebugLog ("Zero_To_One_Weight = " + Zero_To_One_Weight);

			float Exponential_Weight = Mathf.Pow(2, Zero_To_One_Weight);
			Game_Manager.Instance.DebugLog ("Exponential_Weight = " + Exponential_Weight);

			Game_Manager.Instance.DebugLog ("I am here");

			currentLerpTime += Time.deltaTime;
			float lerpT = currentLerpTime / inTime;

			transform.Rotate (Degrees * Time.deltaTime/inTime * Exponential_Weight * Direction);

			Loop_Count++;
			yield return null;
		}
	}
}
