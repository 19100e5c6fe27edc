/*
 * Hides its own GameObject, and so its children, when Close is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Close_Panel_Controller : MonoBehaviour {
	
	public Close_Panel_Controller () {
		
	}

	public void Close(){
			gameObject.SetActive(false);
	}
}
