namespace peldador.Utils.Review {
	/// <summary>
	/// Encapsulates review methods.
	/// </summary>
	public interface IReviewMethod {
		/// <summary>
		/// IsMakingReview reports whether a review is in progress.
		/// </summary>
		bool IsMakingReview { get; }

		void OpenIntent();
		bool SupportsReview();
	}
}
