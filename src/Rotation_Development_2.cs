/*
 * Start records the X Euler angle and runs RotateAngle(200). RotateAngle moves X from that angle
 * to 200 degrees past it over Journey_Time seconds, writing the Euler angles every frame and
 * shaping progress with the smootherstep curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotation_Development_2 : MonoBehaviour {

	private Vector3 curEuler;
	public float currentLerpTime;
	public float Journey_Time = 3.0f;
	bool rotating;
	float Start_X;

	float speed = 20f;

	// Use this for initialization
	void Start () {
		curEuler = transform.eulerAngles;
		Start_X = curEuler.x;
		StartCoroutine(RotateAngle(200));
	}

	//rotates around the x axis
	IEnumerator RotateAngle(float angle) {

		// The rotating flag makes a second call return at once while a rotation is still running.
		if (rotating) yield break;
		rotating = true;

		float newAngle = curEuler.x + angle;

		float t = currentLerpTime / Journey_Time;

		while (currentLerpTime < Journey_Time) {
			// third type "Smooth Step"
			currentLerpTime += Time.deltaTime;
			t = currentLerpTime / Journey_Time;
			// This is 6t^5-15t^4+10t^3: t=0.5 stays 0.5, and the curve flattens at both ends, so
			// the turn starts and stops gently.
			t = t * t * t * (t * (6f * t - 15f) + 10f);
			curEuler.x = Mathf.Lerp(Start_X, newAngle, t);
			transform.eulerAngles = curEuler;

			yield return null;
		}
		rotating = false;
	}
}
