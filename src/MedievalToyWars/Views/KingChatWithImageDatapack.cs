/*
 * Read-only bundle for a king chat that shows a title, a message, an artwork and a coloured strip.
 * The title and message each arrive as a session string and a key string rather than final text,
 * and a sprite alias names the artwork. Two separate actions cover OK and close. Every value is
 * fixed in the constructor.
 */
using UnityEngine;
using System;

namespace peldador.MedievalToyWars.Views
{
	public class KingChatWithImageDatapack
	{
		private string _mLocalizedSessionTitle;
		private string _mLocalizedKeyTitle;
		private string _mLocalizedSessionMessage;
		private string _mLocalizedKeyMessage;
    private string _mMapOnlyArtworkSpriteAlias;
		private Action _mOkAction;
		private Action _mCloseAction;
		/// <summary>
		/// Color is a struct, so the stored value is a copy; later changes to the caller's variable
		/// do not reach it.
		/// </summary>
		private Color _mStripColor;
		
		public KingChatWithImageDatapack (string localizedSessionTitle, string localizedKeyTitle, string localizedSessionMessage, string localizedKeyMessage, string mapOnlyArtworkSpriteAlias, Action okAction, Action closeAction, Color stripColor)
		{
			this._mLocalizedSessionTitle = localizedSessionTitle;
			this._mLocalizedKeyTitle = localizedKeyTitle;
			this._mLocalizedSessionMessage = localizedSessionMessage;
			this._mLocalizedKeyMessage = localizedKeyMessage;
      this._mMapOnlyArtworkSpriteAlias = mapOnlyArtworkSpriteAlias;
			this._mOkAction = okAction;
			this._mCloseAction = closeAction;
			this._mStripColor = stripColor;
		}

		public string LocalizedSessionTitle
		{
			get
			{
				return _mLocalizedSessionTitle;
			}
		}
		
		public string LocalizedKeyTitle
		{
			get
			{
				return _mLocalizedKeyTitle;
			}
		}

		public string LocalizedSessionMessage
		{
			get
			{
				return _mLocalizedSessionMessage;
			}
		}

		public string LocalizedKeyMessage
		{
			get
			{
				return _mLocalizedKeyMessage;
			}
		}

    public string MapOnlyArtworkSpriteAlias
    {
      get
      {
        return _mMapOnlyArtworkSpriteAlias;
      }
    }

		public Action OkAction
		{
			get
			{
				return _mOkAction;
			}
		}

		public Action CloseAction
		{
			get
			{
				return _mCloseAction;
			}
		}

		public Color StripColor
		{
			get
			{
				return _mStripColor;
			}
		}
	}
}
