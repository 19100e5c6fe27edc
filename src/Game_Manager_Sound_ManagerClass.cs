/*
 * Plays the game's sounds on Game_Manager's object: effects by clip name (with or without the "_Clip"
 * suffix) through the sfx group, controlled sources that the caller keeps, volume fades, the level
 * ambience, and the music / effects switches, which mute their mixer group and are kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public partial class Game_Manager
{
	/// <summary>
	/// Every source is a component added to Game_Manager's object, removed when it ends, fades out
	/// or the ambience stops.
	/// </summary>
	public class Sound_ManagerClass
	{
		/// <summary>
		/// PlayerPrefs keeps the inverse under "Off" keys, with 1 meaning off, so a missing key
		/// reads 0 and both start on.
		/// </summary>
		internal bool musicToggle = true;
		internal bool effectsToggle = true;
		List<AudioSource> levelSources = new List<AudioSource>();

		internal void Load_Toggles()
		{
			musicToggle = PlayerPrefs.GetInt("_musicOff") == 0;
			effectsToggle = PlayerPrefs.GetInt("_sfxOff") == 0;
			Apply_Toggles();
		}

		void Apply_Toggles()
		{
			AudioMixer mixer = Instance.masterMixer;
			if (mixer == null) return;
			// 0 dB is full volume and -80 dB mutes; without a mixer the flags are still saved but
			// nothing is applied.
			mixer.SetFloat("musicVol", musicToggle ? 0f : -80f);
			mixer.SetFloat("sfxVol", effectsToggle ? 0f : -80f);
		}

		public void Toggle_Music()
		{
			musicToggle = !musicToggle;
			PlayerPrefs.SetInt("_musicOff", musicToggle ? 0 : 1);
			PlayerPrefs.Save();
			Apply_Toggles();
		}

		public void Toggle_SoundEffects()
		{
			effectsToggle = !effectsToggle;
			PlayerPrefs.SetInt("_sfxOff", effectsToggle ? 0 : 1);
			PlayerPrefs.Save();
			Apply_Toggles();
		}

		public void PlaySound(string clipName) { PlaySound(clipName, 1f); }

		public void PlaySound(string clipName, float volume)
		{
			// Matches with or without the suffix both ways, so "FireTheEgg" finds
			// "FireTheEgg_Clip"; the first match in the list wins.
			AudioClip clip = Instance.soundClips.Find(c => c != null && (c.name == clipName || c.name + "_Clip" == clipName || c.name == clipName + "_Clip"));
			if (clip == null)
			{
				Instance.DebugLog("Sound not found : " + clipName);
				return;
			}
			// The source is created and started first, then PlayAndRemove polls it each frame and
			// destroys it when it stops.
			Instance.StartCoroutine(PlayAndRemove(PlaySound_Controlled(clip, Instance.sfxGroup, volume, 1f, false)));
		}

		IEnumerator PlayAndRemove(AudioSource source)
		{
			while (source != null && source.isPlaying) yield return null;
			if (source != null) Destroy(source);
		}

		public AudioSource PlaySound_Controlled(AudioClip clip, AudioMixerGroup group, float volume, float pitch, bool loop)
		{
			AudioSource source = Instance.gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = clip;
			source.outputAudioMixerGroup = group;
			source.volume = volume;
			source.pitch = pitch;
			source.loop = loop;
			source.Play();
			return source;
		}

		public IEnumerator FadeVolume(AudioSource source, float from, float to, float seconds)
		{
			float elapsed = 0f;
			while (elapsed < seconds && source != null)
			{
				elapsed += Time.unscaledDeltaTime;
				// Unscaled time keeps fades running when timeScale is 0; with a 0.5 s fade, 0.25 s
				// in gives the halfway volume, and overshoot is clamped by Lerp.
				source.volume = Mathf.Lerp(from, to, elapsed / seconds);
				yield return null;
			}
			if (source == null) yield break;
			source.volume = to;
			// A fade to zero destroys the source, so the caller's reference turns null.
			if (to <= 0f)
			{
				source.Stop();
				Destroy(source);
			}
		}

		public void playLevelSounds()
		{
			// The previous ambience is destroyed first, so repeated calls do not stack loops.
			stopLevelSounds();
			foreach (AudioClip clip in Instance.levelSoundClips)
			{
				if (clip != null) levelSources.Add(PlaySound_Controlled(clip, Instance.sfxGroup, 1f, 1f, true));
			}
		}

		public void stopLevelSounds()
		{
			foreach (AudioSource source in levelSources)
			{
				if (source != null) Destroy(source);
			}
			levelSources.Clear();
		}
	}
}
