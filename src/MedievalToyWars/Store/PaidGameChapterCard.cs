/*
 * Chapter card that shows a main chapter's large artwork and has no prices, listeners or destroy
 * logic of its own.
 */
using peldador.tk2d;

namespace peldador.MedievalToyWars.Store
{
    public class PaidGameChapterCard : MutableStripColorChapterCard
    {
        private MainBuyableChapterStoreItem mMainBuyableChapterStoreItem;

        protected override int ArtworkId
        {
            get { return mMainBuyableChapterStoreItem.LargeSpriteId; }
        }

        protected override void OnDestroy()
        {
        }

        public override void UpdateExternPrices()
        {
        }

        protected override void InitializeInternal(ChapterStoreItem storeItem)
        {
            // Any item other than a MainBuyableChapterStoreItem throws here; ArtworkId reads this
            // field, so the field stays null until this line runs.
            mMainBuyableChapterStoreItem = (MainBuyableChapterStoreItem)storeItem;

            base.InitializeInternal(storeItem);
        }

        protected override void ShowInternal()
        {
        }
    }
}
