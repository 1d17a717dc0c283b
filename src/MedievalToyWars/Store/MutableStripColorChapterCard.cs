/*
 * Chapter card base that tints its strip with the chapter's flag indicator color before running
 * the base initialization.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.tk2d;


using UnityEngine;

namespace peldador.MedievalToyWars.Store
{
    public abstract class MutableStripColorChapterCard : BaseChapterCard
    {
        [SerializeField]
        private tk2dSlicedSprite _strip;

        protected override void InitializeInternal(ChapterStoreItem storeItem)
        {
            _strip.color = ChapterDataRetriever.GetFlagNumberIndicatorColor(storeItem.LevelConstraint); 
            base.InitializeInternal(storeItem);
        }
    }
}
