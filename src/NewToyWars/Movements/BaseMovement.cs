/*
 * Base for per-frame movement components: it skips CustomUpdate while the required
 * PausableBehaviour reports a pause, and subclasses that override Awake must call base.Awake so
 * that component gets cached.
 */
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.NewToyWars.Movements {
    [RequireComponent(typeof(PausableBehaviour))]
    public abstract class BaseMovement : MonoBehaviour {
        PausableBehaviour mPausableBehaviour;
      
        protected virtual void Awake() {
            mPausableBehaviour = GetComponent<PausableBehaviour>();
        }

        void Update() {
            if(!mPausableBehaviour.IsPaused) {
                CustomUpdate();
            }
        }

        protected abstract void CustomUpdate();
        public abstract void Disable();
    }
}
