/*
 * Each frame, turns this object toward the camera that Camera.main returned at Start; faceOnly
 * chooses the position-based LookAt call with world up.
 */
using UnityEngine;

public class LookAt_MainCamera : MonoBehaviour
{
    public bool faceOnly = false;

    Camera _Camera;

    // Use this for initialization
    void Start ()
    {
        // Cached once, so a main camera added or replaced later is not followed, and if none
        // exists when Start runs, Update throws every frame.
        _Camera = Camera.main;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!faceOnly)
        {
            transform.LookAt(_Camera.transform);
        }
        else
        {
            transform.LookAt(_Camera.transform.position, Vector3.up);
        }
    }
}
