using UnityEngine;

public class Scene_Camera : MonoBehaviour {

	Animator Anim;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
