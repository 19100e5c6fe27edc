/*
 * Turns this object about its local Y axis once its path number matches the level's active bowl
 * number and that bowl's collider object can be found. The first matching frame stores a start
 * time, and after two seconds the object turns one degree per frame until 90 frames have passed,
 * so how fast the turn goes depends on the frame rate.
 */
using UnityEngine;

public class Rotate_The_Cylinder : MonoBehaviour {
	int Active_Bowl_Number;
	int Path_Number;
	int Total_Rotation;
	public float Rotation_Degrees = -90f;

	float Start_Time;
	int Seconds = 3;
	GameObject Active_Bowl_GameObject;
	string Lock_1 = "OFF";

	// Use this for initialization
	void Start () 
	{
		// Reads the number that follows the first five characters of the grandparent's name; for
		// example, five prefix characters followed by 12 give 12. int.Parse throws if that suffix
		// is not an integer.
		Path_Number = int.Parse (gameObject.transform.parent.parent.name.Substring(5, gameObject.transform.parent.parent.name.Length - 5));
	}
	
	// Update is called once per frame
	void Update () 
	{
		Active_Bowl_Number = Level_Controller.Instance.Get_Active_Bowl_Num ();
		if (Path_Number == Active_Bowl_Number) {
			Find_ActiveBowl_GameObject ();
			if (Active_Bowl_GameObject != null) {
				// Start Timer
				if (Lock_1 == "OFF") {
					// Lock_1 is never set back to "OFF", so the start time is only taken once and
					// the 90-degree turn happens once per object.
					Start_Time = Time.time;
					Lock_1  = "ON";
				}
				// Rotate object when required
				if (Time.time - Start_Time > 2f && Total_Rotation < 90) {
					this.transform.Rotate (new Vector3 (0, -1, 0));
					Total_Rotation++;
				}
			}
		}
	}

	void Find_ActiveBowl_GameObject ()
	{
		Active_Bowl_GameObject = GameObject.Find ("Group/Bowls/Bowl_" + Active_Bowl_Number + "/The_Bowl_With_Colliders");
		if (Active_Bowl_GameObject == null) {
			Game_Manager.Instance.DebugLog ("Can't find activebowl gameobject");
		}
	}
}
