using UnityEngine;

public class Follow_Last_Point : MonoBehaviour {

    public enum Follow_Type { MoveTowards, Lerp }

    // Specify how the Transform is moved when chasing our target
    public Follow_Type Motion_Type = Follow_Type.MoveTowards;

    // The target we are following
    public Ping_Bong_Path_Definition Path; //target
    Transform First_Point_Transform;
    Transform Last_Point_Transform;

    public float Speed = 10f;


    void Start()
    {
        if (Path == null)
        {
            Debug.LogError("Path cannot be null", gameObject);
            return;
        }
        First_Point_Transform = Path.Points[0];
        Last_Point_Transform = Path.Points[Path.Num_Of_Points() - 1];
        transform.position = First_Point_Transform.position;
    }

    // Update is called once per frame
    void Update () {

        if (Path == null)
        {
            return;
        }

        if (Path.Num_Of_Points()<=1)
        {
            Game_Manager.Instance.DebugLog("Path should have more than one point, please check !");
            return;
        }

           //Move Towards
        if (Motion_Type == Follow_Type.MoveTowards)
        {
            transform.position = Vector3.MoveTowards(transform.position, Last_Point_Transform.position, Time.deltaTime * Speed);
        }

        //Lerp
        //NOTE that Lerp will not follow the target exactly, but will follow behind.
        //this can be useful for smoothing out the motion.
        if (Motion_Type == Follow_Type.Lerp)
        {
                transform.position = Vector3.Lerp(transform.position, Last_Point_Transform.position, Time.deltaTime * Speed);
				
        }
    }

}
