/*
 * While the object named Camera_Trigger stays in this trigger, the skybox exposure flashes to 3
 * twice. A thunder sound plays a second later. The next strike is then blocked for a whole number
 * of seconds from 20 to 29. OnTriggerStay starts a coroutine every physics step, and _isRunning
 * makes all but one return at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Thunder_Controller : MonoBehaviour {

    private bool _isRunning = false;
    private Material Skybox_Material;

	void Awake () {
        Skybox_Material = RenderSettings.skybox;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnTriggerStay(Collider other)
    {
        if(other.name == "Camera_Trigger")
        {
            StartCoroutine(Thunder());
        }
    }

    IEnumerator Thunder()
    {
        if(!_isRunning)
        {
            _isRunning = true;
            // The integer overload excludes its maximum, so the wait is between 20 and 29 seconds.
            float _randomWait = Random.Range(20, 30);
            Skybox_Material.SetFloat("_Exposure", 3f);
            yield return new WaitForSeconds(0.1f);
            Skybox_Material.SetFloat("_Exposure", 1f);
            yield return new WaitForSeconds(0.05f);
            Skybox_Material.SetFloat("_Exposure", 3f);
            yield return new WaitForSeconds(0.1f);
            Skybox_Material.SetFloat("_Exposure", 1f);
            yield return new WaitForSeconds(1f);
            Game_Manager.Instance._Sound_Manager.PlaySound("Thunder_TwoStrikes", 0.5f);
            yield return new WaitForSeconds(_randomWait);
            _isRunning = false;
            yield return null;
        }
    }

    void OnDisable()
    {
        // Leaves the shared skybox at normal exposure and clears the flag, so the next stay can
        // start a strike.
        Skybox_Material.SetFloat("_Exposure", 1f);
        _isRunning = false;
    }
}
