/*
 * Converts between scene names of the form Level<chapter>_<group>_<level> and LevelIdentification
 * values, and builds matching shortcut names. A scene counts as a gameplay level when its name
 * yields an identifier.
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace peldador.NewToyWars.Levels.Identification
{
	public static class LevelNameProcessor
	{
		public static LevelIdentification TryGetLevelIdentification(string levelName)
		{
			// The pattern is not anchored, so it also matches inside a longer name: "Level3_5_7"
			// and "MyLevel3_5_7b" both give 3, 5, 7.
			var levelNameFormatRegularExpression = string.Format("Level(?<{0}>[0-9]+)_(?<{1}>[0-9]+)_(?<{2}>[0-9]+)", "chapterIdentifier", "groupIdentifier", "levelIdentifier");
			var levelFormat = Regex.Match(levelName, levelNameFormatRegularExpression);
			if (levelFormat.Success)
			{
				var chapterIdentifier = int.Parse(levelFormat.Groups["chapterIdentifier"].Value);
				var groupIdentifier = int.Parse(levelFormat.Groups["groupIdentifier"].Value);
				var levelIdentifier = int.Parse(levelFormat.Groups["levelIdentifier"].Value);

				return new LevelIdentification(chapterIdentifier, groupIdentifier, levelIdentifier);
			}
			return null;
		}

		public static bool IsGameplayLevel(string levelName)
		{
			return TryGetLevelIdentification(levelName) != null;
		}

		public static LevelIdentification GetCurrentLevelIdentification()
		{
			// Uses the name of the scene Unity has loaded; a scene that is not a level gives null.
			var currentLevelName = Application.loadedLevelName;
			var currentLevelIdentification = TryGetLevelIdentification(currentLevelName);
			return currentLevelIdentification;
		}

		public static string GetLevelShortcutName(LevelIdentification levelIdentification)
		{
			// Names built here, such as "LevelShortcut3_5_7", do not match the level pattern,
			// because "Shortcut" separates "Level" from the digits.
			return string.Format("LevelShortcut{0}_{1}_{2}", levelIdentification.ChapterId, levelIdentification.GroupId, levelIdentification.LevelId);
		}

		public static string GetSceneNameOfLevel(LevelIdentification levelIdentification)
		{
			return string.Format("Level{0}_{1}_{2}", levelIdentification.ChapterId, levelIdentification.GroupId, levelIdentification.LevelId);
		}
	}
}
