/*
 * Makes the parent bowl of this trigger the active bowl when the egg enters. If the bowl is not
 * already active, it becomes the active bowl along with this trigger's camera point, and the
 * camera lerp time is set before Update_Camera_Location runs. If an egg exists, it is made
 * passive, parented to the bowl and marked as neither in play nor just spawned.
 */
using UnityEngine;

public class Active_Bowl_Updater : MonoBehaviour
{
    public GameObject _CameraPoint;
    public float _CameraLerpTime = 2f;

    GameObject Active_Bowl_GameObject;

    Flip_And_Catch_V2 flipAndCatch_Controller;

    // Start is called before the first frame update
    void Start()
    {
        // This trigger must sit directly under the bowl, because its parent stands for the bowl
        // throughout.
        flipAndCatch_Controller = transform.parent.GetComponent<Flip_And_Catch_V2>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (this.enabled == true)
        {
            if (other.name == "The_Egg(Clone)")
            {
                Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;

                if (transform.parent.gameObject != Active_Bowl_GameObject)
                {
                    Level_Controller.Instance.Update_Active_Bowl_And_CameraPoint(transform.parent.gameObject, _CameraPoint.transform);
                    // This is set before Update_Camera_Location so that the camera move uses this
                    // trigger's lerp time.
                    Level_Controller.Instance.PlayCamera_LerpTime = _CameraLerpTime;
                    Level_Controller.Instance.Update_Camera_Location();
                }
                if (Level_Controller.Instance.The_Egg_Clone != null)
                {
                    Level_Controller.Instance.Set_The_Egg_Passive();
                    // Once parented, the egg moves along with the bowl.
                    Level_Controller.Instance.The_Egg_Clone.transform.SetParent(transform.parent);
                    Level_Controller.Instance.Egg_In_Play = false;
                    Level_Controller.Instance.Just_Spawned = false;
                }
            }
        }
    }
}
