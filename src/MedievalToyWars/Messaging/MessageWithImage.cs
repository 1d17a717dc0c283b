namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.MedievalToyWars.Views;
	using peldador.NewToyWars.Messaging;
	using peldador.Utils.LayerSystem;
	using UnityEngine;

	/// <summary>
	/// This message has the King say a localized text under a localized title and an artwork, in
	/// the KingChatWithImageView.
	/// </summary>
	public class MessageWithImage : BaseMessage
	{
		private string mLocalizedSessionTitle;
		private string mLocalizedKeyTitle;
		private string mLocalizedSessionMessage;
		private string mLocalizedKeyMessage;
		private string mMapOnlyArtworkSpriteAlias;
		private Color mStripColor;

		public MessageWithImage(string localizedSessionTitle, string localizedKeyTitle, string localizedSessionMessage, string localizedKeyMessage, string mapOnlyArtworkSpriteAlias, Color stripColor)
		{
			mLocalizedSessionTitle = localizedSessionTitle;
			mLocalizedKeyTitle = localizedKeyTitle;
			mLocalizedSessionMessage = localizedSessionMessage;
			mLocalizedKeyMessage = localizedKeyMessage;
			mMapOnlyArtworkSpriteAlias = mapOnlyArtworkSpriteAlias;
			mStripColor = stripColor;
		}

		/// <summary>
		/// Always returns true: the pipeline stays held until the view has finished closing. The
		/// texts are resolved by the view, at delivery time.
		/// </summary>
		public override bool Deliver(Action dropHangUpAction)
		{
			GameObject content = ViewLoader.Instance.LoadView(ViewsNames.KingChatWithImageView);
			KingChatWithImageDatapack datapack = new KingChatWithImageDatapack(
				mLocalizedSessionTitle, mLocalizedKeyTitle,
				mLocalizedSessionMessage, mLocalizedKeyMessage,
				mMapOnlyArtworkSpriteAlias,
				null,
				() => { dropHangUpAction(); },
				mStripColor);

			LayerManager.Instance.AddLayerOnTop(content, true, datapack, false, false);
			return true;
		}
	}
}
