/*
 * Keeps this object on the active bowl's position. The bowl is first read from Level_Controller
 * after one fixed update, and from then on the object moves to it every frame. The bowl is read
 * again each frame, so a change of active bowl is followed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boundary_Follow_Active_Bowl_With_Offset : MonoBehaviour
{
	GameObject Active_Bowl_GameObject;
	bool EnableUpdate;

	Vector3 Offset = new Vector3(0,0,0);
	float Speed = 100f;
	// Start is called before the first frame update
	void Start()
    {
		StartCoroutine(StartPosition());
	}

	IEnumerator StartPosition()
	{
		// The bowl is read only after one fixed update has passed.
		yield return new WaitForFixedUpdate();

		Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;

		if (Active_Bowl_GameObject)
		{
			transform.position = Active_Bowl_GameObject.transform.position;
		}
		EnableUpdate = true;
		yield return null;
	}

	// Update is called once per frame
	void Update()
    {
        if (EnableUpdate)
		{
			// safety measure
			Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;

			Vector3 Next_Pos = Active_Bowl_GameObject.transform.position;
			transform.position = Next_Pos;
		}
    }
}
