/*
 * Read-only pair of a coin store item and the amount being rewarded, both stored as given to the
 * constructor.
 */
using UnityEngine;
using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars.Views
{
	public class DiamondRewardDatapack
	{
		private CoinStoreItem _mCoinStoreItem;
		private float _mRewardingAmount;
				
		public DiamondRewardDatapack (CoinStoreItem coinStoreItem, float rewardingAmount)
		{
			this._mCoinStoreItem = coinStoreItem;
			this._mRewardingAmount = rewardingAmount;
		}

		public CoinStoreItem CoinStoreItem
		{
			get
			{
				return _mCoinStoreItem;
			}
		}
		
		public float RewardingAmount
		{
			get
			{
				return _mRewardingAmount;
			}
		}
	}
}
