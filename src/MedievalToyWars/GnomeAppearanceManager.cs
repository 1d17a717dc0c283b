/*
 * Decides when a gnome may appear: a roll of about one in ten, blocked while a cooldown measured
 * from the last appearance is running. Both the last-appearance time and the cooldown length are
 * kept in memory and written through SaveManagerAdditions, and the static constructor reads them
 * back, treating a stored time of 0 as never shown. A successful roll stamps the time and sets the
 * appearance cooldown, and SetOnKillCooldown swaps in the kill cooldown without moving the
 * timestamp. The per-playthrough flag lives only in memory and is cleared by Reset.
 */
using System;

using UnityEngine;

namespace peldador.MedievalToyWars
{
    //Limits when gnome can Appear
    public static class GnomeAppearanceManager
    {
        private static bool sSpawnedGnomeInThisPlayThrough = false;
        private static DateTime? sLastTimeAppeared = null;
        private static long sCooldownInSeconds = 0;
    
        static GnomeAppearanceManager()
        {
            long lastTime = SaveManagerAdditions.GetGnomeLastTimeShown();
            if(lastTime != 0)
                sLastTimeAppeared = new DateTime(lastTime);
            sCooldownInSeconds = SaveManagerAdditions.GetGnomeCooldownTimeInSeconds();
        }
    
        public static bool SpawnedGnomeInThisPlayThrough()
        {
            return sSpawnedGnomeInThisPlayThrough;
        }
        
        public static bool IsInCooldown()
        {
            if(!sLastTimeAppeared.HasValue)
                return false;
            
            // Cooldown counts from the stored local time; shown 100 seconds ago with a 300 second
            // cooldown gives 100 < 300, so it is still cooling down.
            return (DateTime.Now.Subtract(sLastTimeAppeared.Value).TotalSeconds < sCooldownInSeconds);
        }
        
        private static void UpdateGnomeCooldownTime(long cooldownInSeconds)
        {
            sCooldownInSeconds = cooldownInSeconds;
            SaveManagerAdditions.SetGnomeCooldownTimeInSeconds(cooldownInSeconds);
        }
        
        private static void UpdateGnomeLastTimeShown()
        {
            sLastTimeAppeared = DateTime.Now;
            // Stored as ticks, the form the static constructor turns back into a DateTime.
            SaveManagerAdditions.SetGnomeLastTimeShown(sLastTimeAppeared.Value.Ticks);
        }
        
        public static void SetOnKillCooldown()
        {
            UpdateGnomeCooldownTime(GameConstants.GNOME_COOLDOWN_IN_SECONDS_ON_KILL);
        }

        public static bool CanAppear()
        {
            if(!IsInCooldown())
            {
                // Float Range over 0 to 1; values at or below 0.1 pass, about one roll in ten.
                float randomValue = UnityEngine.Random.Range(0f, 1f);
                float appearanceBarrier = 0.1f;
                
                if(randomValue <= appearanceBarrier)
                {
                    UpdateGnomeLastTimeShown();
                    UpdateGnomeCooldownTime(GameConstants.GNOME_COOLDOWN_IN_SECONDS_ON_APPEARANCE);
                    
                    sSpawnedGnomeInThisPlayThrough = true;
                    
                    return true;
                }
            }
            return false;
        }
        
        public static void Reset()
        {
            sSpawnedGnomeInThisPlayThrough = false;
        }
    }
}
