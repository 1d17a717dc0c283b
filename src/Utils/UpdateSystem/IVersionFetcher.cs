/*
 * Version source that exposes the actual and updated versions, which are IComparable, and lets
 * callers set a version.
 */
using System;

namespace peldador.Utils.UpdateSystem {
	/// <summary>
	/// Fetches versions asynchronously.
	/// </summary>
	public interface IVersionFetcher<TVersion> where TVersion : IComparable {
		TVersion GetActualVersion();
		TVersion GetUpdatedVersion();

		void SetVersion(TVersion version);
	}
}
