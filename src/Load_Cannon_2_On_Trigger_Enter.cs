/*
 * Calls Load_Cannon on the assigned Cannon_2_Controller when a collider whose object name is
 * exactly The_Egg(Clone) enters this trigger.
 */
using UnityEngine;

public class Load_Cannon_2_On_Trigger_Enter : MonoBehaviour
{
    public Cannon_2_Controller _Cannon_2_Controller;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // The match is on the exact object name, so an egg object with any other name never loads
        // the cannon.
        if (other.name == "The_Egg(Clone)")
        {
            _Cannon_2_Controller.Load_Cannon();
        }
    }
}
