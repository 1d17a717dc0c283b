/*
 * Shows what a challenge chapter costs in chapter coins, and registers no purchase event or
 * destroy logic of its own. The price's currency index is turned into a ChapterIdentification, so
 * the coin sprite and its background match the currency the shop item is priced in.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Levels.Identification;
using peldador.tk2d;
using peldador.Utils.Text;

using UnityEngine;

namespace peldador.MedievalToyWars.Store
{
    public class PaidGameChallengeLevelsCard : MutableStripColorChapterCard
    {
        [SerializeField]
        private tk2dBaseSprite _chapterCoinBackground;

        [SerializeField]
        private ShinningCoin _chapterCoinSprite;

        [SerializeField]
        private tk2dTextMesh _quantityToUnlockTextMesh;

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

        protected override void InitializeInternal(ChapterStoreItem storeItem)
        {
            // The item must be a BuyableChapterStoreItem; any other ChapterStoreItem throws
            // InvalidCastException here.
            BuyableChapterStoreItem paidStoreItem = (BuyableChapterStoreItem)storeItem;

            string shopItemAlias = paidStoreItem.StoreAlias;
            peldador.NewToyWars.Finance.Shopping.Price nonGemPrice = ShoppingManagerExtensions.GetNonGemPrice(shopItemAlias);

            ChapterIdentification chapId = new ChapterIdentification(nonGemPrice.CurrencyAlias.GetCurrency().GetCurrencyIndex());

            _chapterCoinSprite.ChapterId = chapId;
            _chapterCoinBackground.SetSprite(ChapterDataRetriever.GetCoinBackgroundName(chapId));
            

            // Rounded with RoundToInt, so 7.5 displays as 8 and 6.5 displays as 6.
            int reducedNonGemPrice = Mathf.RoundToInt(nonGemPrice.Amount);

            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_quantityToUnlockTextMesh), reducedNonGemPrice.ToString(), true);

            // Base initialization runs last, after the coin widgets have been set.
            base.InitializeInternal(storeItem);
        }

        protected override void ShowInternal()
        {
            
        }
    }
}
