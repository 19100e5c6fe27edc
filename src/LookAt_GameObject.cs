/*
 * Each frame, turns this object so its forward axis points at the assigned target transform.
 */
using UnityEngine;

public class LookAt_GameObject : MonoBehaviour
{
    public Transform _TargetTransform;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Throws every frame if _TargetTransform is unassigned.
        transform.LookAt(_TargetTransform);
    }
}
