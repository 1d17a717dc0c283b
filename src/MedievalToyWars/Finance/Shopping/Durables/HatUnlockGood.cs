/*
 * Durable good that makes one hat skin, named by a serialized alias, available when its effect
 * runs. OnBuy follows the same rules as the cannon good. Non-diamond purchases during a gameplay
 * level queue a hat unlock report for the level-ended messages. Diamond purchases are logged to
 * analytics and counted toward total diamonds spent on hats.
 */
using peldador.MedievalToyWars.Attributes;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.MedievalToyWars.Skins;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public class HatUnlockGood : BaseDurableGood, IOnBuyListener
    {
        [SerializeField, HatAlias]
        private string _hatAlias;

        public HatUnlockGood()
        {}

        [HideInInspector]
        public string HatAlias
        {
            get { return _hatAlias; }
        }

        protected override void InternalDoEffect()
        {
            SkinCentral.SetIsHatAvailable(HatAlias, isAvailable: true);
        }

        public override string GetSpecificIdentification()
        {
            // Reads the field directly; it gives the same value as HatAlias.
            return _hatAlias;
        }

        public void OnBuy(Price? price)
        {
            bool isGameplayLevel = LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName);

            // With no price, nothing is queued or counted.
            if (isGameplayLevel && price.HasValue)
            {
                if (price.Value.CurrencyAlias != TypeOfCurrencies.Diamonds.ToString())
                {
                    LevelEndedMessageCentral.Instance.Add(new ReportSkinUnlockMessage<HatStoreItem>(HatAlias));
                }
            }

            if (price.HasValue && price.Value.CurrencyAlias == TypeOfCurrencies.Diamonds.ToString())
            {
                AnalyticsController.LogEventWithParameters(new PurchasedHatOrCannon(this.HatAlias));
                ValuesAccountant.IncrementTotalDiamondsEverSpentWithHats(price.Value.Amount);
            }
        }
    }
}
