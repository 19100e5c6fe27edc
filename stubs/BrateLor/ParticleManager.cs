// Stand-in for the BrateLor particle asset's base classes: a list of looping effect prefabs stepped with wrap-around.
using System.Collections.Generic;
using UnityEngine;

namespace BrateLor.ParticleTwister
{
    public enum UpdateCallback { update, fixedUpdate, lateUpdate }

    public class ParticleEffect : MonoBehaviour
    {
        public int getParticleCount() { int n = 0; foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) n += p.particleCount; return n; }
    }

    public class ParticleManager : MonoBehaviour
    {
        public List<ParticleEffect> particlePrefabs = new List<ParticleEffect>();
        public int currentParticlePrefab;
        protected void Awake() { foreach (var p in particlePrefabs) p.gameObject.SetActive(false); }
        protected void Start() { }
        protected void Update() { }
        public void next() { currentParticlePrefab = (currentParticlePrefab + 1) % particlePrefabs.Count; }
        public void previous() { currentParticlePrefab = (currentParticlePrefab + particlePrefabs.Count - 1) % particlePrefabs.Count; }
        public virtual int getParticleCount() => 0;
    }
}
