/*
 * Flips the active bowl face down on a mouse release that began and ended off UI, releases the egg
 * at the bottom, then after half a second turns the bowl back upright. Update checks the same
 * firing conditions as the egg-firing scripts and starts Double_Flip. Double_Flip runs each phase
 * as a timed slerp stepped at fixed-update intervals and ends on exact rotations. The
 * _isDoubleFlipRunning flag keeps overlapping calls from fighting over the rotation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class Flip_And_Release_V2 : MonoBehaviour {

    public GameObject Facing_Down_GameObject;
    [Header("Audio Settings")]
    public bool _audioSwitch = true;
    public AudioClip _clip;
    public AudioMixerGroup _MixerGroup;
    private AudioSource _audioSource;

    private GameObject Active_Bowl_GameObject;
    private int Total_Rotation = 0;
    private Quaternion Start_Rotation;
    private bool Bowl_Flipped = false;
    private bool Raycast_Object_Hit = false;
    private bool _isDoubleFlipRunning = false;

    // Use this for initialization

    private void Awake() {
        // Builds a silent AudioSource on this object, routed to the chosen mixer group at half
        // volume and not playing on creation.
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.clip = _clip;
        _audioSource.outputAudioMixerGroup = _MixerGroup;
        _audioSource.playOnAwake = false;
        _audioSource.volume = 0.5f;
    }

    void Start() {
        // Captured once as the upright rotation every flip returns to.
        Start_Rotation = transform.rotation;
    }

    // Update is called once per frame
    void Update() {
        Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;
        // With no active bowl the error is logged, Debug.Break pauses the editor, and this frame
        // is skipped.
        if (Active_Bowl_GameObject == null) {
            Debug.LogError("Flip And Release. \nActiveBowl gameobject can not be null, please check !");
            Debug.Break();
            return;
        }

        if (gameObject == Active_Bowl_GameObject) {

            if (Input.GetMouseButtonDown(0)) {
                // Remembers whether the press began over UI, so a tap that starts on a button
                // cannot fire on release.
                Raycast_Object_Hit = Game_Manager.Instance.IsPointerOverUIObject();
            }

            // All six tests must hold on the release frame; Firing must equal the exact string
            // Enabled.
            if (Level_Controller.Instance.The_Egg_Clone != null &&
                        Raycast_Object_Hit == false &&
                        Input.GetMouseButtonUp(0) &&
                        Game_Manager.Instance.IsPointerOverUIObject() == false &&
                        Level_Controller.Instance.Egg_In_Play == false &&
                        Level_Controller.Instance.Firing == "Enabled") {

                Bowl_Flipped = true;
                // Started by name; the sound below plays even when Double_Flip finds a flip
                // already running.
                StartCoroutine("Double_Flip");

                if (_audioSwitch) {
                    Game_Manager.Instance._Sound_Manager.PlaySound("FlipAndRelease_Clip");
                }
            }
        }
    }

    private IEnumerator Double_Flip() {

        // A call made while a flip runs skips the block and ends after one frame.
        if (!_isDoubleFlipRunning) {
            _isDoubleFlipRunning = true;

            Quaternion startRotation = transform.rotation;
            Quaternion endRotation = Facing_Down_GameObject.transform.rotation;

            // FLIP DOWN. 
            float currentLerpTime = 0f;
            float _journeyTime = 0.2f;
            while (currentLerpTime < _journeyTime) {
                currentLerpTime += Time.deltaTime;
                // t is elapsed time over 0.2 s; if each step adds 0.02 s, t goes 0.1, 0.2 and so
                // on, so the turn takes about 10 steps.
                float _lerpTime = (currentLerpTime / _journeyTime);

                transform.rotation = Quaternion.Slerp(startRotation, endRotation, _lerpTime);
                yield return new WaitForFixedUpdate();
            }
            // Sets the exact end rotation after any overshoot or shortfall in the last step.
            transform.rotation = endRotation;

            // The release happens with the bowl fully down, before the half-second pause.
            Release_The_Egg();

            yield return new WaitForSeconds(0.5f);

            // FLIP UP.
            currentLerpTime = 0f;
            _journeyTime = 0.5f;
            startRotation = transform.rotation;
            endRotation = Start_Rotation;

            while (currentLerpTime < _journeyTime) {
                currentLerpTime += Time.deltaTime;
                float _lerpTime = (currentLerpTime / _journeyTime);

                transform.rotation = Quaternion.Slerp(startRotation, endRotation, _lerpTime);
                yield return new WaitForFixedUpdate();
            }
            transform.rotation = endRotation;
            // Cleared only after the return, so a new flip can start at the earliest about 1.2 s
            // (0.2 + 0.5 + 0.5) after the previous one began.
            _isDoubleFlipRunning = false;
        }

        yield return null;
    }

    void Release_The_Egg() {
        // Does nothing if no egg clone exists; otherwise it detaches the clone and hands it to
        // physics without any push.
        if (Level_Controller.Instance.The_Egg_Clone != null) {
            Level_Controller.Instance.The_Egg_Clone.transform.parent = null;

            Level_Controller.Instance.The_Egg_Clone.isKinematic = false;
            Level_Controller.Instance.The_Egg_Clone.useGravity = true;
        }
    }

}
