using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// Stores the frame an action was registered in so it runs only on a later frame.
    /// </summary>
    public class NextFrameSchedulePayload
    {
        private System.Action _mAction;
        private int _mRegisteredFrameCount;
        
        public NextFrameSchedulePayload(System.Action action, int registeredFrameCount)
        {
            _mAction = action;
            _mRegisteredFrameCount = registeredFrameCount;
        }
        
        public System.Action Action
        {
            get { return _mAction; }
        }
            
        public int RegisteredFrameCount
        {
            get { return _mRegisteredFrameCount; }
        }
    }
    
    /// <summary>
    /// Runs each action once, on the first update in a frame after the one it was scheduled in.
    /// </summary>
    public static class NextFrameScheduler
    {
        private static GameObjectBridgeBehaviour sGameTimeBridge;
        private static List<NextFrameSchedulePayload> sSchedules = new List<NextFrameSchedulePayload>();

        /// <summary>
        /// Creates GameObject which handles schedules.
        /// </summary>
        public static void Create()
        {
            GameObject gameObject = new GameObject(Constants.NEXT_FRAME_SCHEDULER_NAME);
            gameObject.isStatic = true;
            GameObject.DontDestroyOnLoad(gameObject);

            // Only update is wired; this object has no fixed update or destroy handling.
            sGameTimeBridge = gameObject.AddComponent<GameObjectBridgeBehaviour>();
            sGameTimeBridge.Initialize(Update, null, null);
        }

        /// <summary>
        /// Update all normal schedules.
        /// </summary>
        private static void Update(float time)
        {
            List<NextFrameSchedulePayload> markedToRemove = new List<NextFrameSchedulePayload>();
            int currentFrameCount = Time.frameCount;
            foreach (var schedule in new List<NextFrameSchedulePayload>(sSchedules))
            {
                // Actions scheduled during this frame's earlier code wait until the next frame.
                if (currentFrameCount != schedule.RegisteredFrameCount)
                {
                    // An action that calls Schedule adds to the list, not to the copy being enumerated.
                    schedule.Action();
                    markedToRemove.Add(schedule);
                }
            }

            // Removal happens after the loop, once every due action has run.
            foreach (var remove in markedToRemove)
            {
                sSchedules.Remove(remove);
            }
        }

        /// <summary>
        /// Schedules specified action to be performed on next frame.
        /// </summary>
        public static void Schedule(System.Action action)
        {
            // Records the current frame so the action waits at least one frame.
            sSchedules.Add(new NextFrameSchedulePayload(action, Time.frameCount));
        }
    }
}
