/*
 * Each total is a read of its saved value plus the amount, written straight back, so an increment
 * changes the save at once and needs no separate flush here. Diamond totals go through float
 * arithmetic, so fractional amounts add up exactly and are rounded only when read. The earned
 * increments and the spent increments share one private helper per side, which keeps the grand
 * total in step with the per-category totals that pass through this class. Some categories
 * (videos, in-app, consumables, skip, level unlock) can only be read here.
 */
namespace peldador.MedievalToyWars
{
    using UnityEngine;

    /// <summary>
    /// Keeps the lifetime totals that the analytics events report: diamonds earned by source,
    /// diamonds spent by purpose, and gnomes, mines and videos. They live in the save under the
    /// keys of SaveManagerAdditions, so they survive restarts. Every amount earned from a source
    /// also counts toward the diamonds ever collected, and every amount spent on a purpose toward
    /// the diamonds ever spent. Totals are read back as whole numbers.
    /// </summary>
    public static class ValuesAccountant
    {
        #region Counts

        public static int GetTotalGnomesEverKilled()
        {
            return SaveManagerAdditions.GetTotalGnomesEverKilled();
        }

        /// <summary>
        /// No range check: a negative quantity lowers the saved total.
        /// </summary>
        public static void IncrementTotalGnomesEverKilled( int quantity )
        {
            SaveManagerAdditions.SetTotalGnomesEverKilled( SaveManagerAdditions.GetTotalGnomesEverKilled() + quantity );
        }

        public static int GetTotalMinesEverTouched()
        {
            return SaveManagerAdditions.GetTotalMinesEverTouched();
        }

        public static void IncrementTotalMinesEverTouched( int quantity )
        {
            SaveManagerAdditions.SetTotalMinesEverTouched( SaveManagerAdditions.GetTotalMinesEverTouched() + quantity );
        }

        public static int GetTotalVideosEverWatched()
        {
            return SaveManagerAdditions.GetTotalVideosEverWatched();
        }

        public static void IncrementTotalVideosEverWatched( int quantity )
        {
            SaveManagerAdditions.SetTotalVideosEverWatched( SaveManagerAdditions.GetTotalVideosEverWatched() + quantity );
        }

        #endregion

        #region Diamonds earned

        /// <summary>
        /// Mathf.RoundToInt rounds halves to the even number, so 2.5 reads as 2 and 3.5 as 4.
        /// </summary>
        public static int GetTotalDiamondsEverCollected()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverCollected() );
        }

        /// <summary>
        /// Read without rounding, unlike the other diamond totals, since this total is added to
        /// only in whole numbers.
        /// </summary>
        public static int GetTotalDiamondsEarnedFromEnemies()
        {
            return SaveManagerAdditions.GetTotalDiamondsEarnedFromEnemies();
        }

        public static void IncrementTotalDiamondsEarnedFromEnemies( int quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEarnedFromEnemies( SaveManagerAdditions.GetTotalDiamondsEarnedFromEnemies() + quantity );
            // The source total is written before the grand total, and the int quantity is widened
            // to float for it.
            AddToTotalDiamondsEverCollected( quantity );
        }

        public static int GetTotalDiamondsEarnedFromGnomes()
        {
            // Rounded although its increment takes whole amounts, so it reads the same as the
            // other source totals.
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEarnedFromGnomes() );
        }

        public static void IncrementTotalDiamondsEarnedFromGnomes( int quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEarnedFromGnomes( SaveManagerAdditions.GetTotalDiamondsEarnedFromGnomes() + quantity );
            AddToTotalDiamondsEverCollected( quantity );
        }

        public static int GetTotalDiamondsEarnedFromMines()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEarnedFromMines() );
        }

        /// <summary>
        /// Takes a fraction: two mines of 0.4 store 0.8 here and in the collected total, and both
        /// then read as 1.
        /// </summary>
        public static void IncrementTotalDiamondsEarnedFromMines( float quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEarnedFromMines( SaveManagerAdditions.GetTotalDiamondsEarnedFromMines() + quantity );
            AddToTotalDiamondsEverCollected( quantity );
        }

        public static int GetTotalDiamondsEarnedFromVideos()
        {
            // Only read here: nothing in this class adds to it, or to the collected total on its
            // behalf.
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEarnedFromVideos() );
        }

        public static int GetTotalDiamondsEarnedFromInApp()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEarnedFromInApp() );
        }

        /// <summary>
        /// Private, so the grand total moves only together with a per-source increment.
        /// </summary>
        private static void AddToTotalDiamondsEverCollected( float quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEverCollected( SaveManagerAdditions.GetTotalDiamondsEverCollected() + quantity );
        }

        #endregion

        #region Diamonds spent

        public static int GetTotalDiamondsEverSpent()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverSpent() );
        }

        /// <summary>
        /// Purpose totals keep fractions, as the earned ones do: 1.5 plus 1.5 spent on hats is
        /// stored as 3.
        /// </summary>
        public static int GetTotalDiamondsEverSpentWithHats()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverSpentWithHats() );
        }

        public static void IncrementTotalDiamondsEverSpentWithHats( float quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEverSpentWithHats( SaveManagerAdditions.GetTotalDiamondsEverSpentWithHats() + quantity );
            // Every increment on a purpose goes through this call, so the spent total equals the
            // sum of its categories only if no other code writes them.
            AddToTotalDiamondsEverSpent( quantity );
        }

        public static int GetTotalDiamondsEverSpentWithCannons()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverSpentWithCannons() );
        }

        public static void IncrementTotalDiamondsEverSpentWithCannons( float quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEverSpentWithCannons( SaveManagerAdditions.GetTotalDiamondsEverSpentWithCannons() + quantity );
            AddToTotalDiamondsEverSpent( quantity );
        }

        /// <summary>
        /// Only read here, like skip and level unlock below; none of them adds to the spent total
        /// through this class.
        /// </summary>
        public static int GetTotalDiamondsEverSpentWithConsumables()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverSpentWithConsumables() );
        }

        public static int GetTotalDiamondsEverSpentWithSkip()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverSpentWithSkip() );
        }

        public static int GetTotalDiamondsEverSpentWithLevelUnlock()
        {
            return Mathf.RoundToInt( SaveManagerAdditions.GetTotalDiamondsEverSpentWithLevelUnlock() );
        }

        /// <summary>
        /// Private, shared by the hat and cannon increments.
        /// </summary>
        private static void AddToTotalDiamondsEverSpent( float quantity )
        {
            SaveManagerAdditions.SetTotalDiamondsEverSpent( SaveManagerAdditions.GetTotalDiamondsEverSpent() + quantity );
        }

        #endregion
    }
}
