/*
 * Popup chapter card that shows the item's large artwork instead of the regular sprite; it needs a
 * MainBuyableChapterStoreItem, because ArtworkId casts to one.
 */
namespace peldador.MedievalToyWars.Store
{
    public sealed class LargePopupChapterCard : PopupChapterCard
    {
        protected override int ArtworkId
        {
            get { return MainBuyableChapterStoreItem.LargeSpriteId; }
        }

        private MainBuyableChapterStoreItem MainBuyableChapterStoreItem
        {
            // Throws InvalidCastException for any other kind of buyable chapter item.
            get { return (MainBuyableChapterStoreItem)BuyableStoreItem; }
        }

        protected override void InitializeInternal(ChapterStoreItem storeItem)
        {
            base.InitializeInternal(storeItem);
        }

        public override void OnBuy()
        {
        }
    }
}
