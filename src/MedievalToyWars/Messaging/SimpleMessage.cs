namespace peldador.MedievalToyWars.Messaging
{
	using peldador.NewToyWars.Messaging;
	using peldador.MedievalToyWars.Views;
	using peldador.Utils;
	using peldador.Utils.LayerSystem;
	using UnityEngine;
	using System;

	/// <summary>
	/// This message shows a localized text in the King's chat view.
	/// </summary>
	public class SimpleMessage : BaseMessage
	{
		private string mLocalizedMessageSession;
		private string mLocalizedMessageKey;
		
		public SimpleMessage(string localizedMessageSession, string localizedMessageKey)
		{
			this.mLocalizedMessageSession = localizedMessageSession;
			this.mLocalizedMessageKey = localizedMessageKey;
		}

		// This action is an automated process that depends upon the view's callbacks firings.
		private Action mDropHangUpAction;

		/// <summary>
		/// Deliver the specified dropHangUpAction.
		/// </summary>
		/// <param name="dropHangUpAction">Drop hang up action.</param>
		public override bool Deliver(Action dropHangUpAction)
		{
			// Stored for the lambda below. Deliver always returns true, and the pipeline stays
			// held until the chat view invokes the datapack callback.
			this.mDropHangUpAction = dropHangUpAction;
			GameObject content = ViewLoader.Instance.LoadView(ViewsNames.KingChatView);
			// The text is resolved once, at delivery time, from the session and key given to the
			// constructor.
			KingChatDatapack datapack = new KingChatDatapack(
				LocalizationManager.GetText(mLocalizedMessageSession, mLocalizedMessageKey),
				() => { mDropHangUpAction(); }
			);

			LayerManager.Instance.AddLayerOnTop(content, true, datapack, false, false);
			return true;
		}
	}
}
