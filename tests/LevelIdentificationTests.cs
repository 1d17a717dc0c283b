/*
 * Checks how LevelNameProcessor maps level identifications to and from scene and shortcut names,
 * and how LevelIdentification values compare and round-trip through strings.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class LevelIdentificationTests
	{
		[Fact]
		public void TheLoadedSceneNamesTheCurrentLevel() {
			TestScene.Fresh();
			var level = new LevelIdentification(2, 1, 5);
			// GetCurrentLevelIdentification reads the loaded scene name set here. Chapter 2, group
			// 1, level 5 gives Level2_1_5.
			Application.loadedLevelName = LevelNameProcessor.GetSceneNameOfLevel(level);

			Assert.Equal("Level2_1_5", Application.loadedLevelName);
			Assert.Equal(level, LevelNameProcessor.GetCurrentLevelIdentification());
			Assert.Equal("LevelShortcut2_1_5", LevelNameProcessor.GetLevelShortcutName(level));
		}

		[Fact]
		public void ScenesThatAreNotLevelsGiveNoIdentification() {
			Assert.Null(LevelNameProcessor.TryGetLevelIdentification("Map"));
			// A scene name needs all three numbers to be a gameplay level, and Level1_2 lacks the
			// level.
			Assert.False(LevelNameProcessor.IsGameplayLevel("Level1_2"));
			Assert.True(LevelNameProcessor.IsGameplayLevel("Level1_2_3"));
		}

		[Fact]
		public void LevelsOrderByChapterThenGroupThenLevel() {
			// Chapter weighs above group, and group above level. So 1-2-1 beats 1-1-9, and 2-1-1
			// beats 1-9-9.
			Assert.True(new LevelIdentification(1, 2, 1) > new LevelIdentification(1, 1, 9));
			Assert.True(new LevelIdentification(2, 1, 1) > new LevelIdentification(1, 9, 9));
			Assert.Equal(new LevelIdentification(1, 2, 3), LevelIdentification.FromStringValue(new LevelIdentification(1, 2, 3).ToString()));
		}
	}
}
