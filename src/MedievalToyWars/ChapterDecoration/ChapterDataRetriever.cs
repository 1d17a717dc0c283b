/*
 * Maps chapter and level identifiers to the asset names, colors and localized text used to
 * decorate chapters. Most methods put an id into a format string. The artwork index comes from the
 * store configuration, and the flag color comes from a per-chapter table.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars.ChapterDecoration
{
	public static class ChapterDataRetriever 
	{
		/// <summary>
		/// Indexed directly by ChapterId, so chapter 0 takes the first entry and chapter 1 the
		/// second; any other id falls outside the array.
		/// </summary>
		private static readonly Color[] FLAG_NUMBER_INDICATOR_COLOR_PER_CHAPTER = new Color[]
		{
			new Color(0.733333f, 0.145098f, 0),
			new Color(0.384313f, 0.184313f, 0.223529f)
		};
		/// <summary>
		/// {0:D2} pads the chapter id to two digits, so chapter 3 gives "SpecificGuiElements_C03".
		/// </summary>
		private const string SPECIFIC_GUI_ELEMENTS_COLLECTION_NAME_FORMAT = "SpecificGuiElements_C{0:D2}";
		private const string COIN_BREAKING_ANIMATION_NAME_FORMAT = "C{0:D2}";
		/// <summary>
		/// Same pattern as the breaking animation, so both methods return the same name, such as
		/// "C03".
		/// </summary>
		private const string COIN_SHINNING_ANIMATION_NAME_FORMAT = "C{0:D2}";
		/// <summary>
		/// Chapter 12 gives "bg_coinC12".
		/// </summary>
		private const string BG_COIN_NAME_FORMAT = "bg_coinC{0:D2}";
		private const string CHAPTER_LOCALIZED_KEY_FORMAT = "CHAPTER_{0}_NAME";
		private const string CHAPTER_SHOP_PACKAGE_NAME_FORMAT = "Campaign{0}";
		
		public static int GetArtworkSpriteIndex(LevelIdentification levelConstraint)
		{
			// The as-cast yields null when the entry is a different item type, and reading
			// SpriteId would then throw a NullReferenceException.
			BuyableChapterStoreItem buyableChapterStoreItem = StoreConfiguration.BUYABLE_CHAPTERS_ITEMS[levelConstraint] as BuyableChapterStoreItem;
			return buyableChapterStoreItem.SpriteId;
		}
		
		public static string GetSpecificGuiElementsCollectionName(ChapterIdentification chapterIdentification)
		{
			return string.Format(SPECIFIC_GUI_ELEMENTS_COLLECTION_NAME_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static string GetCoinBreakingAnimationName(ChapterIdentification chapterIdentification)
		{
			return string.Format(COIN_BREAKING_ANIMATION_NAME_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static string GetCoinShinningAnimationName(ChapterIdentification chapterIdentification)
		{
			return string.Format(COIN_SHINNING_ANIMATION_NAME_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static string GetCoinBackgroundName(ChapterIdentification chapterIdentification)
		{
			return string.Format(BG_COIN_NAME_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static string GetLocalizedTitleKey(LevelIdentification levelConstraint)
		{
			return string.Format(CHAPTER_LOCALIZED_KEY_FORMAT, levelConstraint.ToUnderscoreString());
		}
		
		public static string GetTitle(LevelIdentification levelConstraint)
		{
			// Reads the key from the "CAMPAIGNS" localization table.
			string title = LocalizationManager.GetText("CAMPAIGNS", GetLocalizedTitleKey(levelConstraint));
			
			return title;
		}

		public static Color GetFlagNumberIndicatorColor(ChapterIdentification chapterIdentification)
		{
			int chapterId = chapterIdentification.ChapterId;
			return FLAG_NUMBER_INDICATOR_COLOR_PER_CHAPTER[chapterId];
		}
		
		public static string GetChapterStoreAlias(LevelIdentification levelConstraint)
		{
			// Gives "Campaign" followed by the level's underscore form.
			return string.Format(CHAPTER_SHOP_PACKAGE_NAME_FORMAT, levelConstraint.ToUnderscoreString());
		}
	}
}
