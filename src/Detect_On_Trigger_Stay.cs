/*
 * Sits on a bowl's "Activation_Region" trigger. Result is true while the object named
 * otherTriggerName (the egg) stays inside the trigger.
 */
using UnityEngine;

public class Detect_On_Trigger_Stay : MonoBehaviour
{
	public string otherTriggerName = "The_Egg(Clone)";
	bool _isInside;

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.name == otherTriggerName) _isInside = true;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == otherTriggerName) _isInside = false;
	}

	void OnDisable()
	{
		_isInside = false;
	}

	public bool Result()
	{
		return _isInside;
	}
}
