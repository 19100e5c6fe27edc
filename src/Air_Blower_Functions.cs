/*
 * Performs a blow when the object is tapped: it plays the blower sound through the game's effects
 * mixer group and spawns a named air-burst clone at the spawn point. It then drives the parent's
 * first blend shape from 0 to 100 over 0.25 seconds and back down over 0.5 seconds. While
 * _isRunning is set, taps do nothing. Awake reads the skinned mesh renderer from the parent, so
 * the object needs a parent that has one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class Air_Blower_Functions : MonoBehaviour , IPointerDownHandler
{
    bool _isRunning = false;

    SkinnedMeshRenderer _BlowerSkinnedMeshRenderer;
    public GameObject AirBurstPrefab;
    public GameObject _SpawnPoint;
    /// <summary>
    /// Each spawned clone gets this name, so every burst from this blower shares one name.
    /// </summary>
    public string CloneName = "Air_Burst_Clone_1";

    [Header("Audio Settings")]
    public bool _audioSwitch = true;

    public void Awake()
    {
        _BlowerSkinnedMeshRenderer = transform.parent.gameObject.GetComponent<SkinnedMeshRenderer>();
    }

    void Start()
    {
        //empty - needed to get rid of warning (Air_Blower_Functions does not implement 'enabled')
    }

   public  void Blow() {

        StartCoroutine(Blow_Coroutine());
    }

    public void OnTriggerEnter(Collider other)
    {
      
    }
    

    
    IEnumerator Blow_Coroutine()
    {
        if (!_isRunning)
        {
            _isRunning = true;

            AudioClip _clip = Game_Manager.Instance.AirBlower_Clip;
            UnityEngine.Audio.AudioMixerGroup _mixerGroup = Game_Manager.Instance.sfxGroup;

            Game_Manager.Instance._Sound_Manager.PlaySound_Controlled(_clip, _mixerGroup, 1.0f, 1.0f, false);



           float currentLerpTime = 0.0f;
           float Journey_Time = 0.25f;

            GameObject Air_Burst_Clone = Instantiate(AirBurstPrefab, _SpawnPoint.transform.position, _SpawnPoint.transform.rotation);
            Air_Burst_Clone.name = CloneName;
            Air_Burst_Clone.SetActive(true);

            // The blend shape starts moving 0.075 seconds after the burst is spawned.
            yield return new WaitForSeconds(0.075f);

            // Lerp Forwards
            while (currentLerpTime < Journey_Time)
            {


                currentLerpTime = currentLerpTime + Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                // The weight grows with elapsed time; for example, at 0.125 seconds t is 0.5 and
                // the weight is 50.
                _BlowerSkinnedMeshRenderer.SetBlendShapeWeight(0, _lerpT * 100.0f);

                yield return null;
            }

   
            // Lerp Backwards
            //--------------------------------------------------------------------------------------------
            Journey_Time = 0.5f;
            currentLerpTime = Journey_Time;
            // Counting down from 0.5, the weight falls from 100 toward 0, and the loop ends once
            // the time drops below zero.
            while (currentLerpTime >= 0.0f)
            {
                currentLerpTime = currentLerpTime - Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                _BlowerSkinnedMeshRenderer.SetBlendShapeWeight(0, _lerpT * 100.0f);

                yield return null;
            }
            _BlowerSkinnedMeshRenderer.SetBlendShapeWeight(0, 0.0f);
            //--------------------------------------------------------------------------------------------
            _isRunning = false;
        }

        yield return null ;
    }

    /// <summary>
    /// Unity's event system calls this when a pointer presses on the object, which needs a
    /// raycaster able to hit it.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
		Game_Manager.Instance.DebugLog("Air_Blower_Functions : \n " + this.gameObject.name + " Was Clicked.");
        Blow();
    }
    
}
