/*
 * Enables the Flip_And_Catch component of the bowl when the bowl itself enters this trigger; the
 * component is looked up once in Start, so The_Bowl must be assigned by then.
 */
using UnityEngine;

public class Activate_Flip_And_Catch : MonoBehaviour
{
    public GameObject The_Bowl;

    Flip_And_Catch _Flip_And_Catch;

    void Start()
    {
        _Flip_And_Catch = The_Bowl.GetComponent<Flip_And_Catch>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == The_Bowl)
        {
            _Flip_And_Catch.enabled = true;
            Game_Manager.Instance.DebugLog("Activate filp and catch");
        }
    }
}
