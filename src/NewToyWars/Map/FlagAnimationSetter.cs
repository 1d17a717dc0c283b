/*
 * Binds the generic pending-animation tracker to level flags. The store is SaveManager, the types
 * are every FlagAnimationType value, and the elements are all levels of all chapters in
 * ChaptersDatabase. It also merges star upgrades into the star-appearance pass when the play queue
 * is built.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using peldador.NewToyWars;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

using peldador.NewToyWars.Levels;

using peldador.Utils;

namespace peldador.NewToyWars.Map
{

	public class FlagAnimationSetter : BaseElementAnimationSetter<LevelIdentification, LevelShortcut, FlagAnimationType>
	{

		private FlagAnimationSetter () : base ()
		{

		}

		private static FlagAnimationSetter _sInstance = null;

		/// <summary>
		/// Created lazily on first access; the base constructor then reads every FlagAnimationType,
		/// but the pending lists stay empty until Load.
		/// </summary>
		public static FlagAnimationSetter Instance {
			get {
				if (_sInstance == null) {
					_sInstance = new FlagAnimationSetter ();
				}
				return _sInstance;
			}
		}

		protected override bool IsPendingAnimationLocally (LevelIdentification identification, FlagAnimationType animationType)
		{
			return SaveManager.IsPendingAnimation (identification, animationType);
		}

		protected override void SetIsPendingAnimationLocally (LevelIdentification identification, FlagAnimationType animationType, bool isPending)
		{
			SaveManager.SetIsPendingAnimation (identification, animationType, isPending);
		}

		protected override IEnumerable<FlagAnimationType> EnumerateAnimations ()
		{
			return Enum.GetValues (typeof(FlagAnimationType)).Cast<FlagAnimationType> ();
		}

		protected override IEnumerable<LevelIdentification> EnumerateElements ()
		{
			// Levels are yielded lazily, chapter by chapter.
			foreach (Chapter chapter in ChaptersDatabase.GetAllChapters()) {
				foreach (var level in chapter.GetAllLevels()) {
					yield return level;
				}
			}
		}

		protected override AnimationAndIdentification[] GetLevelsToPlayAnimation (FlagAnimationType animation, Dictionary<FlagAnimationType, List<LevelIdentification>> availableAnimationsAndElements)
		{
			// StarUpgrade yields nothing on its own pass. Its entries are returned in the
			// StarAppearance pass instead, each keeping StarUpgrade as its type, so both kinds are
			// ordered together by level.
			if (animation == FlagAnimationType.StarUpgrade) {
				return new AnimationAndIdentification[0];
			} else if (animation == FlagAnimationType.StarAppearance) {
				List<AnimationAndIdentification> list = new List<AnimationAndIdentification>();
				list.AddRange(base.GetLevelsToPlayAnimation(FlagAnimationType.StarAppearance, availableAnimationsAndElements));
				list.AddRange(base.GetLevelsToPlayAnimation(FlagAnimationType.StarUpgrade, availableAnimationsAndElements));
				return list.ToArray();
			} else {
				return base.GetLevelsToPlayAnimation (animation, availableAnimationsAndElements);
			}
		}
	}
}
