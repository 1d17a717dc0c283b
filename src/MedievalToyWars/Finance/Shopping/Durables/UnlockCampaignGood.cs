/*
 * Durable good that unlocks the map elements tied to a serialized level constraint. OnBuy first
 * logs the unlock to analytics with the paying currency and the player's star and amethyst
 * balances, rounded to integers. During a gameplay level, it then marks an unlock as pending for
 * the advisor unless diamonds paid. It also drops any queued chapter advertisement for the same
 * constraint from the map messages.
 */
using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Map;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public class UnlockCampaignGood : BaseDurableGood, IOnBuyListener
    {
        [SerializeField, LevelConstraint]
        private LevelIdentification _groupConstraintToUnlock;

		public UnlockCampaignGood()
		{}

        protected override void InternalDoEffect()
        {
            _groupConstraintToUnlock.TryUnlockAssociatedMapElements();
        }

        public override string GetSpecificIdentification()
        {
            // Type name followed by the constraint's string form.
            return GetType().Name + _groupConstraintToUnlock.ToString();
        }

        public void OnBuy(Price? price)
        {
            // For example, a stored value of 12.6 stars is logged as 13.
            int numberOfStars = Mathf.RoundToInt(CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Stars.ToString()).GetValue());
            int numberOfGems = Mathf.RoundToInt(CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Amethysts.ToString()).GetValue());

            // A null price is logged with a null currency alias.
            AnalyticsController.LogEventWithParameters(new UnlockedCampaign(_groupConstraintToUnlock, price.HasValue ? price.Value.CurrencyAlias : null, numberOfStars, numberOfGems));


            bool isGameplayLevel = LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName);
            if (isGameplayLevel)
            {
                // Unlike the skin goods, a missing price counts as non-diamond here, so a free
                // unlock still sets the pending flag.
                if (!price.HasValue || price.Value.CurrencyAlias != TypeOfCurrencies.Diamonds.ToString())
                {
                    UnlockAdvisor.IsPending = true;
                }
                MapMessageCentral.Instance.Remove(baseMessage =>
				                                    {
					AdvertiseChapterMessage castedMessage = baseMessage as AdvertiseChapterMessage;

					if (castedMessage != null)
					{
						// Only chapter adverts whose constraint equals this one are removed; every
						// other message stays queued.
						return castedMessage.LevelConstraint.Equals(_groupConstraintToUnlock);
					}

					return false;
				});
            }
        }
    }
}
