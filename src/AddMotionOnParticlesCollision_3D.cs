/*
 * Moves an object with a Rigidbody along a path of straight lines between neighbouring path points
 * whenever particles from the named object hit it. Awake checks the path, puts the object on the
 * first point and builds one Line_Class for each pair of neighbouring points. On each hit,
 * OnParticleCollision collects the lines whose equation the current position satisfies and picks a
 * push direction from the hit, corrected onto a line if needed. LerpPosition then eases the object
 * that way over three seconds and stops when the next point leaves the line. Collision_Direction
 * carries the chosen direction from the handler into the coroutine, and _isRunning keeps a second
 * move from starting while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddMotionOnParticlesCollision_3D : MonoBehaviour
{
	Rigidbody _Rigidbody;
	public string ParticlesGameobjectName;
	bool _isRunning = false;

	Vector3 Collision_Direction;
	float ForceToRecieve = 50.0f;
	/// <summary>
	/// Distance in world units covered by one move, because the end point is the start plus the
	/// normalized direction times this value.
	/// </summary>
	public float StepSize = 10.0f;
	public Ping_Bong_Path_Definition _ConstrainPath;

	int Num_Of_Points;
	int Num_Of_Lines;
	Vector3 Bowl_Start_Position;

	List<Line_Class> _Line = new List<Line_Class>();
	/// <summary>
	/// Holds the lines the current position lies on, gathered during a hit; only these are tested
	/// against the hit direction.
	/// </summary>
	List<Line_Class> _LinePassingOverPoint = new List<Line_Class>();
	IEnumerator _Coroutine;

	private void Awake()
	{
		if (_ConstrainPath == null)
		{
			Debug.LogError("AddMotionOnParticlesCollision_3D : \nPath is null - please check !");
			Debug.Break();
			return;
		}

		// At least two points are needed to form one line; with a single point Num_Of_Lines would
		// be zero.
		if (_ConstrainPath.Num_Of_Points() <= 1)
		{
			Debug.LogError("AddMotionOnParticlesCollision_3D : " +
				"\nThere most be more than 1 points in Path for" +
				" this script to work - please check !");
			Debug.Break();
			return;
		}

		_Rigidbody = GetComponent<Rigidbody>();
		Initiation();
	}

	void Initiation() 
	{
		Num_Of_Points = _ConstrainPath.Num_Of_Points();
		// Example: five path points give four lines, with line x running from point x to point
		// x+1.
		Num_Of_Lines = Num_Of_Points - 1;
		Bowl_Start_Position = _ConstrainPath.Points[0].position;
		transform.position = Bowl_Start_Position;

		for (int x = 0; x < Num_Of_Lines; x++)
        {
			_Line.Add(new Line_Class());
			_Line[x].Point_A = _ConstrainPath.Points[x].position;
			_Line[x].Point_B = _ConstrainPath.Points[x + 1].position;

			_Line[x].Calculate_Line_Parameters();

			Game_Manager.Instance.DebugLog("_Line[" + x + "].Point_A = " + _Line[x].Point_A);
			Game_Manager.Instance.DebugLog("_Line[" + x + "].Point_B = " + _Line[x].Point_B);
		}
	}

	void Start () 
	{
		//empty - needed to get rid of warning (AddMotionOnParticlesCollision_3D does not implement 'enabled')
	}

	void OnParticleCollision(GameObject other)
	{
		bool _Last_Test = true;

		if (enabled && other.name == ParticlesGameobjectName)
		{
			// The direction points from the particle object to this object, so the push goes away
			// from the source.
			Collision_Direction = transform.position - other.transform.position;
			_LinePassingOverPoint.Clear();

			for (int x = 0; x < Num_Of_Lines; x++)
            {
				bool Position_Check_Var = Check_Position(transform.position, _Line[x]);
				if (Position_Check_Var) { _LinePassingOverPoint.Add(_Line[x]); }
			}

			// Test 1 - whether Collision_Direction is satisfying a particular line equation

			for (int x = 0; x < _LinePassingOverPoint.Count; x++)
            {
				// If the direction itself satisfies a line's equation, the object moves that way
				// unchanged and the handler returns.
				if (Check_Position(Collision_Direction, _LinePassingOverPoint[x]))
                {
					Game_Manager.Instance.DebugLog("Dx solving line equation - Starting to lerp towards Dx");
					StartCoroutine(LerpPosition(_LinePassingOverPoint[x]));
					_Last_Test = false;
					return;
				}
            }

			// Test 2 - whether Collision_Direction is not satisfying any line equation

			if (_Last_Test)
			{
				Game_Manager.Instance.DebugLog("Dx is not solving any of selected lines equation. going for next process.");
				if (_LinePassingOverPoint.Count == 1)
				{
					Game_Manager.Instance.DebugLog("Bowl touching 1 line - Dx not solving its equation");
					// Replaces the direction with a point on the line's equation, choosing the
					// candidate farther from the object.
					Collision_Direction = Farthest_Corrected_Point(Collision_Direction, _LinePassingOverPoint[0]);
					Game_Manager.Instance.DebugLog("Start lerping towards Farthest Corrected Dx");
					StartCoroutine(LerpPosition(_LinePassingOverPoint[0]));
				}
				else if (_LinePassingOverPoint.Count >= 2)
				{
					Game_Manager.Instance.DebugLog("Bowl touching 2 lines - Dx not solving any of their equations");
					Game_Manager.Instance.DebugLog("Selecting the line which makes smaller angle with Dx");
					float Angle = 180.0f;
					int _Selected_x = -1;

					// For each line, takes the endpoint farther from the object and measures the
					// angle between the hit direction and the vector from that endpoint to the
					// object. The smallest angle wins, and ties go to the later line; for example,
					// angles of 30 and 60 degrees select the first line.
					for (int x = 0; x < _LinePassingOverPoint.Count; x++)
					{
						Vector3 Corr_Point = new Vector3();
						if (Vector3.Distance(transform.position, _LinePassingOverPoint[x].Point_A) < 
							Vector3.Distance(transform.position, _LinePassingOverPoint[x].Point_B))
						{ Corr_Point = _LinePassingOverPoint[x].Point_B; }
						else {  Corr_Point = _LinePassingOverPoint[x].Point_A; }

						float Angle_Check = Vector3.Angle(Collision_Direction, transform.position - Corr_Point);

						if (Angle_Check <= Angle) 
						{ _Selected_x = x; Angle = Angle_Check; }
					}

                    if (_Selected_x > -1)
                    {
						Collision_Direction = Farthest_Corrected_Point(Collision_Direction, _LinePassingOverPoint[_Selected_x]);
						Game_Manager.Instance.DebugLog("Start lerping towards Farthest Corrected Dx");
						StartCoroutine(LerpPosition(_LinePassingOverPoint[_Selected_x]));
					}
				}
			}
		}
	}

	/// <summary>
	/// Because of the _isRunning guard, a hit during a move starts a coroutine that ends at once,
	/// so moves never overlap.
	/// </summary>
	IEnumerator LerpPosition(Line_Class _localline)
	{
		if (!_isRunning)
		{
			_isRunning = true;
			Game_Manager.Instance.DebugLog("I made it here cccccccccccccccccccccccccccccccccccc");
			Vector3 Start_Position = transform.position;
			Vector3 End_Position = Start_Position + Collision_Direction.normalized * StepSize;
			float currentLerpTime = 0.0f;
			float Journey_Time = 3.0f;

			while (currentLerpTime < Journey_Time)
			{
				currentLerpTime = currentLerpTime + Time.deltaTime;
				float _lerpT = currentLerpTime / Journey_Time;
				// Sine easing starts fast and slows near the end; for example, a t of 0.5 becomes
				// sin(pi/4), about 0.707.
				_lerpT = Mathf.Sin(_lerpT * Mathf.PI * 0.5f);

				Vector3 Temp_Position = Vector3.Lerp(Start_Position, End_Position, _lerpT);
				// Each interpolated point must still satisfy the line's equation; the first one
				// that does not ends the move, leaving the object at the last accepted point.
				if (Check_Position(Temp_Position, _localline))
                    { transform.position = Temp_Position; }
                else 
				{ Game_Manager.Instance.DebugLog("next lerp point is out of line - lerping is stopped !!"); break; }

				// Steps are taken on fixed updates, while progress is still counted with
				// Time.deltaTime.
				yield return new WaitForFixedUpdate();
			}

			_isRunning = false;
		}
	}

	/// <summary>
	/// Tests a point against the line's equation in the plane it was built for: in case 1 y =
	/// Slope·x + C, in case 2 z = Slope·x + C, and in case 3 z = Slope·y + C. The comparison is
	/// approximate (float rounding), and any other Selected_Check gives false.
	/// </summary>
	bool Check_Position(Vector3 _position, Line_Class _line)
    {
		bool Result = false;

		if (_line.Selected_Check == 1)
        {
			if (Mathf.Approximately(_position.y, _line.Slope * _position.x + _line.C))
				{ Result = true; }
        }
		else if (_line.Selected_Check == 2)
        {
			if (Mathf.Approximately(_position.z, _line.Slope * _position.x + _line.C))
				{ Result = true; }
		}
		else  if (_line.Selected_Check == 3)
		{
			if (Mathf.Approximately(_position.z, _line.Slope * _position.y + _line.C))
				{ Result = true; }
		}
		return Result;
    }

	/// <summary>
	/// Builds two points on the line: one keeps the input's first coordinate and solves for the
	/// second, the other keeps the second and solves for the first, and the unused axis is set to
	/// 0. It returns the one farther from the object; for example, in case 1 with Slope 1, C 0 and
	/// input (2, 5, 0), the candidates are (2, 2, 0) and (5, 5, 0).
	/// </summary>
	Vector3 Farthest_Corrected_Point(Vector3 _point, Line_Class _localline) 
	{
		Vector3 _Selected_Point = new Vector3();
		Vector3 _Corrected_Point_1 = new Vector3();
		Vector3 _Corrected_Point_2 = new Vector3();

		if (_localline.Selected_Check == 1)
        {
			_Corrected_Point_1.x = _point.x;
			_Corrected_Point_1.y = _localline.Slope * _Corrected_Point_1.x + _localline.C;
			_Corrected_Point_1.z = 0;

			_Corrected_Point_2.y = _point.y;
			_Corrected_Point_2.x = (_Corrected_Point_2.y - _localline.C) / _localline.Slope;
			_Corrected_Point_2.z = 0;

		}
		else if (_localline.Selected_Check == 2)
		{
			_Corrected_Point_1.x = _point.x;
			_Corrected_Point_1.z = _localline.Slope * _Corrected_Point_1.x + _localline.C;
			_Corrected_Point_1.y = 0;

			_Corrected_Point_2.z = _point.z;
			_Corrected_Point_2.x = (_Corrected_Point_2.z - _localline.C) / _localline.Slope;
			_Corrected_Point_2.y = 0;

		}
		else if (_localline.Selected_Check == 3)
		{
			_Corrected_Point_1.y = _point.y;
			_Corrected_Point_1.z = _localline.Slope * _Corrected_Point_1.y + _localline.C;
			_Corrected_Point_1.x = 0;

			_Corrected_Point_2.z = _point.z;
			_Corrected_Point_2.y = (_Corrected_Point_2.z - _localline.C) / _localline.Slope;
			_Corrected_Point_2.x = 0;
		}

		if (Vector3.Distance(transform.position, _Corrected_Point_1) > Vector3.Distance(transform.position, _Corrected_Point_2))
			{ _Selected_Point = _Corrected_Point_1; }
		else { _Selected_Point = _Corrected_Point_2; }

		return _Selected_Point;

	}

	class Line_Class
	{
		// y = mx + c
		public Vector3 Point_A; // First Point
		public Vector3 Point_B; // Second Point
		public float Slope;
		public float C;
		public float Length;
		/// <summary>
		/// Chooses the axis pair the equation uses: 1 for x-y, 2 for x-z, 3 for y-z; it stays 0
		/// when the segment changes along all three axes.
		/// </summary>
		public int Selected_Check;

		public void Calculate_Line_Parameters() 
		{
			// point A = (x1, y1) , point B = (x2, y2) , slope= (y2-y1)/(x2-x1)
			float DiffX = Point_B.x - Point_A.x;
			float DiffY = Point_B.y - Point_A.y;
			float DiffZ = Point_B.z - Point_A.z;

			// The first axis with no change decides the plane; for example, A (0,0,0) and B
			// (2,4,0) give Slope 2, C 0 and case 1.
			if (DiffZ == 0) { Slope = DiffY / DiffX; C = Point_A.y - Slope * Point_A.x; Selected_Check = 1; }
			else if (DiffY == 0) { Slope = DiffZ / DiffX; C = Point_A.z - Slope * Point_A.x; Selected_Check = 2; }
			else if (DiffX == 0) { Slope = DiffZ / DiffY; C = Point_A.z - Slope * Point_A.y; Selected_Check = 3; }

			Length = Vector3.Distance(Point_A, Point_B);
		}
	}
}
