/*
 * When a collider whose object name equals otherTriggerName enters this trigger while the
 * component is enabled, the named sound plays after timeOutBeforeStart seconds.
 */
using UnityEngine;

public class PlayAudio_OnTriggerEnter : MonoBehaviour
{
	public string _clipName;
	public float timeOutBeforeStart;
	private string Animator_Name;
	public string otherTriggerName = "The_Egg(Clone)";
	// Use this for initialization
	void Start ()
	{

	}

	void OnTriggerEnter (Collider other)
	{
		if (this.enabled && other.name == otherTriggerName)
		{
			// Each qualifying entry schedules its own delayed play.
			Invoke ("Run", timeOutBeforeStart);
		}
	}

	void Run ()
	{
		Game_Manager.Instance._Sound_Manager.PlaySound (_clipName);

	}
}
