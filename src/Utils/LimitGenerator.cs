using System.Collections.Generic;

namespace peldador.Utils
{
	/// <summary>
	/// Sorts values into bands, so that a value is reported as the band holding it ("21-40") and
	/// not as itself. Bands are inclusive at both ends and are added in ascending order; the final
	/// band has no upper end.
	/// </summary>
	public class LimitGenerator
	{
		/// <summary>
		/// One band. FinalContainingValue is null for the final, open band.
		/// </summary>
		public class Limit
		{
			public int InitialContainingValue { get; private set; }
			public int? FinalContainingValue { get; private set; }

			public Limit(int initialContainingValue, int? finalContainingValue)
			{
				InitialContainingValue = initialContainingValue;
				FinalContainingValue = finalContainingValue;
			}
		}

		private List<Limit> mLimits = new List<Limit>();

		public void AddLimit(int initialContainingValue, int finalContainingValue)
		{
			mLimits.Add(new Limit(initialContainingValue, finalContainingValue));
		}

		/// <summary>
		/// Adds the band from the given value up, with no upper end.
		/// </summary>
		public void AddFinalLimit(int initialContainingValue)
		{
			mLimits.Add(new Limit(initialContainingValue, null));
		}

		/// <summary>
		/// The first band holding the value, or null when no band holds it (a value below the first
		/// band, for example).
		/// </summary>
		public Limit GetLimit(int value)
		{
			return mLimits.Find(limit => value >= limit.InitialContainingValue &&
				(limit.FinalContainingValue == null || value <= limit.FinalContainingValue.Value));
		}
	}
}
