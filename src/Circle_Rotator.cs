/*
 * Spins the object continuously around one signed local axis at Speed degrees per second, and
 * plays a looping 3D sound through an AudioSource that it adds itself. Each FixedUpdate rebuilds
 * the unit axis from the chosen enum value. It then skips the rotation while any dialog is listed
 * as active or while the master timer is disabled, so the object freezes during those pauses. The
 * sound is not stopped during them.
 */
using UnityEngine;

public class Circle_Rotator : MonoBehaviour
{
    Vector3 Rotation_Vector;
    public Values rotationAxis;
    /// <summary>
    /// Degrees per second about the chosen axis; a negative value reverses the turn.
    /// </summary>
    public float Speed = 100.0f;
    public enum Values
    {
        xPositive,
        yPositive,
        zPositive,
        xNegative,
        yNegative,
        zNegative
    }

    AudioSource _audioSource;
    [Header("Audio Settings")]
    public bool _audioSwitch = true;
    [Range(0f, 1f)] public float _volume = 1f;
    public bool _speedPitch = true;
    public float _maxDistance = 55;


    private void Awake()
    {
        // The AudioSource is created in Awake so that Start can play it. Game_Manager.Instance
        // must already exist at this point, because its clip and mixer group are read here.
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.clip = Game_Manager.Instance.CircleRotator_Clip;
        _audioSource.outputAudioMixerGroup = Game_Manager.Instance.sfxGroup;
        _audioSource.playOnAwake = false;
        _audioSource.loop = true;
        // Volume and max distance are copied only once, here, so changing _volume or _maxDistance
        // after Awake does not affect the source.
        _audioSource.volume = _volume;
        _audioSource.spatialBlend = 1.0f;
        _audioSource.dopplerLevel = 0.0f;
        _audioSource.rolloffMode = AudioRolloffMode.Custom;
        _audioSource.reverbZoneMix = 0.0f;
        _audioSource.minDistance = 1.0f;
        _audioSource.maxDistance = _maxDistance;
    }
    void Start()
    {
        // _audioSwitch is checked only at Start; turning it off later does not stop the loop.
        if (_audioSwitch)
        {
            PlaySound();
        }
    }
    void PlaySound()
    {
        _audioSource.Play();
    }

    private void FixedUpdate()
    {
        if (rotationAxis == Values.xPositive)
        {
            Rotation_Vector = new Vector3(1.0f, 0.0f, 0.0f);
        }
        else if (rotationAxis == Values.yPositive)
        {
            Rotation_Vector = new Vector3(0.0f, 1.0f, 0.0f);
        }
        else if (rotationAxis == Values.zPositive)
        {
            Rotation_Vector = new Vector3(0.0f, 0.0f, 1.0f);
        }
        else if (rotationAxis == Values.xNegative)
        {
            Rotation_Vector = new Vector3(-1.0f, 0.0f, 0.0f);
        }
        else if (rotationAxis == Values.yNegative)
        {
            Rotation_Vector = new Vector3(0.0f, -1.0f, 0.0f);
        }
        else if (rotationAxis == Values.zNegative)
        {
            Rotation_Vector = new Vector3(0.0f, 0.0f, -1.0f);
        }

        if (Game_Manager.Instance.ActiveDialogsList.Count > 0)
        {
            return;
        }


        if (!Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled)
        {
            return;
        }

        // transform.Rotate works in local space by default. Example: Speed 100 with a 0.02 s step
        // turns the object 2 degrees per step about the axis.
        transform.Rotate(Rotation_Vector * Time.deltaTime * Speed);
    }
}
