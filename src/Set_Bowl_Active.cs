/*
 * A trigger on a bowl that reacts when the egg enters it. Start works out the bowl number from the
 * names of the objects above it and finds the camera's path-follower. When the egg arrives, the
 * code marks this bowl active in Level_Controller, makes the egg passive, parents the egg to the
 * bowl, clears the in-play and just-spawned flags, and moves the camera to the bowl's point.
 */
using UnityEngine;

public class Set_Bowl_Active : MonoBehaviour {
	int Bowl_Number;
	int x = 1;
	string Collision_Flag = "OFF";
	Follow_Path_With_Offset_And_Stepper _Follow_Path_With_Offset_And_Stepper;
	int Active_Bowl_Number;
	string Bowl_Name;

	// Use this for initialization
	void Start () {
		// Create number of bowl
		Bowl_Name = transform.parent.parent.name;

		// When the trigger sits one level deeper, under an object named "Cylinder", the bowl's
		// name is taken from one level higher instead.
		if (Bowl_Name == "Cylinder") {
			Bowl_Name = transform.parent.parent.parent.name;
		}

		Bowl_Number = int.Parse (Bowl_Name.Substring (5, Bowl_Name.Length - 5));

		GameObject _camera_GameObject = GameObject.Find ("Camera_GameObject");

		// A missing camera object is only logged here; the GetComponent call on the next lines
		// still runs.
		if (_camera_GameObject == null) {
			Game_Manager.Instance.DebugLog ("Can not find 'Camera_GameObject' script");
		}

		_Follow_Path_With_Offset_And_Stepper = _camera_GameObject.GetComponent<Follow_Path_With_Offset_And_Stepper> ();

	}

	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the spawned egg counts, matched by Unity's "(Clone)" name suffix.
		if (other.name == "The_Egg(Clone)") {
			Game_Manager.Instance.DebugLog ("ontrigger enter detected");
			Collision_Flag = "ON";

			Level_Controller.Instance.Set_Active_Bowl (gameObject.transform.parent.gameObject, Bowl_Number);
			Level_Controller.Instance.Set_The_Egg_Passive ();

			// Parenting the egg to the bowl makes it move with the bowl from now on.
			other.transform.SetParent (gameObject.transform.parent);
			Level_Controller.Instance.Egg_In_Play = false;

			Level_Controller.Instance.Just_Spawned = false;
			_Follow_Path_With_Offset_And_Stepper.Move_To_Point (Bowl_Number);
		}
	}
}
