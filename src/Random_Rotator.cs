/*
 * Gives the object a random constant spin. It adds a Rigidbody if one is missing, removes gravity
 * and angular drag, and sets a random angular velocity whose axis lies in the x-y plane, since
 * insideUnitCircle is two-dimensional.
 */
using UnityEngine;

public class Random_Rotator : MonoBehaviour
{
	Rigidbody _Rigidbody;
	public float Tumble = 2f;

	// Use this for initialization
	void Start ()
	{
		_Rigidbody = this.GetComponent<Rigidbody> ();
		if (!_Rigidbody)
		{
			_Rigidbody = this.gameObject.AddComponent<Rigidbody> ();
		}
		_Rigidbody.angularDrag = 0;
		_Rigidbody.useGravity = false;
		_Rigidbody.angularVelocity = Random.insideUnitCircle * Tumble;
	}


}
