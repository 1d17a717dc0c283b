namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.MedievalToyWars.Analytics;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.NewToyWars.Messaging;

	/// <summary>
	/// This message starts, on the map, the report of what the player does after finishing a
	/// campaign with the given level: the FinishedCampaignListener logs the level opened next, or
	/// the game being closed.
	/// </summary>
	public class FinishLevelEventBroadcasterMessage : BaseMessage
	{
		private LevelIdentification mFinishedLevelIdentification;

		public FinishLevelEventBroadcasterMessage(LevelIdentification finishedLevelIdentification)
		{
			mFinishedLevelIdentification = finishedLevelIdentification;
		}

		/// <summary>
		/// Nothing is shown, so the pipeline goes on at once. A BaseMapView must be in the scene.
		/// </summary>
		public override bool Deliver(Action dropHangUpAction)
		{
			FinishedCampaignListener.Create(mFinishedLevelIdentification);
			return false;
		}
	}
}
