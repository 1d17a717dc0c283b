/*
 * Builds the fixed store catalog once, in the static constructor. It fills the chapter, hat and
 * cannon lookup tables, then wraps each item set in a PoolManagerStoreBuilder that is initialized
 * at once. The hat and cannon skins are read from their databases, so those must be ready before
 * this class is first touched. The chapter tables must be filled in order, because the buyable
 * table reuses an instance taken from the store table.
 */
using System.Linq;
using System.Collections.Generic;

using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;

namespace peldador.MedievalToyWars.Store
{
    /// <summary>
    /// Utility class that contains all of the relevant data to be displayed in
    /// <see cref="StoreView"/>s.
    /// </summary>
    public static class StoreConfiguration
    {
        /// <summary>
        /// Chapters listed in the store, keyed by level; the (1,0,0) value is the same object that
        /// BUYABLE_CHAPTERS_ITEMS holds under that key.
        /// </summary>
        public static readonly Dictionary<LevelIdentification, ChapterStoreItem> STORE_CHAPTERS_ITEMS =
            new Dictionary<LevelIdentification, ChapterStoreItem>();

        /// <summary>
        /// Chapters offered in the chapter popup; its Values are copied to an array for
        /// CHAPTER_POPUP_BUILDER, so entries added later do not reach the builder.
        /// </summary>
        public static readonly Dictionary<LevelIdentification, ChapterStoreItem> BUYABLE_CHAPTERS_ITEMS =
            new Dictionary<LevelIdentification, ChapterStoreItem>();

        /// <summary>
        /// Keyed by the same alias strings used to look up HatsDatabase entries; filled in the
        /// static constructor.
        /// </summary>
        public static readonly Dictionary<string, HatStoreItem> HATS_ITEMS;

        public static readonly Dictionary<string, CannonStoreItem> CANNONS_ITEMS;

        public static readonly PoolManagerStoreBuilder<ChapterStoreItem, BaseChapterCard> CHAPTER_POPUP_BUILDER;
        public static readonly PoolManagerStoreBuilder<CoinStoreItem, GemOfferCard> COIN_STORE_BUILDER;
        public static readonly PoolManagerStoreBuilder<HatStoreItem, HatCard> HAT_STORE_BUILDER;
        public static readonly PoolManagerStoreBuilder<CannonStoreItem, CannonCard> CANNON_STORE_BUILDER;

