/*
 * Flips the linked panel between shown and hidden on each call, passing the opposite of its
 * activeInHierarchy state to its SetActive.
 */
using UnityEngine;

public class Toggle_Panel_Controller : MonoBehaviour {

	public Generic_Panel_Controller _Panel_Controller;

	public void Toggle_Panel()
	{
		
		if (_Panel_Controller.gameObject.activeInHierarchy)
		{
			
			_Panel_Controller.SetActive(false);
		}
		else
		{
			
			_Panel_Controller.SetActive(true);
		} // if
	} // Toggle_Panel

	

} // Toggle_Panel_Controller
