/*
 * Cycles through a set of looping particle effects and keeps only the current one active. It wraps
 * the index stepping of ParticleManager: each step turns the current prefab off, lets the base
 * class move the index, then turns the new prefab on. Particle counts come only from the active
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace BrateLor.ParticleTwister
{
    [System.Serializable]
    public class PerpetualParticleManager : ParticleManager
    {
        private void Awake()
        {
            base.Awake();

            // Enable first after initialisation.
            particlePrefabs[currentParticlePrefab].gameObject.SetActive(true);
        }

        void Start()
        {
            base.Start();
        }

        // INTERFACE

        public void next()
        {
            // Turning the old effect off before base.next changes the index is what stops two
            // effects from running at once; previous keeps the same order.
            particlePrefabs[currentParticlePrefab].gameObject.SetActive(false);
            base.next();
            particlePrefabs[currentParticlePrefab].gameObject.SetActive(true);
        }
        public void previous()
        {
            particlePrefabs[currentParticlePrefab].gameObject.SetActive(false);
            base.previous();
            particlePrefabs[currentParticlePrefab].gameObject.SetActive(true);
        }

        // Update is called once per frame
        void Update()
        {
            base.Update();
        }

        public override int getParticleCount()
        {
            // Returns the count of the active effect only, not a total over all prefabs.
            return particlePrefabs[currentParticlePrefab].getParticleCount();
        }
    }
}
