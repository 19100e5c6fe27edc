/*
 * Fires the named Animator trigger once at start; needs an Animator on the same object.
 */
using UnityEngine;

public class Play_Animation : MonoBehaviour
{
	Animator _Animator;
	public string Trigger_Name;
	// Use this for initialization
	void Start ()
	{
		_Animator = this.gameObject.GetComponent<Animator> ();
		_Animator.SetTrigger (Trigger_Name);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
