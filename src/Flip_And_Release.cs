/*
 * Flips the active bowl face down on a mouse release that began and ended off UI, lets go of the
 * egg at the bottom, then eases the bowl back upright. The bowl number comes from its parent's
 * name and is compared with the level's active bowl number each frame. Update marks the egg as in
 * play before starting the Double_Flip coroutine. Double_Flip eases toward each target by a fixed
 * fraction per frame.
 */
using System.Collections;
using UnityEngine;

// Attached to Each Bowl in the Level
// This feature is called "Flip_And_Release" because when you fire the egg, the bowl flips completely downwards to release the egg and flips back up.
public class Flip_And_Release : MonoBehaviour
{

    public GameObject Facing_Down_GameObject;

    private int Local_Bowl_Number;
    private int Active_Bowl_Number;
    private int Total_Rotation = 0;
    private Quaternion Start_Rotation;
    private bool Bowl_Flipped = false;
    private bool Raycast_Object_Hit = false;

    // Use this for initialization
    void Start()
    {
        // The bowl number is the parent's name after its first five characters; five characters
        // followed by 7 give 7. A shorter or non-numeric name makes int.Parse throw.
        Local_Bowl_Number = int.Parse(transform.parent.name.Substring(5, transform.parent.name.Length - 5));
        Start_Rotation = transform.rotation;
    }

    void FixedUpdate()
    {
      
    }

    // Update is called once per frame
    void Update () {

        Active_Bowl_Number = Level_Controller.Instance.Get_Active_Bowl_Num();
        if (Local_Bowl_Number == Active_Bowl_Number) {

            if (Input.GetMouseButtonDown(0)) {
                // Remembers whether the press began over UI, so a tap that starts on a button
                // cannot fire on release.
                Raycast_Object_Hit = Game_Manager.Instance.UI_Object_Detection();
            }

            if (Level_Controller.Instance.The_Egg_Clone != null && 
                        Raycast_Object_Hit == false &&
                        Input.GetMouseButtonUp(0) && 
                        Game_Manager.Instance.UI_Object_Detection() == false && 
                        Level_Controller.Instance.Egg_In_Play == false &&
                        Level_Controller.Instance.Firing == "Enabled") {

                Bowl_Flipped = true;

                // Set before the coroutine starts, so later releases fail the Egg_In_Play test and
                // cannot start a second flip.
                Level_Controller.Instance.Egg_In_Play = true;

                StartCoroutine("Double_Flip");
            }
        }
    }

    void Release_The_Egg() {
        // Does nothing if no egg clone exists; otherwise it detaches the clone and gives it
        // gravity, with no added force.
        if (Level_Controller.Instance.The_Egg_Clone != null) {
            Level_Controller.Instance.The_Egg_Clone.transform.parent = null;

            Level_Controller.Instance.The_Egg_Clone.isKinematic = false;
            Level_Controller.Instance.The_Egg_Clone.useGravity = true;
        }
    }

    private IEnumerator Double_Flip() {

        float Start_Time = Time.time;

        while ((Time.time - Start_Time) <= 0.3f) {
            Quaternion New_Rotation = Facing_Down_GameObject.transform.rotation;
            // Each frame covers 30% of the remaining angle, so the speed depends on frame rate;
            // after three frames 0.7³ ≈ 34% remains. The target is re-read each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, New_Rotation, 0.3f);

            yield return null;
        }

        Game_Manager.Instance.DebugLog("Flipping down...");
        // The egg is released only once the 0.3 s downward phase ends.
        Release_The_Egg();

        yield return new WaitForSeconds(0.3f);

        Start_Time = Time.time;

        while ((Time.time - Start_Time) <= 1f) {
            Quaternion New_Rotation = Start_Rotation;
            // Same easing at 20% per frame for one second; at 60 frames the remaining angle is
            // 0.8⁶⁰, effectively zero.
            transform.rotation = Quaternion.Slerp(transform.rotation, New_Rotation, 0.2f);

            yield return null;
        }

        Game_Manager.Instance.DebugLog("Flipping up...");
    }

}
