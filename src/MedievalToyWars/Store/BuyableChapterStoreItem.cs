/*
 * A chapter store item that can be bought, with its store alias looked up from its level
 * constraint.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
	public class BuyableChapterStoreItem : ChapterStoreItem, IBuyableItem, ISpriteItem
	{
		public BuyableChapterStoreItem(LevelIdentification levelConstraint, int spriteId) : base(levelConstraint, spriteId)
		{
		}

		public string StoreAlias
		{
			get
			{
				return ChapterDataRetriever.GetChapterStoreAlias(LevelConstraint);
			}
		}

		/// <summary>
		/// The explicit interface implementation exposes the sprite id only through ISpriteItem.
		/// </summary>
		int ISpriteItem.SpriteId
		{
			get
			{
				return SpriteId;
			}
		}
	}
}
