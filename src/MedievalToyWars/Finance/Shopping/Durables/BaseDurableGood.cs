/*
 * Base for durable goods: DoEffect runs the subclass effect first, then re-enables video rewards
 * and sales offers.
 */
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;
namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public abstract class BaseDurableGood : DurableGood
    {
        protected BaseDurableGood()
        {}

        /// <summary>
        /// Sealed, so every subclass gets both flag resets after its own effect.
        /// </summary>
        public sealed override void DoEffect(object additionalData)
        {
            InternalDoEffect();
            VideoRewardManager.SetCanShowVideoReward(true);
            SaveManagerAdditions.SetCanShowSales(true);
        }

        protected abstract void InternalDoEffect();
    }
}