        static StoreConfiguration()
        {
            // Dictionary.Add throws on a duplicate key, which would fail the static constructor
            // and leave the whole class unusable with a TypeInitializationException.
            STORE_CHAPTERS_ITEMS.Add(
                new LevelIdentification(1, 0, 0),
                new MainBuyableChapterStoreItem(
                    new LevelIdentification(1, 0, 0),
                    0,
                    3
                )
            );
            STORE_CHAPTERS_ITEMS.Add(
                new LevelIdentification(2, 0, 0),
                new ChapterStoreItem(
                    new LevelIdentification(2, 0, 0),
                    1
                )
            );
            STORE_CHAPTERS_ITEMS.Add(
                new LevelIdentification(3, 0, 0),
                new ChapterStoreItem(
                    new LevelIdentification(3, 0, 0),
                    2
                )
            );

            BUYABLE_CHAPTERS_ITEMS.Add(
                new LevelIdentification(0, 6, 0),
                new BuyableChapterStoreItem(
                    new LevelIdentification(0, 6, 0),
                    5
                )
            );
            // Looks up the store entry with a newly built key, so it works only if
            // LevelIdentification compares by value; otherwise the indexer throws
            // KeyNotFoundException. It also needs the store entry added above to exist first.
            BUYABLE_CHAPTERS_ITEMS.Add(
                new LevelIdentification(1, 0, 0),
                STORE_CHAPTERS_ITEMS[new LevelIdentification(1, 0, 0)]
            );
            BUYABLE_CHAPTERS_ITEMS.Add(
                new LevelIdentification(1, 5, 0),
                new BuyableChapterStoreItem(
                    new LevelIdentification(1, 5, 0),
                    4
                )
            );

            // The lambda picks a card name for each item when the builder needs it.
            CHAPTER_POPUP_BUILDER = new PoolManagerStoreBuilder<ChapterStoreItem, BaseChapterCard>(
                "CHAPTER_POPUP",
                BUYABLE_CHAPTERS_ITEMS.Values.ToArray(),
                (chapterStoreItem) =>
                {
                    // Only the MainBuyableChapterStoreItem subclass gets this card; plain
                    // ChapterStoreItem and BuyableChapterStoreItem entries fall through to the
                    // other name.
                    if (chapterStoreItem is MainBuyableChapterStoreItem)
                    {
                        return "PaidGameChapterCard";
                    }
                    return "WebVersionChallengeLevelsCard";
                }
            );
            CHAPTER_POPUP_BUILDER.Initialize();


            // Each alias must be a key in HatsDatabase entries; the array order becomes the order
            // of the items passed to HAT_STORE_BUILDER.
            string[] hatAliases =
            {
                "NORMAL",
                "CENTURIAN",
                "SARACEN",
                "FULL_PLATE",
                "CHINESE",
                "GUARDIAN",
                "ORCISH",
                "SPARTAN",
                "TEMPLAR",
                "SAMURAI",
                "PALADIN",
                "DWARVEN"
            };
            HATS_ITEMS = new Dictionary<string, HatStoreItem>();

            List<HatStoreItem> hatsItems = new List<HatStoreItem>();
            foreach (string hatAlias in hatAliases)
            {
                HatStoreItem hatStoreItem;
                Skins.HatSkin hat = Databases.HatsDatabase.Instance.Entries[hatAlias];
                // "NORMAL" becomes a plain HatStoreItem and every other alias a
                // BuyableHatStoreItem. The same instance goes into both HATS_ITEMS and the builder
                // list.
                if (hatAlias.Equals("NORMAL"))
                {
                    hatStoreItem = new HatStoreItem(hatAlias, hat.StoreSpriteId);
                }
                else
                {
                    hatStoreItem = new BuyableHatStoreItem(hatAlias, hat.StoreSpriteId);
                }
                HATS_ITEMS.Add(hatAlias, hatStoreItem);
                hatsItems.Add(hatStoreItem);
            }
            HAT_STORE_BUILDER = new PoolManagerStoreBuilder<HatStoreItem, HatCard>(
                "HAT_STORE",
                hatsItems.ToArray()
            );
            HAT_STORE_BUILDER.Initialize();

            // Same pattern as the hats: "NORMAL" is a plain CannonStoreItem, the rest are buyable,
            // and the array order sets the builder order.
            string[] cannonAliases =
            {
                "NORMAL",
                "VICTORIAN",
                "ARABIC",
                "PRUSSIAN",
                "CHINESE",
                "LEGENDARY",
                "EPIC"
            };
            CANNONS_ITEMS = new Dictionary<string, CannonStoreItem>();

            List<CannonStoreItem> cannonItems = new List<CannonStoreItem>();
            foreach (string cannonAlias in cannonAliases)
            {
                CannonStoreItem cannonStoreItem;
                Skins.CannonSkin cannon = Databases.CannonsDatabase.Instance.Entries[cannonAlias];
                if (cannonAlias.Equals("NORMAL"))
                {
                    cannonStoreItem = new CannonStoreItem(cannonAlias, cannon.StoreSpriteId);
                }
                else
                {
                    cannonStoreItem = new BuyableCannonStoreItem(cannonAlias, cannon.StoreSpriteId);
                }
                CANNONS_ITEMS.Add(cannonAlias, cannonStoreItem);
                cannonItems.Add(cannonStoreItem);
            }
            CANNON_STORE_BUILDER = new PoolManagerStoreBuilder<CannonStoreItem, CannonCard>(
                "CANNON_STORE",
                cannonItems.ToArray()
            );
            CANNON_STORE_BUILDER.Initialize();
        }

        /// <summary>
        /// Empty on purpose: calling it only makes the static constructor run at a moment the
        /// caller chooses.
        /// </summary>
        public static void Initialize() { }
    }
}
