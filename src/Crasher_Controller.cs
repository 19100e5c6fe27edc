/*
 * Drives a repeating close-open cycle on an Animator after an initial delay, playing matching
 * close and open sounds through an AudioSource that it adds itself. Each cycle fires the same
 * "_Trigger" twice, 2 seconds apart, then waits 1.25 seconds plus one fixed step before repeating.
 * The delays use unscaled time, so a slower timeScale does not stretch them.
 */
using UnityEngine;
using System.Collections;

public class Crasher_Controller : MonoBehaviour
{
    public float _startDelay;
    AudioSource _audioSource;
    [Header("Audio Settings")]
    public bool _audioSwitch = true;


    Animator _animator;
    bool _isLerping;

    private void Awake()
    {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.outputAudioMixerGroup = Game_Manager.Instance.sfxGroup;
        _audioSource.playOnAwake = false;
        _audioSource.volume = 0.5f;
        _audioSource.spatialBlend = 1.0f;
        _audioSource.dopplerLevel = 0.0f;
        _audioSource.rolloffMode = AudioRolloffMode.Custom;
        _audioSource.reverbZoneMix = 0.0f;
        _audioSource.minDistance = 1.0f;
        _audioSource.maxDistance = 30;

        _animator = GetComponent<Animator>();
    }

    void Start()
    {
        StartCoroutine(Crasher_Routine());
    }

    IEnumerator Crasher_Routine()
    {
        // _isLerping stops a second start of this coroutine from running another loop alongside
        // the first.
        if (!_isLerping)
        {
            _isLerping = true;

            float tempLerpTime = 0.0f;
            while (tempLerpTime < _startDelay)
            {
                tempLerpTime += Time.unscaledDeltaTime;
                yield return null;
            }

            while (true)
            {
                _animator.SetTrigger("_Trigger");

                if (_audioSwitch)
                {
                    _audioSource.clip = Game_Manager.Instance.CrasherClose_Clip;
                    // The clip is swapped and then played from its beginning.
                    _audioSource.Stop();
                    _audioSource.Play();
                }

                yield return new WaitForSecondsRealtime(2.0f);

                _animator.SetTrigger("_Trigger");

                if (_audioSwitch)
                {
                    _audioSource.clip = Game_Manager.Instance.CrasherOpen_Clip;
                    _audioSource.Stop();
                    _audioSource.Play();
                }

                yield return new WaitForSecondsRealtime(1.25f);
                // Waiting for the next fixed step lines each new cycle up with the physics update.
                yield return new WaitForFixedUpdate();
            }
        }

        yield return null;
    }

    void Update()
    {
    }
}
