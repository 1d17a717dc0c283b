/*
 * Strip-colored challenge chapter card that only shows the item's sprite; its show, price and
 * destroy hooks are empty.
 */
namespace peldador.MedievalToyWars.Store
{
    public class WebVersionChallengeLevelsCard : MutableStripColorChapterCard
    {
        protected override int ArtworkId
        {
            get { return StoreItem.SpriteId; }
        }

        protected override void OnDestroy()
        {
        }

        public override void UpdateExternPrices()
        {
        }

        protected override void ShowInternal()
        {

        }
    }
}
