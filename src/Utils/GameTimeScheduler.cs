using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// Runs actions on repeat intervals, driven by one persistent bridge object.
    /// </summary>
    public static class GameTimeScheduler
    {
        #region Helper Enumerators

        public enum ScheduleType
        {
            Normal,
            FixedUpdate
        };

        #endregion

        private static GameObjectBridgeBehaviour sSchedulerBehaviour;
        private static List<SchedulePayload> sFixedUpdateSchedules = new List<SchedulePayload>();
        private static List<SchedulePayload> sUpdateSchedules = new List<SchedulePayload>();

        /// <summary>
        /// Pausing disables the bridge, halting both lists; Create must run first or this throws.
        /// </summary>
        public static bool IsPaused
        {
            get { return !sSchedulerBehaviour.enabled; }
            set { sSchedulerBehaviour.enabled = !value; }
        }

        /// <summary>
        /// Creates GameObject to handle scheduled events and make them marked as DoNotDestroyOnLoad.
        /// </summary>
        public static void Create()
        {
            // DontDestroyOnLoad keeps schedules running across scene loads. Calling Create twice
            // makes a second object whose updates also run.
            GameObject gameObject = new GameObject(Constants.SCHEDULER_OBJECT_NAME, typeof(GameObjectBridgeBehaviour));
            gameObject.isStatic = true;
            GameObject.DontDestroyOnLoad(gameObject);

            sSchedulerBehaviour = gameObject.GetComponent<GameObjectBridgeBehaviour>();
            // No destroy handler is set; the lists are static and outlive the object.
            sSchedulerBehaviour.Initialize(Update, FixedUpdate, null);
        }

        /// <summary>
        /// Tests if specified action is already scheduled to be performed.
        /// </summary>
        public static bool IsRunning(Action action)
        {
            // Actions compare by Equals, so the same method on the same target matches.
            var normalSchedules = GetPayload(ScheduleType.Normal).Where(payload => payload.Action.Equals(action)).ToArray();
            if (normalSchedules.Length > 0)
            {
                return true;
            }

            var fixedUpdateSchedules = GetPayload(ScheduleType.FixedUpdate).Where(payload => payload.Action.Equals(action)).ToArray();
            if (fixedUpdateSchedules.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pauses or resumes specified action.
        /// </summary>
        public static void SetPause(Action action, bool isPaused)
        {
            // Pauses every matching payload in both lists.
            GetPayload(ScheduleType.Normal)
                .Where(payload => payload.Action.Equals(action))
                .ForEach(payload => payload.Paused = isPaused);

            GetPayload(ScheduleType.FixedUpdate)
                .Where(payload => payload.Action.Equals(action))
                .ForEach(payload => payload.Paused = isPaused);
        }
        
        /// <summary>
        /// Restart interval timing of specified action.
        /// </summary>
        public static void Reset(Action action)
        {
            // Resets elapsed time only; call counts are kept.
            GetPayload(ScheduleType.Normal)
                .Where(payload => payload.Action.Equals(action))
                .ForEach(payload => payload.Reset());
            
            GetPayload(ScheduleType.FixedUpdate)
                .Where(payload => payload.Action.Equals(action))
                .ForEach(payload => payload.Reset());
        }
        
        /// <summary>
        /// Schedules specified action which will be performed until removed.
        /// </summary>
        public static SchedulePayload Schedule(ScheduleType scheduleType, Action action, float interval)
        {
            // Zero call count means the action repeats until removed.
            return Schedule(scheduleType, action, Constants.INFINITY_NUMBER_OF_TIMES_TO_CALL, interval);
        }

        /// <summary>
        /// Schedules specified action, specifying number of times to be called.
        /// </summary>
        public static SchedulePayload Schedule(ScheduleType scheduleType, Action action, uint numberOfTimesToCall, float interval)
        {
            SchedulePayload payload = new SchedulePayload(action, numberOfTimesToCall, interval);
            List<SchedulePayload> targetPayload = GetPayload(scheduleType);
            // A payload added while the list is updating is visited in the same pass.
            targetPayload.Add(payload);
            return payload;
        }

        /// <summary>
        /// Removes scheduled action from schedule list even if it is scheduled more than once.
        /// Instead of remove right now, the GameTimeScheduler updates will remove all pending removes of each update iteration.
        /// </summary>
        public static void RemoveAll(Action action)
        {
            MarkToDelete(ScheduleType.FixedUpdate, action);
            MarkToDelete(ScheduleType.Normal, action);
        }

        /// <summary>
        /// Update all normal schedules.
        /// </summary>
        internal static void Update(float time)
        {
            RunUpdates(ScheduleType.Normal, time);
        }

        /// <summary>
        /// Updates all fixed schedules.
        /// </summary>
        internal static void FixedUpdate(float time)
        {
            RunUpdates(ScheduleType.FixedUpdate, time);
        }

        /// <summary>
        /// Returns internal schedule payload corresponding to specified schedule type.
        /// </summary>
        private static List<SchedulePayload> GetPayload(ScheduleType scheduleType)
        {
            List<SchedulePayload> targetPayload = null;
            switch (scheduleType)
            {
                case ScheduleType.Normal:
                    targetPayload = sUpdateSchedules;
                    break;
                case ScheduleType.FixedUpdate:
                    targetPayload = sFixedUpdateSchedules;
                    break;
                    default:
                    break;
            }

            return targetPayload;
        }

        /// <summary>
        /// Marks all matching actions to be removed on next update.
        /// </summary>
        private static void MarkToDelete(ScheduleType scheduleType, Action action)
        {
            List<SchedulePayload> schedulePayload = GetPayload(scheduleType);
            var foundPayloads = schedulePayload.FindAll(lPayload => lPayload.Action.Equals(action));
            foreach (var payload in foundPayloads)
            {
                payload.Stop();
            }
        }

        /// <summary>
        /// Performs updates on each schedule checking if action still needs to be performed
        /// and taking it out of the schedule list if not.
        /// </summary>
        private static void RunUpdates(ScheduleType scheduleType, float time)
        {
            List<SchedulePayload> schedulePayload = GetPayload(scheduleType);
            for (int i = 0; i < schedulePayload.Count; i++)
            {
                SchedulePayload payload = schedulePayload[i];
                // Short-circuit order matters: a paused payload never advances its timer, and
                // Invoke runs only when the interval elapsed.
                if (payload.NeedsToRemove || !payload.Paused && payload.NeedsToCall(time) && payload.Invoke())
                {
                    schedulePayload.RemoveAt(i);
                    // Decrement keeps the next element from being skipped after RemoveAt shifts
                    // the list.
                    i--;
                }
            }
        }
    }
    
    /// <summary>
    /// Reponsible to handle one scheduled event.
    /// </summary>
    public class SchedulePayload
    {
        private uint mNumberOfTimesToCall;
        private uint mActualNumberOfCalls;
        private float mCurrentTime;
        private float mInterval;
        private Action _mAction;
        
        public SchedulePayload(Action action, uint numberOfTimesToCall, float interval)
        {
            _mAction = action;
            mNumberOfTimesToCall = numberOfTimesToCall;
            // For infinite schedules the count is set equal but never compared, since Invoke skips
            // counting.
            if (IsInfinity)
            {
                mActualNumberOfCalls = mNumberOfTimesToCall;
            }
            mCurrentTime = 0;
            mInterval = interval;
            NeedsToRemove = false;
        }
        
        private bool IsInfinity
        {
            get { return mNumberOfTimesToCall == Constants.INFINITY_NUMBER_OF_TIMES_TO_CALL; }
        }

        /// <summary>
        /// Indicates if this payload needs to be removed from schedule list.
        /// </summary>
        internal bool NeedsToRemove
        {
            get; private set;
        }

        /// <summary>
        /// Defines whether or not this payload is paused.
        /// </summary>
        internal bool Paused
        {
            get; set;
        }

        internal Action Action
        {
            get { return _mAction; }
        }
        
        /// <summary>
        /// Reset current time to zero.
        /// </summary>
        internal void Reset()
        {
            mCurrentTime = 0;
        }

        /// <summary>
        /// Informs this payload to be removed from schedule list in the next update iteration.
        /// </summary>
        internal void Stop()
        {
            NeedsToRemove = true;
        }

        /// <summary>
        /// Tests the interval and time to see if the action needs to be performed.
        /// </summary>
        internal bool NeedsToCall(float time)
        {
            mCurrentTime += time;
            // Reaching exactly the interval counts. Leftover time is dropped when reset, so a
            // large delta still fires once.
            bool needsToCall = mCurrentTime.CompareTo(mInterval) >= 0;
            if (needsToCall)
            {
                // Resets to zero rather than subtracting, so late frames delay later calls.
                mCurrentTime = 0;
            }
            return needsToCall;
        }

        /// <summary>
        /// Performs defined action and tells whether it reached its number of calls,
        /// so it can be removed from payload list.
        /// </summary>
        internal bool Invoke()
        {
            // Runs before counting; if it throws, the count does not advance.
            _mAction();
            
            if (!IsInfinity)
            {
                mActualNumberOfCalls++;
                // Equality check ends the schedule after exactly the requested number of calls.
                if (mActualNumberOfCalls == mNumberOfTimesToCall)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
