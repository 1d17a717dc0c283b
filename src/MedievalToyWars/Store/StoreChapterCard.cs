/*
 * Store-screen chapter card that switches between a to-buy section and a bought section, depending
 * on whether the chapter's UnlockCampaignGood has been bought. The check runs on every show and
 * again after either purchase path succeeds. It passes false for
 * ShouldOfferVideoWhenDontHaveDiamonds.
 */
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.tk2d;


using UnityEngine;



namespace peldador.MedievalToyWars.Store
{
    public sealed class StoreChapterCard : BuyableChapterCard
    {
        [SerializeField]
        private GameObject _toBuySection;

        [SerializeField]
        private GameObject _buyedSection;

        public override bool ShouldOfferVideoWhenDontHaveDiamonds
        {
            get { return false; }
        }

        protected override int ArtworkId
        {
            get { return StoreItem.SpriteId; }
        }

        public bool IsSelling
        {
            get
            {
                // Looks the good up by store alias on every read, so the result reflects ownership
                // at the moment of the call.
                string shopItemAlias = BuyableStoreItem.StoreAlias;
                UnlockCampaignGood unlockCampaignGood = shopItemAlias.SearchBuyableGood<UnlockCampaignGood>();
                return !unlockCampaignGood.IsDurableGoodBuyed();
            }
        }

        protected override void ShowInternal()
        {
            // base.ShowInternal subscribes to purchase events before the sections are refreshed.
            base.ShowInternal();
            CheckUsageState();
        }

        /// <summary>
        /// Check the current usaged state an swaps buyed section between active and inactive.
        /// </summary>
        public override void OnBuy()
        {
            CheckUsageState();
        }

        private void CheckUsageState()
        {
            // Exactly one of the two sections is active at any time.
            bool isSelling = IsSelling;
            _toBuySection.SetActive(isSelling);
            _buyedSection.SetActive(!isSelling);
        }
    }
}
