using UnityEngine;

public class Follow_Object : MonoBehaviour {

    Vector3 Offset;

    // the target we are following
    public GameObject ObjectToFollow;

    public float Smoothing = 5f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 targetCamPos = ObjectToFollow.transform.position;
        Quaternion targetCamRot = ObjectToFollow.transform.rotation;
        transform.position = Vector3.Lerp(transform.position, targetCamPos, Smoothing * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetCamRot, 1f * Time.deltaTime);
    }
}
