using System;
using System.Collections.Generic;

namespace peldador.Utils.UpdateSystem {
	/// <summary>
	/// Brings saved data up to the shipped version: each step is added under the version that needs
	/// it, and RunUpdates runs the steps newer than the saved version and not newer than the shipped
	/// one, then saves the shipped version.
	/// </summary>
	public class UpdateSystemManager<TVersion> where TVersion : IComparable {
		private IVersionFetcher<TVersion> mVersionFetcher;
		private List<KeyValuePair<TVersion, IUpdate>> mUpdates = new List<KeyValuePair<TVersion, IUpdate>>();

		public UpdateSystemManager(IVersionFetcher<TVersion> versionFetcher) {
			mVersionFetcher = versionFetcher;
		}

		/// <summary>
		/// True while the saved version is older than the shipped one.
		/// </summary>
		public bool HasUpdate {
			get {
				return mVersionFetcher.GetActualVersion().CompareTo(mVersionFetcher.GetUpdatedVersion()) < 0;
			}
		}

		public void AddUpdate(TVersion version, IUpdate update) {
			mUpdates.Add(new KeyValuePair<TVersion, IUpdate>(version, update));
		}

		/// <summary>
		/// Steps run in version order; steps of the same version run in the order they were added.
		/// Nothing runs and nothing is saved when there is no update.
		/// </summary>
		public void RunUpdates() {
			if (!HasUpdate) {
				return;
			}

			TVersion actualVersion = mVersionFetcher.GetActualVersion();
			TVersion updatedVersion = mVersionFetcher.GetUpdatedVersion();

			List<KeyValuePair<TVersion, IUpdate>> updatesToRun = mUpdates.FindAll(versionAndUpdate =>
				versionAndUpdate.Key.CompareTo(actualVersion) > 0 && versionAndUpdate.Key.CompareTo(updatedVersion) <= 0);
			updatesToRun.NewOrderBy(versionAndUpdate => versionAndUpdate.Key).ForEach(versionAndUpdate => versionAndUpdate.Value.Run());

			mVersionFetcher.SetVersion(updatedVersion);
		}
	}
}
