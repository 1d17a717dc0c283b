using peldador.Utils.Review;

namespace peldador.MedievalToyWars.Views
{
    /// <summary>
    /// Static entry to the platform's review method, the store page where the player rates the
    /// game.
    /// </summary>
    public static class ReviewManager
    {
        /// <summary>
        /// Null on a platform without a review method.
        /// </summary>
        private static IReviewMethod sReviewMethod = new StoreReviewPage();

        public static bool HasReviewMethod
        {
            get { return sReviewMethod != null; }
        }

        /// <summary>
        /// Callers check HasReviewMethod first.
        /// </summary>
        public static bool SupportsReview()
        {
            return sReviewMethod.SupportsReview();
        }

        /// <summary>
        /// Sends the player to the store page to rate the game.
        /// </summary>
        public static void OpenIntent()
        {
            sReviewMethod.OpenIntent();
        }
    }
}
