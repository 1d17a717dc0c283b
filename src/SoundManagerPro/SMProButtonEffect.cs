/*
 * Plays a button sound effect by alias through SoundManager.PlaySFX, asking it not to duck other
 * audio.
 */
using UnityEngine;
using peldador.Utils.LayerSystem;
using peldador.Utils;
using peldador.Utils.Loaders;

namespace peldador.SoundManagerPro {
    public class SMProButtonEffect : AbstractSoundEffect {

        protected override void PlayEffect(string alias) {
            // SMPro call
            SoundManager.PlaySFX(alias, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
            
        }
    }
}
