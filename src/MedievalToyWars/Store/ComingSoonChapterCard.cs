/*
 * Chapter card for an upcoming chapter that shows the item's sprite; its show, price-update and
 * destroy hooks are empty, so it never prices anything or listens for purchases.
 */
using peldador.tk2d;

namespace peldador.MedievalToyWars.Store
{
    public sealed class ComingSoonChapterCard : BaseChapterCard
    {
        protected override int ArtworkId
        {
            get { return StoreItem.SpriteId; }
        }

        protected override void ShowInternal()
        {
        }

        public override void UpdateExternPrices()
        {
        }

        protected override void OnDestroy()
        {
        }
    }
}
