/*
 * Buyable chapter card for popups that shows the item's regular sprite, does nothing extra on
 * purchase and passes true for ShouldOfferVideoWhenDontHaveDiamonds.
 */
namespace peldador.MedievalToyWars.Store
{
    public class PopupChapterCard : BuyableChapterCard
    {
        public sealed override bool ShouldOfferVideoWhenDontHaveDiamonds
        {
            get { return true; }
        }

        protected override int ArtworkId
        {
            get { return BuyableStoreItem.SpriteId; }
        }

        public override void OnBuy()
        {
        }
    }
}
