/*
 * Moves its GameObject at a steady rate toward one of six axis directions, picked by Direction and
 * scaled by Speed. Translate is called without a Space argument, so the move is along the object's
 * own local axes.
 */
using UnityEngine;

public class Move_Object : MonoBehaviour
{
	
	public enum Axis
	{
		X_Plus,
		X_Minus,
		Y_Plus,
		Y_Minus,
		Z_Plus,
		Z_Minus
	}
	
	public Axis Direction = Axis.Z_Plus;
	public float Speed = 10;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step. With Speed 10 and a 0.02 s step,
	/// each call moves 0.2 units, which is 10 units per second.
	/// </summary>
	void FixedUpdate () {
		
		if(Direction == Axis.X_Plus) {
			Vector3 temp = new Vector3(1,0,0);
			transform.Translate( (temp * Time.deltaTime) * Speed);
		}
		else if(Direction == Axis.X_Minus) {
			Vector3 temp = new Vector3(-1,0,0);
			transform.Translate( (temp * Time.deltaTime) * Speed);
		}
		else if(Direction == Axis.Y_Plus) {
			Vector3 temp = new Vector3(0,1,0);
			transform.Translate( (temp * Time.deltaTime) * Speed);
		}
		else if(Direction == Axis.Y_Minus) {
			Vector3 temp = new Vector3(0,-1,0);
			transform.Translate( (temp * Time.deltaTime) * Speed);
		}
		else if(Direction == Axis.Z_Plus) {
			Vector3 temp = new Vector3(0,0,1);
			transform.Translate( (temp * Time.deltaTime) * Speed);
		}
		else if(Direction == Axis.Z_Minus) {
			Vector3 temp = new Vector3(0,0,-1);
			transform.Translate( (temp * Time.deltaTime) * Speed);
		}
	}
}
