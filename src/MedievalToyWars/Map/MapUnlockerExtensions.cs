using System.Linq;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;

namespace peldador.MedievalToyWars.Map
{
	/// <summary>
	/// The game's side of MapUnlocker for group constraints, the gates that close a group from
	/// the constraint's level on until its campaign is unlocked (bought with the campaign's
	/// package, Campaign{c_g_l}, or freed by a level's UnlockGroupConstraintAction).
	/// </summary>
	public static class MapUnlockerExtensions
	{
		/// <summary>
		/// Frees the group constraint: it is saved as free, the map elements associated with it
		/// (the gate) become visible with their unlock animation pending, as OpenMapElementAction
		/// opens one, and, once the player has reached the gate, the group's levels are shown with
		/// the first one not yet played made available. A gate freed before it is reached opens
		/// its group when the level before it is won (the level's OpenGroupAction).
		/// False, with nothing done, for a constraint that was already free.
		/// </summary>
		public static bool TryUnlockAssociatedMapElements(this LevelIdentification groupConstraint)
		{
			if (SaveManager.IsGroupConstraintFree(groupConstraint))
			{
				return false;
			}

			SaveManager.SetGroupConstraintFree(groupConstraint, true);

			foreach (MapElementIdentification mapElementIdentification in MapElementsDatabase.Instance.Entries.GetMapElementsAssociatedWithConstraint(groupConstraint))
			{
				if (MapUnlocker.SetIsMapElementVisible(mapElementIdentification, true))
				{
					MapUnlocker.UnlockMapElement(mapElementIdentification);
				}
			}

			// The gate is reached when the level before it in its chapter is accomplished; a
			// constraint on a chapter's first level opens that chapter.
			Chapter chapter = ChaptersDatabase.GetChapter(groupConstraint);
			LevelIdentification levelBeforeTheGate = chapter.GetAllLevels().TakeWhile(levelIdentification => levelIdentification < groupConstraint).LastOrDefault();
			if (levelBeforeTheGate == null || LevelStateManager.GetLevelState(levelBeforeTheGate).LevelState == LevelStates.Accomplished)
			{
				MapUnlocker.ShowLevelsAndTryUnlockFirstPossible(new GroupIdentification(groupConstraint.ChapterId, groupConstraint.GroupId));
			}

			return true;
		}

		/// <summary>
		/// True when the constraint is free, or when its campaign's package can already be paid in
		/// a currency other than diamonds (the chapter's stars): the end of a level of that
		/// chapter buys such packages (BaseLevelController.UnlockShopItems), which frees it.
		/// </summary>
		public static bool IsGroupConstraintFreeOrWillBeFree(LevelIdentification groupConstraint)
		{
			if (SaveManager.IsGroupConstraintFree(groupConstraint))
			{
				return true;
			}

			string campaignAlias = ChapterDataRetriever.GetChapterStoreAlias(groupConstraint);
			return ShoppingManagerExtensions.GetNonGemPrices(campaignAlias).Any(price => ShoppingManager.CanBuy(campaignAlias, price.CurrencyAlias));
		}
	}
}
