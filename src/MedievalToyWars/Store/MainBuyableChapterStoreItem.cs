/*
 * Buyable chapter item that carries a second, large sprite id, which LargePopupChapterCard and
 * PaidGameChapterCard read as their artwork.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Store
{
    public class MainBuyableChapterStoreItem : BuyableChapterStoreItem
    {
        private int _mLargeSpriteId;

        public MainBuyableChapterStoreItem(LevelIdentification levelConstraint, int spriteId, int largeSpriteId) : base(levelConstraint, spriteId)
        {
            _mLargeSpriteId = largeSpriteId; 
        }

        public int LargeSpriteId
        {
            get { return _mLargeSpriteId; }
        }
    }
}
