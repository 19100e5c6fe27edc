/*
 * Gives its object a fixed name and keeps it alive across scene loads.
 */
using UnityEngine;

public class AppLovinEventsListener : MonoBehaviour {

	void Awake(){
		this.gameObject.name = "AppLovinEventsListener";
		DontDestroyOnLoad (this.gameObject);
	}

	void onAppLovinEventReceived(string ev)
	{
	}



}
