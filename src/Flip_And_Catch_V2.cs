/*
 * Turns this bowl face down when the egg comes into play inside its activation region, then turns
 * it back upright. The return is quick if this bowl has become the active bowl and slow otherwise.
 * Update watches the Detect_On_Trigger_Stay result and the level's Egg_In_Play flag, and starts
 * Full_Flip on the frame Egg_In_Play turns from false to true. Full_Flip drives the rotation in
 * fixed-update steps. The _isFullFlipRunning flag keeps a second flip from overlapping one in
 * progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class Flip_And_Catch_V2 : MonoBehaviour {

    public GameObject Facing_Down_GameObject;
    /// <summary>
    /// Duration of the downward turn only; the upward turn uses its own 0.1 or 0.5 second time.
    /// </summary>
    private float lerpTime_Between_Rotations_In_Seconds = 0.2f;

    [Header("Audio Settings")]
    public bool _audioSwitch = true;
    public AudioClip _clip;
    public AudioMixerGroup _MixerGroup;
    private AudioSource _audioSource;

    private GameObject Active_Bowl_GameObject;
    public GameObject Activation_Region;
    private Detect_On_Trigger_Stay _Detect_On_Trigger_Stay;
    private float currentLerpTime;
    private int Total_Rotation = 0;
    private Quaternion Start_Rotation;
    private bool Bowl_Flipped = false;
    private IEnumerator Temp_Coroutine;
    private bool Previous_Egg_In_Play;
    private bool Bowl_Initial_Dynamic_State;
    private bool _isFullFlipRunning = false;
    private bool _isFlipToNormalRunning = false;
    private Coroutine fullFlipCoroutine;

    // Use this for initialization

    private void Awake() {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.clip = _clip;
        _audioSource.outputAudioMixerGroup = _MixerGroup;
        _audioSource.playOnAwake = false;
        _audioSource.volume = 0.5f;
    }

    void Start() {
        // Captured once as the upright rotation every flip returns to.
        Start_Rotation = transform.rotation;
        _Detect_On_Trigger_Stay = Activation_Region.GetComponent<Detect_On_Trigger_Stay>();
    }

    // Update is called once per frame
    void Update() {

        Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;
        // With no active bowl the error is logged, Debug.Break pauses the editor, and this frame
        // is skipped.
        if (Active_Bowl_GameObject == null) {
            Debug.LogError("ActiveBowl gameobject can not be null, please check !");
            Debug.Break();
            return;
        }

        // Previous_Egg_In_Play holds last frame's value, so this fires only on the frame the egg
        // enters play, and only if it is in the region then.
        if (_Detect_On_Trigger_Stay.Result() &&                 // Detect whether the Egg is in trigger region 
                        Level_Controller.Instance.Egg_In_Play &&          // Check if Egg is in play.
                        Level_Controller.Instance.Just_Spawned == false &&
                        Previous_Egg_In_Play == false)
        {
            fullFlipCoroutine = StartCoroutine(Full_Flip());

            // The sound plays whenever a flip is requested, even if Full_Flip then finds a flip
            // already running and does nothing.
            if (_audioSwitch) {
                Game_Manager.Instance._Sound_Manager.PlaySound("FlipAndCatch_Clip");
            }
        }

        Previous_Egg_In_Play = Level_Controller.Instance.Egg_In_Play;
    }

    private IEnumerator Full_Flip() {
        // A call made while a flip runs skips the whole block and ends after one frame without
        // touching the rotation.
        if (!_isFullFlipRunning) {

            _isFullFlipRunning = true;
            Quaternion _startRotation = transform.rotation;
            Quaternion _endRotation = Facing_Down_GameObject.transform.rotation;
            currentLerpTime = 0f;

            // t climbs from 0 to 1 and slightly past; Lerp clamps, and the assignment after the
            // loop sets the exact facing-down rotation.
            while (currentLerpTime < lerpTime_Between_Rotations_In_Seconds) {   // FLIP DOWN. 
                currentLerpTime += Time.deltaTime;
                float t = (currentLerpTime / lerpTime_Between_Rotations_In_Seconds);

                transform.rotation = Quaternion.Lerp(_startRotation, _endRotation, t);
                yield return new WaitForFixedUpdate();
            }
            transform.rotation = _endRotation;

            float currentWaitTime = 0f;
            // Holds the bowl down until it becomes the active bowl or 0.5 s of summed delta time
            // pass, whichever is first. A bowl that is already active skips the wait.
            while (gameObject != Level_Controller.Instance.Active_Bowl_GameObject) {
                currentWaitTime += Time.deltaTime;

                if (currentWaitTime >= 0.5f) {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            _startRotation = transform.rotation;
            _endRotation = Start_Rotation;
            currentLerpTime = 0f;

            // The return takes 0.1 s if this bowl is now active and 0.5 s otherwise; at 0.02 s per
            // step that is 5 or 25 steps.
            float _journeyTime = 0.5f;
            if (gameObject == Level_Controller.Instance.Active_Bowl_GameObject)   // FLIP UP. Restore the rotation back to original position
                _journeyTime = 0.1f;

            while (currentLerpTime < _journeyTime) {
                currentLerpTime += Time.deltaTime;
                float t = (currentLerpTime / _journeyTime);

                transform.rotation = Quaternion.Lerp(_startRotation, _endRotation, t);
                yield return new WaitForFixedUpdate();
            }
            transform.rotation = _endRotation;

            // Cleared only after the return ends, so the next flip can start once this one is
            // fully upright.
            _isFullFlipRunning = false;
        }
        yield return null;
    }
}
