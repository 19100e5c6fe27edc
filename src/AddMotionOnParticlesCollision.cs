/*
 * Moves this object along a path of straight segments when particles from the object named
 * ParticlesGameobjectName hit it. Awake checks the path, and Initiation turns each pair of
 * neighbouring path points into a Line_Class holding a two-coordinate line equation.
 * OnParticleCollision finds the segments whose equations the current position satisfies, picks one
 * along with a push direction, and starts LerpPosition. LerpPosition eases the object along that
 * direction while every step still satisfies the chosen line. Collision_Direction is shared state:
 * OnParticleCollision writes it, possibly replacing it with a point from Farthest_Corrected_Point,
 * and LerpPosition reads it when it starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AddMotionOnParticlesCollision : MonoBehaviour 
{
	Rigidbody _Rigidbody;
	public string ParticlesGameobjectName;
	bool _isRunning = false;

	float ForceToRecieve = 50;
	Vector3 Collision_Direction;

	public Ping_Bong_Path_Definition _ConstrainPath;
	
	int Num_Of_Points;
	int Num_Of_Lines;

	Vector3 Bowl_Start_Position;

	/// <summary>
	/// World distance covered by one push; LerpPosition ends StepSize from its start unless it
	/// leaves the line first.
	/// </summary>
	public float StepSize = 10;

	IEnumerator _Coroutine = null;

	/// <summary>
	/// One entry per neighbouring pair of path points, filled once by Initiation; with N points
	/// there are N-1 entries, matching Num_Of_Lines.
	/// </summary>
	List<Line_Class> _Line = new List<Line_Class>();
	/// <summary>
	/// Rebuilt on each particle hit with the segments the object currently sits on; at a path
	/// corner it can hold two.
	/// </summary>
	List<Line_Class> _LinePassingOverPoint = new List<Line_Class>();

	void Awake ()
	{
		// Both checks return before Initiation, so on failure Num_Of_Lines stays 0 and particle
		// hits find no lines and do nothing.
		if(_ConstrainPath == null)
		{
			Debug.LogError("AddMotionOnParticlesCollision : \nPath is null - please check !");
			Debug.Break();
			return;
		}
		if(_ConstrainPath.Num_Of_Points()<=1)
		{
			Debug.LogError("AddMotionOnParticlesCollision : \nThere most be more than 1 points in Path for this script to work - please check !");
			Debug.Break();
			return;
		}
		
		_Rigidbody = GetComponent<Rigidbody>();

		Initiation();
	}

	void Initiation()
	{
		Num_Of_Points = _ConstrainPath.Num_Of_Points();
		Num_Of_Lines = Num_Of_Points - 1;

		Bowl_Start_Position = _ConstrainPath.Points[0].position;
		// Snaps the object to the first path point so it starts on the first segment's equation.
		this.transform.position = Bowl_Start_Position;

		for(int i=0 ; i < Num_Of_Lines; i++)
		{
			_Line.Add (new Line_Class());
			_Line[i].Point_A = _ConstrainPath.Points[i].position;

			_Line[i].Point_B = _ConstrainPath.Points[i+1].position;
			_Line[i].Calculate_Line_Parameters();
			
			Game_Manager.Instance.DebugLog("_Line[" + i + "].Point_A = " + _Line[i].Point_A);
			Game_Manager.Instance.DebugLog("_Line[" + i + "].Point_B = " + _Line[i].Point_B);
		}
	}

	void Start () 
	{

	}
	

	void OnParticleCollision(GameObject other)
	{
		bool noLineIsPassingOverBowl = true;

		// The enabled check makes a disabled component ignore hits, and only particles from the
		// named object count.
		if( this.enabled && other.name == ParticlesGameobjectName)
		{
			// Points from the particle system's object to this object, so the push carries the
			// object away from the emitter.
			Collision_Direction = this.transform.position - other.transform.position;
			_LinePassingOverPoint.Clear();
			
			for(int i =0 ; i < Num_Of_Lines; i++)
			{
				bool Result = Check_Position(this.transform.position,_Line[i]);

				if(Result)
				{
					_LinePassingOverPoint.Add(_Line[i]);
				}
			}

			// Takes the first candidate segment whose equation the direction vector itself
			// satisfies, treating the vector as a point under the same two-coordinate test.
			for(int i = 0; i < _LinePassingOverPoint.Count; i++)
			{
				if(Check_Position(Collision_Direction, _LinePassingOverPoint[i]))
				{
					Game_Manager.Instance.DebugLog("Dx solving line equation - Starting to lerp towards Dx");
					StartCoroutine(LerpPosition(_LinePassingOverPoint[i]));
					noLineIsPassingOverBowl = false;
					break;
				}
			}

			if(noLineIsPassingOverBowl)
			{
				Game_Manager.Instance.DebugLog("Dx is not solving any of selected lines equation. going for next process.");

				if(_LinePassingOverPoint.Count == 1)
				{
					Game_Manager.Instance.DebugLog("Bowl touching 1 line - Dx not solving its equation");

					Collision_Direction = Farthest_Corrected_Point(Collision_Direction,_LinePassingOverPoint[0]);
					Game_Manager.Instance.DebugLog("Start lerping towards Farthest Corrected Dx");
					StartCoroutine(LerpPosition(_LinePassingOverPoint[0]));
					
				}
				else if(_LinePassingOverPoint.Count >= 2)
				{
					Game_Manager.Instance.DebugLog("Bowl touching 2 lines - Dx not solving any of their equations");
					Game_Manager.Instance.DebugLog("Selecting the line which makes smaller angle with Dx");
					
					// Vector3.Angle returns 0 to 180, so with the <= test the first line always
					// sets the index and later lines win ties.
					float MinimumAngle = 180;
					int Minimum_Angle_Line_Index = -1;
					
					for(int i = 0; i < _LinePassingOverPoint.Count; i++)
					{
						Vector3 Line_Position_Vector = Vector3.zero;
						
						// Uses the segment end farther from the object, so the vector from that
						// end to the object runs along the segment toward the object.
						if(Vector3.Distance(this.transform.position,_LinePassingOverPoint[i].Point_A ) < Vector3.Distance(this.transform.position,_LinePassingOverPoint[i].Point_B ))
						{
							Line_Position_Vector = _LinePassingOverPoint[i].Point_B;
						}
						else
						{
							Line_Position_Vector = _LinePassingOverPoint[i].Point_A;
						}
						
						float New_Minimum_Angle = 180;
						
						New_Minimum_Angle = Vector3.Angle(Collision_Direction, (this.transform.position - Line_Position_Vector));
						
						if(New_Minimum_Angle <= MinimumAngle)
						{
							Minimum_Angle_Line_Index = i;
							MinimumAngle = New_Minimum_Angle;
						}
					}
					
					if(Minimum_Angle_Line_Index > -1)
					{
						Collision_Direction = Farthest_Corrected_Point(Collision_Direction,_LinePassingOverPoint[Minimum_Angle_Line_Index]);
						
						Game_Manager.Instance.DebugLog("Start lerping towards Farthest Corrected Dx");
						StartCoroutine(LerpPosition(_LinePassingOverPoint[Minimum_Angle_Line_Index]));
					}
				}
			}

		}
	}

	/// <summary>
	/// Runs only if no other LerpPosition is active; a call made meanwhile ends at once without
	/// moving. The easing sin(t·π/2) moves fast first and slows at the end: 1.5 s into the 3 s
	/// journey t is 0.5 and the object has covered about 70.7% of StepSize.
	/// </summary>
	IEnumerator LerpPosition(Line_Class _localline)
	{
		if(!_isRunning)
		{
			_isRunning = true;

			Game_Manager.Instance.DebugLog("I made it here cccccccccccccccccccccccccccccccccccc");

			Vector3 Start_Position = this.transform.position;

	
			// The end is read from Collision_Direction once, so later hits that change the field
			// do not steer a run already under way.
			Vector3 End_Position = Start_Position + Collision_Direction.normalized * StepSize;

			float currentLerpTime = 0f;
			float Journey_Time = 3;

			while(currentLerpTime < Journey_Time)
			{
				currentLerpTime += Time.deltaTime;
				float lerpT = currentLerpTime/Journey_Time;
				
				lerpT = Mathf.Sin(lerpT * Mathf.PI * (0.5f));
				
				Vector3 Temp_Position = Vector3.Lerp(Start_Position,End_Position,lerpT);

				// Each step must still satisfy the segment's equation; the first step that does
				// not ends the run where the object last stood.
				if(Check_Position(Temp_Position,_localline))
				{
					this.transform.position = Temp_Position;
				}
				else
				{
					Game_Manager.Instance.DebugLog("next lerp point is out of line - lerping is stopped !!");
					break;
				}
				yield return new WaitForFixedUpdate ();

			}

			_isRunning = false;
		}
	}


	/// <summary>
	/// Tests only the two coordinates named by Selected_Check, so the third coordinate is ignored;
	/// Mathf.Approximately allows tiny float error. A line left with Selected_Check 0 matches
	/// nothing. Example: for y = 0.5x + 0 (check 1), (2, 1, 7) matches and (2, 1.2, 0) does not.
	/// </summary>
	bool Check_Position(Vector3 _position, Line_Class _line)
	{
		bool Result = false;

		if(_line.Selected_Check == 1)
		{
			if(Mathf.Approximately(_position.y, (_line.Slope * _position.x)+_line.C))
			{
				Result = true;
			}
		}
		else if(_line.Selected_Check == 2)
		{
			if(Mathf.Approximately(_position.z, (_line.Slope * _position.x)+_line.C))
			{
				Result = true;
			}
		}
		else if(_line.Selected_Check == 3)
		{
			if(Mathf.Approximately(_position.z, (_line.Slope * _position.y)+_line.C))
			{
				Result = true;
			}
		}

		return Result;
	}


	/// <summary>
	/// Builds two points on the line near _point: A keeps _point's independent coordinate and
	/// solves for the other, B keeps the dependent coordinate and solves back, and the unused axis
	/// is set to 0. It returns whichever is farther from the object, B on a tie. Example with y =
	/// 2x + 1 and _point (3, 4, 9): A is (3, 7, 0), B is (1.5, 4, 0).
	/// </summary>
	Vector3 Farthest_Corrected_Point(Vector3 _point, Line_Class _localline)
	{
		Vector3 Target_Point = Vector3.zero;
		
		Vector3 Conrrected_Point_A = Vector3.zero;
		Vector3 Conrrected_Point_B = Vector3.zero;
		
		if(_localline.Selected_Check == 1)
		{
			Conrrected_Point_A.x = _point.x;
			Conrrected_Point_A.y = _localline.Slope * Conrrected_Point_A.x + _localline.C;
			Conrrected_Point_A.z = 0;
			
			Conrrected_Point_B.y = _point.y;
			Conrrected_Point_B.x = (Conrrected_Point_B.y - _localline.C)/_localline.Slope;
			Conrrected_Point_B.z = 0;
		}
		else if(_localline.Selected_Check == 2)
		{
			Conrrected_Point_A.x = _point.x;
			Conrrected_Point_A.z = _localline.Slope * Conrrected_Point_A.x + _localline.C;
			Conrrected_Point_A.y = 0;
			
			
			Conrrected_Point_B.z = _point.z;
			Conrrected_Point_B.x = (Conrrected_Point_B.z - _localline.C)/_localline.Slope;
			Conrrected_Point_B.y = 0;
		}
		else if(_localline.Selected_Check == 3)
		{
			Conrrected_Point_A.y = _point.y;
			Conrrected_Point_A.z = _localline.Slope * Conrrected_Point_A.y + _localline.C;
			Conrrected_Point_A.x = 0;
			
			
			Conrrected_Point_B.z = _point.z;
			Conrrected_Point_B.y = (Conrrected_Point_B.z - _localline.C)/_localline.Slope;
			Conrrected_Point_B.x = 0;
		}
		
		
		if(Vector3.Distance(this.transform.position, Conrrected_Point_A) > Vector3.Distance(this.transform.position, Conrrected_Point_B))
		{
			Target_Point = Conrrected_Point_A;
		}
		else
		{
			Target_Point = Conrrected_Point_B;
		}
		
		return Target_Point;
	}



	
	/// <summary>
	/// One straight segment between two path points, described by an equation in two coordinates
	/// chosen by which axis stays constant.
	/// </summary>
	class Line_Class
	{
		public Vector3 Point_A;
		public Vector3 Point_B;
		public float Slope; 
		public float C; 
		public float Length; 
		
		/// <summary>
		/// 1 means y = Slope·x + C, 2 means z = Slope·x + C, 3 means z = Slope·y + C; 0 means no
		/// case applied.
		/// </summary>
		public int Selected_Check;
		
		public Line_Class()
		{
			
		}
		
		public void Calculate_Line_Parameters()
		{
			float x = Point_B.x - Point_A.x;
			float y = Point_B.y - Point_A.y;
			float z = Point_B.z - Point_A.z;
			
			// Cases are tried in the order z, y, x, so a segment constant in two axes takes the
			// first matching case. Example: A (0,0,0) and B (4,2,0) give a z difference of 0,
			// Slope 0.5, C 0 and check 1. A segment changing in all three axes keeps
			// Selected_Check 0.
			if(z == 0)
			{
				Slope = y/x;
				C = Point_A.y - (Slope*Point_A.x);
				Selected_Check = 1;
			}
			else if(y == 0)
			{
				Slope = z/x;
				C = Point_A.z - (Slope*Point_A.x);
				Selected_Check = 2;
			}
			else if(x == 0)
			{
				Slope = z/y;
				C = Point_A.z - (Slope*Point_A.y);
				Selected_Check = 3;
			}

			Length = Vector3.Distance(Point_A, Point_B);
		}

		/// <summary>
		/// Same test as the outer Check_Position but with exact float equality, so points off the
		/// line by rounding alone fail.
		/// </summary>
		bool Check_Position(Vector3 _position)
		{
			bool Result = false;
			
			if(Selected_Check == 1)
			{
				if(_position.y == (Slope* _position.x)+C)
				{
					Result = true;
				}
			}
			else if(Selected_Check == 2)
			{
				if(_position.z == (Slope* _position.x)+C)
				{
					Result = true;
				}
			}
			else if(Selected_Check == 3)
			{
				if(_position.z == (Slope* _position.y)+C)
				{
					Result = true;
				}
			}
			
			return Result;
		}
	}



}
