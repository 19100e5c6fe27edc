using System.Collections;
using UnityEngine;

// Attached to Each Bowl in the Level
// When the egg in play enters the activation region, the bowl flips completely downwards to catch the egg and then slowly flips back up.
// We have added the lerpTime_Between_Rotations_In_Seconds variable for which you can change the speed at which these transitions happen.  
public class Flip_And_Catch : MonoBehaviour {

    public GameObject Facing_Down_GameObject;
    public float lerpTime_Between_Rotations_In_Seconds = 0.2f;

    public GameObject Activation_Region;
    private Detect_On_Trigger_Stay _Detect_On_Trigger_Stay;
    private float currentLerpTime;
    private int Local_Bowl_Number;
    private int Active_Bowl_Number;
    private int Total_Rotation = 0;

    private Quaternion Start_Rotation;
    private bool Bowl_Flipped = false;

    private bool Full_Flip_Coroutine_Started = false;
    private bool Flip_To_Normal_Coroutine_Started = false;
    private Coroutine Temp_Coroutine;

    private bool Previous_Egg_In_Play;
    private bool Bowl_Initial_Dynamic_State;

    public int Activation_BowlCount = 1;

    private void Awake() {

    }

    // Use this for initialization
    void Start() {

        if (transform.parent.name == "Cylinder") {
            Local_Bowl_Number = int.Parse(transform.parent.parent.name.Substring(5, transform.parent.parent.name.Length - 5));
        } else {
            Local_Bowl_Number = int.Parse(transform.parent.name.Substring(5, transform.parent.name.Length - 5));
        }
        Start_Rotation = transform.rotation;
        _Detect_On_Trigger_Stay = Activation_Region.GetComponent<Detect_On_Trigger_Stay>();
    }

    // Update is called once per frame
    void Update() {

        Active_Bowl_Number = Level_Controller.Instance.Get_Active_Bowl_Num();

        if (_Detect_On_Trigger_Stay.Result() &&                 // Detect whether the Egg is in trigger region 
                        Level_Controller.Instance.Egg_In_Play &&          // Check if Egg is in play.
                        Level_Controller.Instance.Just_Spawned == false &&
                        Previous_Egg_In_Play == false &&
                        Full_Flip_Coroutine_Started == false) {

            Temp_Coroutine = StartCoroutine("Full_Flip");
            Full_Flip_Coroutine_Started = true;
        }

        if (Local_Bowl_Number == Active_Bowl_Number) {
            if (Full_Flip_Coroutine_Started == true && Flip_To_Normal_Coroutine_Started == false) {
                StopCoroutine(Temp_Coroutine);       // Stops the Full Flip Coroutine so as to let the Flip_To_Normal Coroutine to be called
                Full_Flip_Coroutine_Started = false;

                StartCoroutine("Flip_To_Normal");
                Flip_To_Normal_Coroutine_Started = true;
            }
        }

        Previous_Egg_In_Play = Level_Controller.Instance.Egg_In_Play;
    }

    private IEnumerator Flip_To_Normal() {
        bool _lerping = true;
        Quaternion _Start_Rotation = transform.rotation;
        Quaternion _End_Rotation = Start_Rotation;
        currentLerpTime = 0f;

        Game_Manager.Instance.DebugLog("flipping to normal");

        while (_lerping) {
            currentLerpTime += Time.deltaTime;
            float t = (currentLerpTime / lerpTime_Between_Rotations_In_Seconds);

            transform.rotation = Quaternion.Lerp(_Start_Rotation, _End_Rotation, t);

            if (currentLerpTime > lerpTime_Between_Rotations_In_Seconds) {
                _lerping = false;
            }
            yield return null;
        }

        Flip_To_Normal_Coroutine_Started = false;
        yield return null;
    }

    private IEnumerator Full_Flip() {

        bool _lerping = true;
        Quaternion _Start_Rotation = transform.rotation;
        Quaternion _End_Rotation = Facing_Down_GameObject.transform.rotation;
        currentLerpTime = 0f;

        while (_lerping) {       // FLIP DOWN. 
            currentLerpTime += Time.deltaTime;
            float t = (currentLerpTime / lerpTime_Between_Rotations_In_Seconds);

            transform.rotation = Quaternion.Lerp(_Start_Rotation, _End_Rotation, t);

            if (currentLerpTime > lerpTime_Between_Rotations_In_Seconds) {
                _lerping = false;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);   //Wait to show the bowl tugging

        _lerping = true;
        _Start_Rotation = transform.rotation;
        _End_Rotation = Start_Rotation;
        currentLerpTime = 0f;

        float _Time_Multiplier = 3f;    // FLIP UP. 

        while (_lerping) {
            currentLerpTime += Time.deltaTime;
            float t = (currentLerpTime / (lerpTime_Between_Rotations_In_Seconds * _Time_Multiplier));

            transform.rotation = Quaternion.Lerp(_Start_Rotation, _End_Rotation, t);

            if (currentLerpTime > (lerpTime_Between_Rotations_In_Seconds * _Time_Multiplier)) {
                _lerping = false;
            }
            yield return null;
        }

        Full_Flip_Coroutine_Started = false;
        yield return null;
    }
}
