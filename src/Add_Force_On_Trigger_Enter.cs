/*
 * Pushes any object that enters this trigger straight up with a single world-space force; the
 * object needs a Rigidbody.
 */
using UnityEngine;

public class Add_Force_On_Trigger_Enter : MonoBehaviour
{
    public float forceToAdd = 5000;
    void OnTriggerEnter(Collider other)
    {
        if (this.enabled == true)
        {
            Rigidbody rigidbody = other.GetComponent<Rigidbody>();
            rigidbody.AddForce(new Vector3(0, forceToAdd, 0));
        }
    }
}
