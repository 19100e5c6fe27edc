/*
 * Spawns hazard prefabs at the camera's position and rotation during a level. Start schedules them
 * by method name: the zigzag repeats on a timer, the circular one spawns once, and each is gated
 * by its Activate flag. Each spawn method first asks Level_Controller whether the game is over or
 * won, and if so it cancels its own schedule instead of spawning. The circular clone is kept in a
 * field so that Update can ease it toward the camera every frame.
 */
using UnityEngine;

public class Tornados_Controller : MonoBehaviour
{
public GameObject CameraGameobject;
public GameObject Small_Zigzag_1;
public GameObject Circular_1;


[Header("Small Zigzag 1")]
public bool Activate_1;
[Header("Circular 1")]
public bool Activate_3;
GameObject Circular_Clone;




public float ReloadTime_1 = 30.0f;
public float Start_Delay_1 = 10.0f;
public float Start_Delay_3 = 5.0f;


    // Start is called before the first frame update
    void Start()
    {
    if (Activate_1)
    {
    // With the defaults, the first zigzag spawns at 10 s and then every 30 s (40, 70, ...) until
    // the level ends.
    InvokeRepeating("Instantiate_Small_Zigzag_1", Start_Delay_1, ReloadTime_1);
    
    }

    if (Activate_3)
    {
    // Invoke runs only once, so at most one circular hazard exists per level.
    Invoke("Instantiate_Circular_1", Start_Delay_3);
    }

    
    } // Start 

    // Update is called once per frame
    void Update()
    {
    // Unity's null check is also true for a destroyed clone, so following stops once the clone is
    // gone.
    if (Activate_3 && Circular_Clone != null)
    {

    Vector3 targetPosition = CameraGameobject.transform.position;
    Quaternion targetRotation = CameraGameobject.transform.rotation;

    // The factor 5 * deltaTime closes a share of the remaining gap each frame, about 0.083 at 60
    // fps. Rotation uses factor 1, so it catches up more slowly than position.
    Circular_Clone.transform.position = Vector3.Lerp(Circular_Clone.transform.position, targetPosition, 5.0f * Time.deltaTime);

    Circular_Clone.transform.rotation = Quaternion.Lerp(Circular_Clone.transform.rotation, targetRotation, 1.0f * Time.deltaTime);
    

    }

    }



    void Instantiate_Small_Zigzag_1(){

    if (Level_Controller.Instance.Game_Over_Check() || Level_Controller.Instance.Level_Won_Check())
    {
    // The string must match the method name exactly, because Invoke and CancelInvoke look methods
    // up by name.
    CancelInvoke("Instantiate_Small_Zigzag_1");
    return;
    }



    Vector3 TargetPosition = CameraGameobject.transform.position;
    Game_Manager.Instance.DebugLog("Active GameO position = " + TargetPosition);
    Quaternion TargetRotation = CameraGameobject.transform.rotation;
    Instantiate(Small_Zigzag_1, TargetPosition , TargetRotation);

    } // Instantiate_Small_Zigzag_1

    void Instantiate_Circular_1(){

    if (Level_Controller.Instance.Game_Over_Check() || Level_Controller.Instance.Level_Won_Check())
    {
    CancelInvoke("Instantiate_Circular_1");
    return;
    }



    Vector3 TargetPosition = CameraGameobject.transform.position;
    Game_Manager.Instance.DebugLog("Active GameO position = " + TargetPosition);
    Quaternion TargetRotation = CameraGameobject.transform.rotation;
    Circular_Clone = Instantiate(Circular_1, TargetPosition , TargetRotation);

    } // Instantiate_Circular_1
} // class Tornados_Controller 
