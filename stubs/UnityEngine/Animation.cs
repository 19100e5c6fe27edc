// Stand-in for the Unity engine: Animator and Animation keep their parameters, fired triggers and played states;
// nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> firedTriggers = new List<string>();
        public float speed { get; set; } = 1f;
        public string playing { get; private set; }
        public void SetTrigger(string name) { parameters[name] = true; firedTriggers.Add(name); }
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Play(string stateName) => playing = stateName;
        /// <summary>
        /// Layer and normalized time are ignored and nothing animates; unlike Unity, which enters
        /// the state on that layer at that time, this only records the name.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => playing = stateName;
    }

    public class AnimationClip : Object { public float length { get; set; } = 1f; }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public string playing { get; private set; }
        public bool isPlaying => playing != null;
        public bool Play() { playing = clip?.name ?? ""; return true; }
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop() => playing = null;
        public bool IsPlaying(string name) => playing == name;
    }
}
