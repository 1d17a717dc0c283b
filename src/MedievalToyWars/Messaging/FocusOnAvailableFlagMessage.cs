namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.NewToyWars.Databases;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.NewToyWars.Messaging;
	using peldador.NewToyWars.Views;

	/// <summary>
	/// This message moves the map to the flag the player should play next: the available level
	/// nearest to the one just completed, across the chapters.
	/// </summary>
	public class FocusOnAvailableFlagMessage : BaseMessage
	{
		private const float TIME_TO_ARRIVE = 0.8f;

		private LevelIdentification mCompletedLevelIdentification;

		public FocusOnAvailableFlagMessage(LevelIdentification completedLevelIdentification)
		{
			mCompletedLevelIdentification = completedLevelIdentification;
		}

		/// <summary>
		/// The pipeline is held while the map moves and goes on when it arrives. Without an
		/// available level nothing moves and Deliver returns false. A BaseMapView must be in the
		/// scene.
		/// </summary>
		public override bool Deliver(Action dropHangUpAction)
		{
			LevelIdentification availableLevelIdentification = ChaptersDatabase.FindNextFlagToPointSearchingThroughtChapters(mCompletedLevelIdentification, false);

			if (availableLevelIdentification != null)
			{
				BaseMapView mapView = UnityEngine.Object.FindObjectOfType<BaseMapView>();
				mapView.FocusWithVelocity(mapView[availableLevelIdentification].transform.position, TIME_TO_ARRIVE, dropHangUpAction);
				return true;
			}

			return false;
		}
	}
}
