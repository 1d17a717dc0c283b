/*
 * Forwards the Unity Update, FixedUpdate and OnDestroy messages of the component's GameObject to
 * delegates. Initialize sets the delegates, and each message passes the matching frame time to its
 * handler. The schedulers use this component as their timing source.
 */
using System;
using UnityEngine;

namespace peldador.Utils
{
    public class GameObjectBridgeBehaviour : MonoBehaviour
    {
        private Action<float> mUpdateHandler;
        private Action<float> mFixedUpdateHandler;
        private Action mDestroyHandler;

        public GameObjectBridgeBehaviour() { }
        
        /// <summary>
        /// Any handler may be null, and a null handler makes its message do nothing.
        /// </summary>
        public void Initialize(Action<float> updateHandler, Action<float> fixedUpdateHandler, Action destroyHandler)
        {
            mUpdateHandler = updateHandler;
            mFixedUpdateHandler = fixedUpdateHandler;
            mDestroyHandler = destroyHandler;
        }
        
        #region MonoBehaviour Messages
        
        /// <summary>
        /// Unity sends Update and FixedUpdate only while the component is enabled, which is how
        /// GameTimeScheduler.IsPaused stops all schedules.
        /// </summary>
        void Update()
        {
            if (mUpdateHandler != null)
            {
                // The handler receives the seconds since the last frame, and FixedUpdate receives
                // the fixed step instead.
                mUpdateHandler(Time.deltaTime);
            }
        }
        
        void FixedUpdate()
        {
            if (mFixedUpdateHandler != null)
            {
                mFixedUpdateHandler(Time.fixedDeltaTime);
            }
        }

        void OnDestroy()
        {
            if (mDestroyHandler != null)
            {
                mDestroyHandler();
            }
        }

        #endregion
    }
}
