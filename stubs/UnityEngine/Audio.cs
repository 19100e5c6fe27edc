// Stand-in for the Unity engine: audio clips, sources and mixers keep their state (playing, volume, parameters); nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        float started = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float time => started < 0 ? 0f : Time.time - started;
        public bool isPlaying => started >= 0 && (loop || clip == null || Time.time - started < clip.length);
        public void Play() => started = Time.time;
        public void Stop() => started = -1f;
        /// <summary>
        /// Pause forgets the start as Stop does, so time reads 0 and isPlaying false; Unity keeps
        /// the paused position.
        /// </summary>
        public void Pause() => started = -1f;
        /// <summary>
        /// Does nothing, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public AudioMixer(string name) { this.name = name; }
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(string name, AudioMixer mixer) { this.name = name; audioMixer = mixer; }
        public AudioMixer audioMixer { get; }
    }
}
