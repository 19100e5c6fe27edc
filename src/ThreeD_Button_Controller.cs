/*
 * Flips the Animator's isPressed bool whenever the left mouse button is released while the main
 * camera's ray under the cursor hits this object's transform first.
 */
using UnityEngine;

public class ThreeD_Button_Controller : MonoBehaviour {

    private Animator _Animator;

	void Start () {
        _Animator = GetComponent<Animator>();
	}
	
	void Update () {

        RaycastHit hit;
        if(Input.GetMouseButtonUp(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == transform)
        {
            if(_Animator.GetBool("isPressed"))
            {
                _Animator.SetBool("isPressed", false);
            }

            else if(!_Animator.GetBool("isPressed"))
            {
                _Animator.SetBool("isPressed", true);
            }
        }
		
	}
}
