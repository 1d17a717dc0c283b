/*
 * Returns localized review texts in rotation and saves the zero-based index of the next one, so
 * the sequence continues across sessions.
 */
namespace peldador.MedievalToyWars
{
	using peldador.Utils;
	using UnityEngine;

	public static class ReviewTextProvider
	{
		private const string REVIEW_TEXT_LOCALIZED_KEY_FORMAT = "REVIEW_TEXT_{0}";

		private static int sActualIndex;

		static ReviewTextProvider()
		{
            sActualIndex = SaveManagerAdditions.GetActualIndexOfReviewText();
        }

		private static string GetReviewTextKey(int index)
		{
			// Keys are one-based, so index 0 maps to REVIEW_TEXT_1.
			var reviewTextKey = string.Format(REVIEW_TEXT_LOCALIZED_KEY_FORMAT, index + 1);
			return reviewTextKey;
		}

		private const string CATEGORY = "KING";

		public static string GetReviewText()
		{
			var reviewTextKey = GetReviewTextKey(sActualIndex);
			var reviewText = LocalizationManager.GetText(CATEGORY, reviewTextKey);

			sActualIndex++;

			var fetchedTextKey = GetReviewTextKey(sActualIndex);
			// With three texts, index 2 returns REVIEW_TEXT_3; REVIEW_TEXT_4 is then absent, so
			// the index wraps to 0.
			if (!LocalizationManager.ContainsKey(CATEGORY, fetchedTextKey))
			{
				sActualIndex = 0;
			}

			SaveManagerAdditions.SetActualIndexOfReviewText(sActualIndex);

			return reviewText;
		}
	}
}
