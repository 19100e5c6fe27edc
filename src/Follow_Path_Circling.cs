using UnityEngine;

public class Follow_Path_Circling : MonoBehaviour {

	public enum Follow_Type { MoveTowards, Lerp }

    // Specify how the Transform is moved when chasing our target
    public Follow_Type Motion_Type = Follow_Type.MoveTowards;

    // The target we are following
    public Circling_Path_Definition Path;

    System.Collections.Generic.IEnumerator<Transform> _currentPoint;
    public float Speed = 10f;
    float Max_Distance_To_Goal=0.1f;

    void Start()
    {
        if (Path == null)
        {
			Debug.LogError("Path cannot be null", gameObject);
            return;
        }
        _currentPoint = Path.Get_Path_Enumerator();

        _currentPoint.MoveNext();

        if (_currentPoint.Current == null)
        {
            return;
        }

        transform.position = _currentPoint.Current.position;
    }

    void FixedUpdate()
    {

        if (_currentPoint == null || _currentPoint.Current == null)
        {
            return;
        }

        //Update the current point
        Update_CurrentPoint();

        //Move Towards
        if (Motion_Type == Follow_Type.MoveTowards)
        {
				transform.position = Vector3.MoveTowards(transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
        }

        //Lerp
        //NOTE that Lerp will not follow the target exactly, but will follow behind.
        //this can be useful for smoothing out the motion.
        if (Motion_Type == Follow_Type.Lerp)
        {
				transform.position = Vector3.Lerp(transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
				
        }
    }

    void Update_CurrentPoint()
    {
        float _SqrDistanceToGoal = (transform.position - _currentPoint.Current.position).sqrMagnitude;
        if (_SqrDistanceToGoal < Max_Distance_To_Goal*Max_Distance_To_Goal)
        {
            _currentPoint.MoveNext();
        }
    }
}
