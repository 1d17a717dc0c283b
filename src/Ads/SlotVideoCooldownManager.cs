/*
 * Limits video displays to a fixed number of slots, each holding the time of its last use,
 * persisted as tick strings under keys built from SLOT_KEY_FORMAT. A slot is free when it is empty
 * or older than the cooldown. CanShow asks whether any slot is free, and RegisterDisplay stamps
 * the first free slot with the current time.
 */
using peldador.Utils.Persistence;

using System;

namespace peldador.Ads {
    public class SlotVideoCooldownManager : BaseVideoCooldownManager {
        private const string SLOT_KEY_FORMAT = "VideoSlot{0}";

        private int mNumberOfSlots;
        private long mCooldownInTicks;
        private PersistenceManager mPersistenceManager;

        private DateTime?[] mVideosSlots;

        public SlotVideoCooldownManager(int numberOfSlots, long cooldownInTicks, PersistenceManager persistenceManager) {
            mNumberOfSlots = numberOfSlots;
            mCooldownInTicks = cooldownInTicks;
            mPersistenceManager = persistenceManager;

            // Create Slots
            mVideosSlots = new DateTime?[mNumberOfSlots];
            for (int i = 0; i < mNumberOfSlots; i++) {
                var time = GetSlotInPersistence(i);
                mVideosSlots[i] = time;
            }
        }

        private string GetSlotKey(int slotId) {
            return string.Format(SLOT_KEY_FORMAT, slotId);
        }

        private DateTime? GetSlotInPersistence(int slotId) {
            long? timeInTicks = null;

            string cachedValue = mPersistenceManager.GetString(GetSlotKey(slotId), string.Empty);
            // A missing or unparsable value leaves the slot empty, which counts as free.
            if (!cachedValue.Equals(string.Empty)) {
                long persistedTime;
                if (long.TryParse(cachedValue, out persistedTime)) {
                    timeInTicks = persistedTime;
                }
            }

            return (timeInTicks.HasValue) ? new DateTime(timeInTicks.Value) : (DateTime?)null;
        }

        private void SetSlot(int slotId, DateTime time) {
            mVideosSlots[slotId] = time;
            mPersistenceManager.SetString(GetSlotKey(slotId), time.Ticks.ToString());
        }

        private int? GetAvailableSlot() {
            var timeNow = DateTime.Now;

            for (int i = 0; i < mNumberOfSlots; i++) {
                var slot = mVideosSlots[i];

                // Example: with two slots and a one-hour cooldown, two displays within the hour
                // fill both slots, and each slot reopens once its stored time is an hour old.
                if (slot != null && timeNow.Ticks - slot.Value.Ticks < mCooldownInTicks) {
                    continue;
                }

                return i;
            }

            return null;
        }

        public override bool CanShow(IVideoProvider videoProvider) {
            return GetAvailableSlot() != null;
        }

        public override void RegisterDisplay(IVideoProvider videoProvider) {
            // Throws when no slot is free, so it relies on CanShow having returned true before the
            // display started.
            var slot = GetAvailableSlot().Value;
            SetSlot(slot, DateTime.Now);
        }
    }
}
