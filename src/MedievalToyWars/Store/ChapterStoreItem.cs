/*
 * Describes a chapter in the store by its level identification and a sprite id. The alias is the
 * level's ToString form, and the title key comes from ChapterDataRetriever for that level.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
    public class ChapterStoreItem : IStoreItem
    {
        private LevelIdentification _mLevelConstraint;
        private int _mSpriteId;

        public ChapterStoreItem(LevelIdentification levelConstraint, int spriteId)
        {
            _mLevelConstraint = levelConstraint;
            _mSpriteId = spriteId;
        }

        public LevelIdentification LevelConstraint
        {
            get { return _mLevelConstraint; }
        }

        public string LocalizedNameKey
        {
            get { return ChapterDataRetriever.GetLocalizedTitleKey(LevelConstraint); }
        }

        public int SpriteId
        {
            get { return _mSpriteId; }
        }

        public string Alias
        {
            // PoolManagerStoreBuilder builds pool keys from this alias, so two items for the same
            // level would share a key.
            get { return LevelConstraint.ToString(); }
        }
    }
}
