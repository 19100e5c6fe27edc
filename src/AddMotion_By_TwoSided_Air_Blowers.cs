/*
 * Pushes the parent object back and forth between the first two points of a path when it enters
 * one of two named trigger colliders. Collider_1_Name starts an eased move toward point 1 and
 * Collider_2_Name one toward point 0. Each hit stops any move in progress and starts a new one
 * from the parent's current position.
 */
using UnityEngine;
using System.Collections;

public class AddMotion_By_TwoSided_Air_Blowers : MonoBehaviour 
{
	Rigidbody _Rigidbody;
	bool _isRunning = false;
	bool _isGravityLerping = false;
	
	public Ping_Bong_Path_Definition _ConstrainPath;
	IEnumerator _Coroutine = null;
	bool First_Lerp_Ready = true;
	bool Second_Lerp_Ready = false;
	
	Vector3 Distance_Vector_1;
	Vector3 Distance_Vector_2;
	
	IEnumerator Gravity_Coroutine = null;
	
	public bool UseGravity = false;
	
	public string Collider_1_Name = "Air_Burst_Box_Collider_1";
	public string Collider_2_Name = "Air_Burst_Box_Collider_2";
	public float StepSize = 16;
	
	void Awake ()
	{
		if(_ConstrainPath == null)
		{
			Debug.LogError("AddMotion_By_TwoSided_Air_Blowers : \nPath is null - please check !");
			Debug.Break();
			return;
		}

		_Rigidbody = GetComponent<Rigidbody>();
		
		// Opposite directions along the segment from point 0 to point 1; the path needs at least
		// two points.
		Distance_Vector_1 = _ConstrainPath.Points[1].position - _ConstrainPath.Points[0].position;
		Distance_Vector_2 = _ConstrainPath.Points[0].position - _ConstrainPath.Points[1].position;
	}
	
	void Start () 
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(this.enabled)
		{
			if(other.name == Collider_1_Name)
			{
				Game_Manager.Instance.DebugLog("AddMotion_By_TwoSided_Air_Blowers : \nI am hit by Air Brust Clone 1 .......................");
				
				Vector3 _localStartPosition = transform.parent.position;
				Vector3 _localEndPosition = _localStartPosition + Distance_Vector_1.normalized * StepSize;
				
				Game_Manager.Instance.DebugLog("AddMotion_By_TwoSided_Air_Blowers : \ninterrupting all other co-routines");
				// A stopped LerpPosition never reaches its own reset, so _isRunning is cleared
				// here or the new run would exit at once.
				StopAllCoroutines();
				_isRunning = false;
				StartCoroutine(LerpPosition(1,_localStartPosition,_localEndPosition));
			}
			else if(other.name == Collider_2_Name)
			{
				Vector3 _localStartPosition = transform.parent.position;
				Vector3 _localEndPosition = _localStartPosition + Distance_Vector_2.normalized * StepSize;
				
				Game_Manager.Instance.DebugLog("AddMotion_By_TwoSided_Air_Blowers : \ninterrupting all other co-routines");
				StopAllCoroutines();
				_isRunning = false;
				StartCoroutine(LerpPosition(0,_localStartPosition,_localEndPosition));
			}
		}
	}
	
	/// <summary>
	/// Moves the parent toward the StepSize end point over 2 s with sin(t·π/2) easing, snapping to
	/// path point lerpIndex and stopping once the parent is within 0.5 of it. The distance is
	/// measured before each step, so the snap happens on the step after the parent comes close.
	/// </summary>
	IEnumerator LerpPosition(int lerpIndex,Vector3 _localStartPosition,Vector3 _localEndPosition)
	{
		if(!_isRunning)
		{
			_isRunning = true;
			
			Game_Manager.Instance.DebugLog("AddMotion_By_TwoSided_Air_Blowers : \nLerping " + lerpIndex + " in progress...");
			
			float currentLerpTime = 0f;
			float Journey_Time = 2;
			
			while(currentLerpTime < Journey_Time)
			{
				currentLerpTime += Time.deltaTime;
				float _lerpT = currentLerpTime/Journey_Time;
				
				_lerpT = Mathf.Sin(_lerpT * Mathf.PI * (0.5f));
				
				Vector3 Temp_Position = Vector3.Lerp(_localStartPosition,_localEndPosition,_lerpT);
				
				float DistanceToGoal = Vector3.Distance(_ConstrainPath.Points[lerpIndex].position,this.transform.parent.position);
		
				if(DistanceToGoal <= 0.5f)
				{
					Game_Manager.Instance.DebugLog("AddMotion_By_TwoSided_Air_Blowers : \nLocking into position");
					transform.parent.position = _ConstrainPath.Points[lerpIndex].position;

					break;
				}
				else
				{
					transform.parent.position = Temp_Position;
					yield return new WaitForFixedUpdate ();
				}
			}

			_isRunning = false;
		}
	}
}
