/*
 * Resets particle effects each time the object is toggled. Disabling stops and clears every
 * particle system in its children, inactive ones included, and sets each trail's time to 0 to drop
 * it. Enabling plays the systems again and restores the trail times saved in Awake.
 */
using UnityEngine;

namespace peldador.NewToyWars {
    [DisallowMultipleComponent]
    public class ParticleCleaner : MonoBehaviour {
        private ParticleSystem[] mParticleSystems;
        private TrailRenderer[] mTrailRenderers;
        private float[] mTrailFadeTimes;

        void Awake() {
            mParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
            mTrailRenderers = GetComponentsInChildren<TrailRenderer>(true);
            mTrailFadeTimes = new float[mTrailRenderers.Length];
            // The times are saved once here because OnDisable overwrites them with 0.
            for(uint i = 0; i < mTrailRenderers.Length; ++i) {
                mTrailFadeTimes[i] = mTrailRenderers[i].time;
            }
        }

        void OnEnable() {
            foreach(var particleSystem in mParticleSystems) {
                particleSystem.Play();
            }
            for(uint i = 0; i < mTrailRenderers.Length; ++i) {
                mTrailRenderers[i].time = mTrailFadeTimes[i];
            }
        }

        void OnDisable() {
            foreach(var particleSystem in mParticleSystems) {
                particleSystem.Stop();
                particleSystem.Clear();
            }
            foreach(var trailRenderer in mTrailRenderers) {
                trailRenderer.time = 0;
            }
        }
    }
}
