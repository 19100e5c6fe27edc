/*
 * Fires the egg from this bowl on a mouse release while this bowl's number matches the level's
 * active bowl number. The egg clone is detached, its physics switched on, and it is pushed
 * straight up by verticalForce.
 */
using UnityEngine;

public class Fire_The_Egg : MonoBehaviour {

	public float verticalForce = 5500f;

    private int Local_Bowl_Number;
    private int Active_Bowl_Number;
    private bool Raycast_Object_Hit;
    private string Bowl_Name;

    // Use this for initialization
    void Start () {
        Bowl_Name = transform.parent.name;
        if (Bowl_Name == "Cylinder") {
            Bowl_Name = transform.parent.parent.name;
        }
        // The bowl number is the parent's name after its first five characters; five characters
        // followed by 12 give 12. A parent named Cylinder defers to the grandparent, and a shorter
        // or non-numeric name makes int.Parse throw.
        Local_Bowl_Number = int.Parse(Bowl_Name.Substring(5, Bowl_Name.Length - 5));
    }
	
	// Update is called once per frame
	void Update () {
        Active_Bowl_Number = Level_Controller.Instance.Get_Active_Bowl_Num();
        if (enabled) {
            if (Local_Bowl_Number == Active_Bowl_Number) {

                if (Input.GetMouseButtonDown(0)) {
                    // Remembers whether the press began over UI, so a tap that starts on a button
                    // cannot fire on release.
                    Raycast_Object_Hit = Game_Manager.Instance.UI_Object_Detection();
                }

                // All six tests must hold on the release frame; Firing must equal the exact string
                // Enabled.
                if (Level_Controller.Instance.The_Egg_Clone != null && 
                        Raycast_Object_Hit == false &&
                        Input.GetMouseButtonUp(0) &&
                        Game_Manager.Instance.UI_Object_Detection() == false &&
                        Level_Controller.Instance.Egg_In_Play == false &&
                        Level_Controller.Instance.Firing == "Enabled") {
                    
                    Level_Controller.Instance.The_Egg_Clone.transform.parent = null;
                    // Setting Egg_In_Play makes later releases fail the test above, so one egg is
                    // fired once.
                    Level_Controller.Instance.Egg_In_Play = true;

                    Level_Controller.Instance.The_Egg_Clone.isKinematic = false;
                    Level_Controller.Instance.The_Egg_Clone.constraints = RigidbodyConstraints.None;
                    Level_Controller.Instance.The_Egg_Clone.useGravity = true;
                  
                    // Applied once with the default ForceMode.Force.
                    Level_Controller.Instance.The_Egg_Clone.AddForce(new Vector3(0f, verticalForce, 0f));
                }
            }
        }
	}

}
