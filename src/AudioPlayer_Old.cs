/*
 * Plays two UI panel clips through one mixer group and sets the music and effects volumes on a
 * mixer. Instance returns the component found in the scene, or creates a new GameObject with one
 * if there is none. Each PlaySound call adds its own AudioSource, waits until the clip stops and
 * then removes it, so clips can overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioPlayer_Old : MonoBehaviour
{
	[Header("Sounds Settings")]
	public AudioMixer masterMixer;
	public AudioMixerGroup _MixerGroup;
	public AudioClip UI_Panel_In_Clip;
	public AudioClip UI_Panel_Out_Clip;
	bool _isRunning = false;



	private static AudioPlayer_Old _instance; // For Singleton Factory

	public static AudioPlayer_Old Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AudioPlayer_Old>();
				if (_instance == null)
				{
					var go = new GameObject();
					go.name = "AudioPlayer_Old";

					_instance = go.AddComponent<AudioPlayer_Old>();
				}
			}

			return _instance;
		}
	}

	private void Awake()
	{
		Game_Manager.Instance.DebugLog("AudioPlayer_Old Awakened !");
	}

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	//Sound Effects ==================================================================================================================

	public void PlaySound(string clipName)
	{
		StartCoroutine(PlaySoundCoroutine(clipName));
	}

	/// <summary>
	/// Any name other than the two known ones leaves the added AudioSource in place without playing
	/// anything.
	/// </summary>
	private IEnumerator PlaySoundCoroutine(string clipName)
	{
		AudioSource _audioSource = gameObject.AddComponent<AudioSource>();
		_audioSource.outputAudioMixerGroup = _MixerGroup;

		if (clipName == "UI_Panel_In")
		{
			_audioSource.clip = UI_Panel_In_Clip;
			_audioSource.Play();

			while (_audioSource.isPlaying)
			{
				yield return null;
			}
			Destroy(_audioSource);
		}
		else if (clipName == "UI_Panel_Out")
		{
			_audioSource.clip = UI_Panel_Out_Clip;
			_audioSource.Play();

			while (_audioSource.isPlaying)
			{
				yield return null;
			}
			Destroy(_audioSource);
		}

		yield return null;
	}

	public void SetMusicLvl(float level)
	{
		// "musicVol" must match an exposed parameter on the mixer, and the level is passed to it
		// as given.
		masterMixer.SetFloat("musicVol", level);
	}

	public void SetSfxLvl(float level)
	{
		masterMixer.SetFloat("sfxVol", level);
	}


}
