/*
 * Enables a camera path when an object with the given name enters this trigger, then destroys its
 * own GameObject half a second later.
 */
using UnityEngine;

public class Activate_Cinema_Path : MonoBehaviour
{
    public Follow_Cinema_Path _Path;

    public string triggerName = "Box_Lid";

    void OnTriggerEnter(Collider other)
    {
        if (this.enabled == true)
        {
            if (other.name == triggerName)
            {
                Game_Manager.Instance.DebugLog("Triggered by : " + other.name);
                _Path.enabled = true;
                // Destroying the whole object removes this trigger, so it cannot start the path
                // again after that.
                this.Invoke("Kill_The_Key", 0.5f);
            }
        }
    }

    void Kill_The_Key()
    {
        Destroy(this.gameObject);
    }
}
