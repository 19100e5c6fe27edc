using UnityEngine;

public class Follow_The_Egg : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
        if (Level_Controller.Instance.The_Egg_Clone!=null)
        {
            transform.position = Level_Controller.Instance.The_Egg_Clone.transform.position;
        }

	}
}
