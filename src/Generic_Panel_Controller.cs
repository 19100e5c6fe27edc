/*
 * A panel that is shown or hidden as a whole, by Toggle_Panel_Controller.
 */
using UnityEngine;

public class Generic_Panel_Controller : MonoBehaviour
{
	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}
}
