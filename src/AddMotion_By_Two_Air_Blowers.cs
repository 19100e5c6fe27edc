/*
 * Moves the parent object up a three-point path in two stages when it enters named trigger
 * colliders, and can let it slide back down. Collider_1_Name pushes toward point 1 and
 * Collider_2_Name toward point 2, each only while its ready flag is set; reaching point 1 closes
 * the first stage and opens the second. After each push, LerpPosition hands over to
 * Gravity_Enumerator. When UseGravity is on and the segment just climbed rises, Gravity_Enumerator
 * eases the parent back toward the previous point and reopens the flags once it has moved away.
 * The ready flags, _isRunning, _isGravityLerping and Gravity_Coroutine are shared between these
 * coroutines.
 */
using UnityEngine;
using System.Collections;

public class AddMotion_By_Two_Air_Blowers : MonoBehaviour 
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
	/// <summary>
	/// When set, hits count only while Level_Controller reports the parent as the active bowl;
	/// otherwise hits count regardless of which bowl is active.
	/// </summary>
	public bool eggOnboard;

	public string Collider_1_Name = "Air_Burst_Box_Collider_1";
	public string Collider_2_Name = "Air_Burst_Box_Collider_2";
	public float StepSize = 16;

	void Awake ()
	{
		if(_ConstrainPath == null)
		{
			Debug.LogError("AddMotion_By_Two_Air_Blowers : \nPath is null - please check !");
			Debug.Break();
			return;
		}
		if(_ConstrainPath.Num_Of_Points()!=3)
		{
			Debug.LogError("AddMotion_By_Two_Air_Blowers : \nPath should have exactly 3 points - please check !");
			Debug.Break();
			return;
		}

		_Rigidbody = GetComponent<Rigidbody>();
	
		// Taken from the parent's position at Awake, so the first push direction depends on where
		// the parent starts, not on point 0.
		Distance_Vector_1 = _ConstrainPath.Points[1].position - transform.parent.position;
		Distance_Vector_2 = _ConstrainPath.Points[2].position - _ConstrainPath.Points[1].position;
	}

	void Start () 
	{

	}
	
	void OnTriggerEnter(Collider other)
	{
		if(this.enabled)
		{
			if(eggOnboard)
			{
				if(Level_Controller.Instance.Active_Bowl_GameObject == this.transform.parent.gameObject)
				{
					if(other.name == Collider_1_Name)
					{
						if(First_Lerp_Ready)
						{
							Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nI am hit by Air Brust Clone 1 .......................");

							Vector3 _localStartPosition = transform.parent.position;
							Vector3 _localEndPosition = _localStartPosition + Distance_Vector_1.normalized * StepSize;

							Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \ninterrupting all other co-routines");
							// StopAllCoroutines also ends a gravity slide; _isRunning is cleared
							// because a stopped LerpPosition never resets it.
							StopAllCoroutines();
							_isRunning = false;
							StartCoroutine(LerpPosition(1,_localStartPosition,_localEndPosition));
						}
					}
					else if(other.name == Collider_2_Name)
					{
						if(Second_Lerp_Ready)
						{
							Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nI am hit by Air Brust Clone 2 .......................");

							Vector3 _localStartPosition = transform.parent.position;
							Vector3 _localEndPosition = _localStartPosition + Distance_Vector_2.normalized * StepSize;

							Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \ninterrupting all other co-routines");
							StopAllCoroutines();
							_isRunning = false;
							StartCoroutine(LerpPosition(2,_localStartPosition,_localEndPosition));
						}
					}
				}
			}
			else
			{
				if(other.name == Collider_1_Name)
				{
					if(First_Lerp_Ready)
					{
						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nI am hit by Air Brust Clone 1 .......................");
						
						Vector3 _localStartPosition = transform.parent.position;
						Vector3 _localEndPosition = _localStartPosition + Distance_Vector_1.normalized * StepSize;

						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \ninterrupting all other co-routines");
						StopAllCoroutines();
						_isRunning = false;
						StartCoroutine(LerpPosition(1,_localStartPosition,_localEndPosition));
					}
				}
				else if(other.name == Collider_2_Name)
				{
					if(Second_Lerp_Ready)
					{
						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nI am hit by Air Brust Clone 2 .......................");
						
						Vector3 _localStartPosition = transform.parent.position;
						Vector3 _localEndPosition = _localStartPosition + Distance_Vector_2.normalized * StepSize;
						
						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \ninterrupting all other co-routines");
						StopAllCoroutines();
						_isRunning = false;
						StartCoroutine(LerpPosition(2,_localStartPosition,_localEndPosition));
					}
				}
			}
		}
	}

	IEnumerator LerpPosition(int lerpIndex,Vector3 _localStartPosition,Vector3 _localEndPosition)
	{
		if(!_isRunning)
		{
			_isRunning = true;

			Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nLerping " + lerpIndex + " in progress...");
			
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
					Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nLocking into position");
					transform.parent.position = _ConstrainPath.Points[lerpIndex].position;

					// Reaching point 1 closes stage one and opens stage two; reaching point 2
					// closes stage two, leaving both flags false until a gravity slide reopens
					// one.
					if(lerpIndex == 1)
					{
						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nfirst point reached - locking first lerp - allowing second lerp!");
						First_Lerp_Ready = false;
						Second_Lerp_Ready = true;
					}
					else if(lerpIndex == 2)
					{
						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nsecond point reached - locking second lerp!");
						Second_Lerp_Ready = false;
					}

					break;
				}
				else
				{
					transform.parent.position = Temp_Position;
					yield return new WaitForFixedUpdate ();
				}
			}
			
			// Sets up a slide back by one whole segment, as if from point lerpIndex to point
			// lerpIndex-1. Example: points (0,0,0) and (10,5,0) with the parent locked at (10,5,0)
			// give an end of (0,0,0). This runs whether the push reached the point or ran out its
			// 2 s.
			Vector3 Distance_Vector = _ConstrainPath.Points[lerpIndex].position - _ConstrainPath.Points[lerpIndex-1].position;
			_localEndPosition = (transform.parent.position - Distance_Vector);

			// Any earlier slide is stopped and its guard flag cleared before a new one starts, so
			// only one slide is tracked in Gravity_Coroutine.
			if(Gravity_Coroutine!=null)
			{
				StopCoroutine(Gravity_Coroutine);
				_isGravityLerping = false;

				Gravity_Coroutine = Gravity_Enumerator(lerpIndex,transform.parent.position,_localEndPosition);
				StartCoroutine(Gravity_Coroutine);
			}
			else
			{
				Gravity_Coroutine = Gravity_Enumerator(lerpIndex,transform.parent.position,_localEndPosition);
				StartCoroutine(Gravity_Coroutine);
			}
			
			_isRunning = false;
		}
	}
	
	/// <summary>
	/// Starts nothing unless UseGravity is on, no slide is running and the end lies lower than the
	/// start, which happens only when the climbed segment rises. After a 0.5 s pause it eases with
	/// 1 - cos(t·π/2), slow at first and faster at the end: halfway through the 2 s it has covered
	/// about 29.3% of the way.
	/// </summary>
	IEnumerator Gravity_Enumerator(int lerpIndex,Vector3 _localStartPosition,Vector3 _localEndPosition)
	{
		if(UseGravity && !_isGravityLerping)
		{
			if(_localStartPosition.y > _localEndPosition.y)
			{
				_isGravityLerping = true;
				
				Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nLerping Gravity in progress...");
				
				yield return new WaitForSeconds(0.5f);

				// A slide from point 1 closes the second push, and nothing in this slide reopens
				// it.
				if(lerpIndex == 1)
				{
					Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nTimeout - locking second lerp");
					Second_Lerp_Ready = false;
				}
				
				float currentLerpTime = 0f;
				float Journey_Time = 2f;
				
				while(currentLerpTime < Journey_Time)
				{
					currentLerpTime += Time.deltaTime;
					float _lerpT = currentLerpTime/Journey_Time;
					
					_lerpT = 1 - Mathf.Cos(_lerpT * Mathf.PI * (0.5f));
					
					Vector3 Temp_Position = Vector3.Lerp(_localStartPosition,_localEndPosition,_lerpT);

					float DistanceToGoal = Vector3.Distance(_ConstrainPath.Points[lerpIndex-1].position,this.transform.parent.position);
					
					// Once the parent is 0.5 or more away from the lower point, the push for this
					// segment opens again, so a blower can catch the object while it falls.
					if(DistanceToGoal >= 0.5f)
					{
						if(lerpIndex == 1)
						{
							First_Lerp_Ready = true;
						}
						else if(lerpIndex == 2)
						{
							Second_Lerp_Ready = true;
						}
					}

					if( DistanceToGoal <= 0.5f)
					{		
						Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nLocking into position");
						transform.parent.position = _ConstrainPath.Points[lerpIndex-1].position;

						if(lerpIndex == 1)
						{
							Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nfirst point reached !");
						}
						else if(lerpIndex == 2)
						{
							Game_Manager.Instance.DebugLog("AddMotion_By_Two_Air_Blowers : \nsecond point reached !");
						}

						// From point 2 onward, if the point just reached is itself higher than the
						// one before it, a further slide down that earlier segment starts with the
						// index lowered by one.
						if(lerpIndex >=2)
						{
							if(_ConstrainPath.Points[lerpIndex-1].position.y > _ConstrainPath.Points[lerpIndex-2].position.y)
							{
								Vector3 Distance_Vector = _ConstrainPath.Points[lerpIndex-1].position - _ConstrainPath.Points[lerpIndex-2].position;
								_localEndPosition = (transform.parent.position - Distance_Vector);

								if(Gravity_Coroutine!=null)
								{
									StopCoroutine(Gravity_Coroutine);
									_isGravityLerping = false;

									Gravity_Coroutine = Gravity_Enumerator(lerpIndex-1,transform.parent.position,_localEndPosition);
									StartCoroutine(Gravity_Coroutine);
								}
								else
								{
									Gravity_Coroutine = Gravity_Enumerator(lerpIndex-1,transform.parent.position,_localEndPosition);
									StartCoroutine(Gravity_Coroutine);
								}
							}
							break;
						}
						else
						{
							break;
						}
					}
					else
					{
						transform.parent.position = Temp_Position;
						yield return new WaitForFixedUpdate ();
					}
				}

				Gravity_Coroutine = null;
				_isGravityLerping = false;
			}
		}
	}
}
