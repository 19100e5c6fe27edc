/*
 * Drives a cannon that is a child of a bowl object and works like the blend-shape cannon. The
 * difference is that loading and firing are shown by moving LoadingShaft down 1.5 units and back.
 * Only when the parent bowl is Level_Controller's active bowl does a mouse release outside the UI
 * fire the shared egg rigidbody, by detaching it and applying a relative force. Center_Egg makes
 * this bowl active, moving the camera if needed, and seats the egg kinematically at the bowl's
 * origin. Load_Cannon calls it and then starts the loading animation. The _isRunning flags keep
 * each animation from running twice and block firing while either runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Cannon_2_Controller : MonoBehaviour
{
    public GameObject LoadingShaft;
    public bool AutoFire;
    public GameObject _CameraPoint;

    public GameObject BodyCollider;

    private GameObject Active_Bowl_GameObject;

    private bool Raycast_Object_Hit = false;

    /// <summary>
    /// Applied once, along the egg's local Y axis, when it fires.
    /// </summary>
    public float FiringForce = 7500;
    public bool GravityOnEgg = true;

    private bool _isRunning = false;
    private bool _isRunning_2 = false;

    public float _CameraLerpTime = 2f;

    public AudioClip _loadingClip;
    public AudioClip _fireClip;

    [Header("Audio Settings")]
    public bool _audioSwitch = true;
    public AudioMixerGroup _MixerGroup;
    [Range(0f, 1f)]
    public float _volume = 0.25f;
    public float _maxDistance = 30f;

    private AudioSource _audioSource;

    /// <summary>
    /// Creates a 3D source with logarithmic rolloff from 1 unit to _maxDistance and no doppler or
    /// reverb. _volume and _maxDistance are read only at this point.
    /// </summary>
    private void Awake()
    {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.outputAudioMixerGroup = _MixerGroup;
        _audioSource.playOnAwake = false;
        _audioSource.volume = _volume;
        _audioSource.dopplerLevel = 0;
        _audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
        _audioSource.reverbZoneMix = 0;
        _audioSource.minDistance = 1f;
        _audioSource.maxDistance = _maxDistance;
    }

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        // Level_Controller's active bowl is read each frame. If it is null, the editor is paused
        // and this frame is skipped.
        Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;
        if (Active_Bowl_GameObject == null)
        {
            Debug.LogError("ActiveBowl gameobject can not be null, please check !");
            Debug.Break();
            return;
        }


        // Input is handled only by the cannon whose parent is the active bowl.
        if (transform.parent.gameObject == Active_Bowl_GameObject)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Whether the press began on UI is stored, so a release elsewhere still cannot
                // fire.
                Raycast_Object_Hit = Game_Manager.Instance.IsPointerOverUIObject();
            }

            // Every condition must hold: an egg exists, press and release are off the UI, no egg
            // is in play, Firing equals "Enabled", and no shaft animation is running.
            if (Level_Controller.Instance.The_Egg_Clone != null && !Raycast_Object_Hit && Input.GetMouseButtonUp(0) && !Game_Manager.Instance.IsPointerOverUIObject() && !Level_Controller.Instance.Egg_In_Play && Level_Controller.Instance.Firing == "Enabled" && !_isRunning_2 && !_isRunning)
            {
                Game_Manager.Instance.DebugLog("I am trying to fire the egg");

                // Unparented before physics is enabled so the egg no longer moves with the bowl.
                Level_Controller.Instance.The_Egg_Clone.transform.parent = null;

                Level_Controller.Instance.Egg_In_Play = true;
                Level_Controller.Instance.The_Egg_Clone.isKinematic = false;
                Level_Controller.Instance.The_Egg_Clone.constraints = RigidbodyConstraints.None;
                Level_Controller.Instance.The_Egg_Clone.useGravity = false;
                // Gravity ends up equal to GravityOnEgg.
                if (GravityOnEgg)
                {
                    Level_Controller.Instance.The_Egg_Clone.useGravity = true;
                }
                Level_Controller.Instance.The_Egg_Clone.AddRelativeForce(new Vector3(0, FiringForce, 0));

                StartCoroutine(Unload_Cannon_Coroutine());
            }
        }

    }


    /// <summary>
    /// Moves the shaft from its local origin to 1.5 units down on Y over 0.1 s, one step per fixed
    /// update. Sets _isRunning so firing waits until the move finishes.
    /// </summary>
    private IEnumerator Load_Cannon_Coroutine()
    {
        if (!_isRunning)
        {
            _isRunning = true;

            Game_Manager.Instance._Sound_Manager.PlaySound("Cannon2Loading_Clip");

            float currentLerpTime = 0;

            float Journey_Time = 0.1f;

            Vector3 Start_LocalPosition = Vector3.zero;
            Vector3 End_LocalPosition = new Vector3(0f, -1.5f, 0f);

            while (currentLerpTime < Journey_Time)
            {
                // increment timer once per frame
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                // Vector3.Lerp clamps t to 0–1, so a last step past 0.1 s (for example t = 1.2)
                // still lands on the end position.
                LoadingShaft.transform.localPosition = Vector3.Lerp(Start_LocalPosition, End_LocalPosition, _lerpT);

                yield return new WaitForFixedUpdate();

            }

            LoadingShaft.transform.localPosition = End_LocalPosition;
            // The body collider is disabled while the shaft is down.
            BodyCollider.SetActive(false);
            _isRunning = false;
        }
        yield return null;

    }

    /// <summary>
    /// Mirrors loading, moving the shaft from 1.5 units down back to the origin over 0.1 s. The
    /// collider is enabled again at the end.
    /// </summary>
    private IEnumerator Unload_Cannon_Coroutine()
    {
        if (!_isRunning_2)
        {
            _isRunning_2 = true;

            Game_Manager.Instance._Sound_Manager.PlaySound("Cannon2Firing_Clip");

            float currentLerpTime = 0;

            float Journey_Time = 0.1f;

            Vector3 Start_LocalPosition = new Vector3(0f, -1.5f, 0f);
            Vector3 End_LocalPosition = Vector3.zero;

            while (currentLerpTime < Journey_Time)
            {
                // increment timer once per frame
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                LoadingShaft.transform.localPosition = Vector3.Lerp(Start_LocalPosition, End_LocalPosition, _lerpT);

                yield return new WaitForFixedUpdate();

            }

            // Pins the exact end position once the loop exits.
            LoadingShaft.transform.localPosition = End_LocalPosition;
            BodyCollider.SetActive(true);
            _isRunning_2 = false;
        }
        yield return null;
    }


    /// <summary>
    /// The egg is re-seated first, and the shaft animation starts only if an egg exists.
    /// </summary>
    public void Load_Cannon()
    {
        Center_Egg();

        if (Level_Controller.Instance.The_Egg_Clone != null)
        {
            StartCoroutine(Load_Cannon_Coroutine());
        }

    }

    /// <summary>
    /// Can be called on its own to make this bowl active and re-seat the egg, without the loading
    /// animation.
    /// </summary>
    public void Center_Egg()
    {
        Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;

        if (transform.parent.gameObject != Active_Bowl_GameObject)
        {
            Level_Controller.Instance.Update_Active_Bowl_And_CameraPoint(transform.parent.gameObject, _CameraPoint.transform);
            // The lerp time is set before Update_Camera_Location so the camera move uses this
            // cannon's value.
            Level_Controller.Instance.PlayCamera_LerpTime = _CameraLerpTime;
            Level_Controller.Instance.Update_Camera_Location();
        }



        if (Level_Controller.Instance.The_Egg_Clone != null)
        {
            Level_Controller.Instance.The_Egg_Clone.isKinematic = true;
            Level_Controller.Instance.The_Egg_Clone.useGravity = false;
            Level_Controller.Instance.The_Egg_Clone.transform.SetParent(transform.parent);
            Level_Controller.Instance.The_Egg_Clone.transform.localPosition = Vector3.zero;
            // Zero local position and rotation put the egg at the bowl's origin, aligned with it,
            // so the relative firing force points along the bowl's Y axis.
            Level_Controller.Instance.The_Egg_Clone.transform.localRotation = Quaternion.identity;
            Level_Controller.Instance.Egg_In_Play = false;
            Level_Controller.Instance.Just_Spawned = false;
        }
    }

}
