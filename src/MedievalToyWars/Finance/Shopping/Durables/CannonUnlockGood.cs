/*
 * Durable good that makes one cannon skin, named by a serialized alias, available when its effect
 * runs. OnBuy reacts to the price paid. A non-diamond purchase made during a gameplay level queues
 * a skin-unlock report in the level-ended messages. A diamond purchase, in any scene, is logged to
 * analytics and added to the running total of diamonds spent on cannons.
 */
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;
using peldador.MedievalToyWars.Skins;
using peldador.NewToyWars.Levels.Identification;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Attributes;
namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public class CannonUnlockGood : BaseDurableGood, IOnBuyListener
    {
        [SerializeField, CannonAlias]
        private string _cannonAlias;

        public CannonUnlockGood()
        {}

        [HideInInspector]
        public string CannonAlias
        {
            get { return _cannonAlias; }
        }

        protected override void InternalDoEffect()
        {
            SkinCentral.SetIsCannonAvailable(CannonAlias, isAvailable: true);
        }

        public override string GetSpecificIdentification()
        {
            return CannonAlias;
        }

        public void OnBuy(Price? price)
        {
            bool isGameplayLevel = LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName);

            // A null price skips both branches, so an unlock without a price reports and records
            // nothing.
            if (isGameplayLevel && price.HasValue)
            {
                if (price.Value.CurrencyAlias != TypeOfCurrencies.Diamonds.ToString())
                {
                    LevelEndedMessageCentral.Instance.Add(new ReportSkinUnlockMessage<CannonStoreItem>(CannonAlias));
                }
            }

            if (price.HasValue && price.Value.CurrencyAlias == TypeOfCurrencies.Diamonds.ToString())
            {
                AnalyticsController.LogEventWithParameters(new PurchasedHatOrCannon(this.CannonAlias));
                // Only the cannon counter grows here; hat purchases update their own total.
                ValuesAccountant.IncrementTotalDiamondsEverSpentWithCannons(price.Value.Amount);
            }
        }
    }
}
