namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.MedievalToyWars.Views;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.NewToyWars.Messaging;
	using peldador.Utils.LayerSystem;

	/// <summary>
	/// This message congratulates the player for finishing the game, in the ChapterCompletedView.
	/// </summary>
	public class CongratulateEndGameMessage : BaseMessage
	{
		/// <summary>
		/// The finished level is not shown: the view congratulates on the whole game.
		/// </summary>
		public CongratulateEndGameMessage(LevelIdentification finishedLevelIdentification)
		{
		}

		/// <summary>
		/// Always returns true: the pipeline stays held until the view has finished closing.
		/// </summary>
		public override bool Deliver(Action dropHangUpAction)
		{
			ChapterCompletedView chapterCompletedView = ViewLoader.Instance.LoadView(ViewsNames.ChapterCompletedView).GetComponent<ChapterCompletedView>();
			chapterCompletedView.OnClose += view => dropHangUpAction();

			LayerManager.Instance.AddLayerOnTop(chapterCompletedView.gameObject, true, null, false, false);

			return true;
		}
	}
}
