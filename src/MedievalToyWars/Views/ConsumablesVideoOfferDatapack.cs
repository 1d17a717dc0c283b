/*
 * Carries why a consumables video offer is shown and a callback that, when the offer closes, is
 * told whether the video was watched.
 */
using System;

namespace peldador.MedievalToyWars.Views
{
	public class ConsumablesVideoOfferDatapack
	{
		private ConsumablesVideoOfferType _mOfferType;
		private Action<bool> _mOnClose;
				
		public ConsumablesVideoOfferDatapack (ConsumablesVideoOfferType offerType, Action<bool> onClose)
		{
			this._mOfferType = offerType;
			this._mOnClose = onClose;
		}

		public ConsumablesVideoOfferType OfferType
		{
			get
			{
				return _mOfferType;
			}
		}		
			
		public Action<bool> OnClose
		{
			get
			{
				return _mOnClose;
			}
		}	
	}
}
