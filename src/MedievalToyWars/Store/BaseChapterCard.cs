/*
 * Fills a pooled chapter card: the chapter title, looked up from the item's level constraint, is
 * upper-cased into the name text, and the art sprite is set by id.
 */
using peldador.Utils.Text;
using UnityEngine;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Store
{
	public abstract class BaseChapterCard : BasePoolableStoreItemView<ChapterStoreItem>
	{
		[SerializeField]
		private tk2dTextMesh _campaignNameTextMesh;
		[SerializeField]
		private tk2dBaseSprite _artSprite;

		/// <summary>
		/// Sprite id for the art sprite; each subclass chooses it.
		/// </summary>
		protected abstract int ArtworkId
		{
			get;
		}
		
		protected override void InitializeInternal(ChapterStoreItem storeItem)
		{
			string campaignName = ChapterDataRetriever.GetTitle(StoreItem.LevelConstraint).ToUpperInvariant();
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_campaignNameTextMesh), campaignName);
			_artSprite.SetSprite(ArtworkId);
		}
	}
}
