/*
 * Moves levels of a chapter between blocked, available and accomplished states and queues matching
 * flag animations on FlagAnimationSetter for the map to play later. Each unlock path first gates a
 * level by its group's constraint: it passes when the group has none, when its LevelId is below
 * the constraint's LevelId, or when SaveManager reports the constraint free. The show-levels
 * methods walk levels in group order and share one flag, so the first unfinished level that passes
 * becomes Available and later ones become Blocked. FinishLevel stores stars and picks a star
 * animation.
 */
using peldador.NewToyWars.Levels.Identification;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace peldador.NewToyWars.Map {
    public static class MapUnlocker {
        /// <summary>
        /// Returns true whenever the group gate passes, even when the level was already Available
        /// or beyond and nothing changed; it returns false only when the gate blocks the level.
        /// </summary>
        public static bool TryUnlockLevel(LevelIdentification levelIdentification) {
            var currentState = Levels.LevelStateManager.GetLevelState(levelIdentification);
            var chapter = Databases.ChaptersDatabase.GetChapter(levelIdentification);
            //not a big deal to create garbage, since it wont happen in gameplay
            var groupConstraint = chapter.GetGroupConstraint(levelIdentification.GroupId);

            // The checks short-circuit in order, so SaveManager is consulted only when a
            // constraint exists and the level's LevelId is at or past the constraint's LevelId.
            bool groupIsFree = groupConstraint == null || levelIdentification.LevelId < groupConstraint.LevelId || SaveManager.IsGroupConstraintFree(groupConstraint);
        
            if(groupIsFree) {
                // Relies on the LevelStates ordering: only states at or below Blocked are
                // promoted, so Available and Accomplished levels keep their state.
                if(currentState.LevelState <= LevelStates.Blocked) {
                    Levels.LevelStateManager.SetLevelState(levelIdentification, LevelStates.Available);

                    FlagAnimationSetter.Instance.RemovePendingAnimations(levelIdentification);
                    // A level coming from a state below Blocked gets a Blocked animation first, so
                    // its flag shows blocked before turning Available; a level already Blocked
                    // gets only the Available one.
                    if(currentState.LevelState < LevelStates.Blocked) {
                        FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.Blocked);
                    }
                    FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.Available);
                }

                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Walks groups 0 through the limit's GroupId inclusive in the limit's chapter, so a limit
        /// in group 2 visits groups 0, 1 and 2. The flag is shared across them, so at most one
        /// level in the whole span is newly made Available and the rest become Blocked.
        /// </summary>
        public static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossibleThroughGroups(GroupIdentification groupIdentificationLimit) {
            List<LevelIdentification> levelsChanged = new List<LevelIdentification>();
            Serializables.Chapter currentChapter = Databases.ChaptersDatabase.GetChapter(groupIdentificationLimit);

            bool alreadyUnlockedALevel = false;
            for(int groupId = 0; groupId <= groupIdentificationLimit.GroupId; ++groupId) {
                levelsChanged.AddRange(ShowLevelsAndTryUnlockFirstPossible(new GroupIdentification(currentChapter.Identification.ChapterId, groupId), ref alreadyUnlockedALevel));
            }

            return levelsChanged.ToArray();
        }

        /// <summary>
        /// Runs the single-group walk with the flag starting false, so the group is treated as
        /// having no unlocked level yet.
        /// </summary>
        public static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossible(GroupIdentification groupIdentification) {
            bool alreadyUnlockedALevel = false;
            return ShowLevelsAndTryUnlockFirstPossible(groupIdentification, ref alreadyUnlockedALevel);
        }

        /// <summary>
        /// Only group 0 of the chapter is walked; later groups of the chapter are not visited.
        /// </summary>
        public static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossible(ChapterIdentification chapterIdentification) {
            return ShowLevelsAndTryUnlockFirstPossible(new GroupIdentification(chapterIdentification.ChapterId, 0));
        }

        /// <summary>
        /// Returns the levels that got a new animation or became the newly Available one; a level
        /// that is already Blocked and stays Blocked is written again but not returned.
        /// </summary>
        static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossible(GroupIdentification groupIdentification, ref bool alreadyUnlockedALevel) {
            var levelsChanged = new List<LevelIdentification>();
            Serializables.Chapter currentChapter = Databases.ChaptersDatabase.GetChapter(groupIdentification);
            var groupConstraint = currentChapter.GetGroupConstraint(groupIdentification.GroupId);

            foreach(LevelIdentification levelIdentification in currentChapter.GetAllLevelsFromGroup(groupIdentification.GroupId)) {
                if(groupConstraint == null || levelIdentification.LevelId < groupConstraint.LevelId || SaveManager.IsGroupConstraintFree(groupConstraint)) {
                    var levelContainer = Levels.LevelStateManager.GetLevelState(levelIdentification);
                    var previousState = levelContainer.LevelState;

                    // Accomplished levels, and any state ordered above it, are skipped and leave
                    // the flag untouched.
                    if(previousState < LevelStates.Accomplished) {
                        // A level already Available counts as the unlocked one, so every later
                        // unfinished level in this walk is set to Blocked.
                        bool fasesJaDesbloqueadas = previousState == LevelStates.Available;
                        if(fasesJaDesbloqueadas) {
                            alreadyUnlockedALevel = true;
                        }
                        else {
                            bool addedAnimation = false;
                            // Example: with the flag false and states Accomplished, Blocked and
                            // one below Blocked, the first is skipped, the second becomes
                            // Available with an Available animation, and the third becomes Blocked
                            // with a Blocked animation; the last two are returned.
                            Levels.LevelStateManager.SetLevelState(levelIdentification, alreadyUnlockedALevel ? LevelStates.Blocked : LevelStates.Available);

                            // The pending checks keep repeated calls from queuing the same
                            // animation twice for one level.
                            if(previousState < LevelStates.Blocked && !FlagAnimationSetter.Instance.HasAnimationPending(levelIdentification, FlagAnimationType.Blocked)) {
                                FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.Blocked);
                                addedAnimation = true;
                            }

                            if(!alreadyUnlockedALevel) {
                                if(!FlagAnimationSetter.Instance.HasAnimationPending(levelIdentification, FlagAnimationType.Available)) {
                                    FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.Available);
                                }
                                alreadyUnlockedALevel = true;
                                // Set even when the Available animation was already pending, so
                                // the newly Available level is always returned.
                                addedAnimation = true;
                            }

                            if(addedAnimation) {
                                levelsChanged.Add(levelIdentification);
                            }
                        }
                    }
                }
                else {
                    // The first level that fails the gate ends the walk for this group; levels
                    // after it are not visited even if they would pass.
                    break;
                }
            }

            return levelsChanged.ToArray();
        }

        /// <summary>
        /// Always stores Accomplished with the given stars, even when the result is
        /// DidntNeedToUpgrade.
        /// </summary>
        public static LevelFinishResult FinishLevel(LevelIdentification levelIdentification, NumberOfStars numberOfStars) {
            var levelState = Levels.LevelStateManager.GetLevelState(levelIdentification);
            LevelFinishResult result;
            bool levelCompletedBefore = levelState.LevelState == LevelStates.Accomplished;

            if(levelCompletedBefore) {
                // Only a stored star value strictly below the new one counts as an upgrade; an
                // equal or lower new value gives DidntNeedToUpgrade.
                if(levelState.NumberOfStars.Value < numberOfStars) {
                    result = LevelFinishResult.UpgradeInStars;
                }
                else {
                    result = LevelFinishResult.DidntNeedToUpgrade;
                }
            }
            else {
                result = LevelFinishResult.Accomplish;
            }

            Levels.LevelStateManager.SetLevelState(levelIdentification, LevelStates.Accomplished, numberOfStars);

            // Animations change only on a first completion or a star increase, the same cases that
            // produce Accomplish and UpgradeInStars.
            if(!levelCompletedBefore || levelState.NumberOfStars.Value < numberOfStars) {
                // Read before the removal call below, whose filter selects every animation type
                // other than StarAppearance.
                bool wasAppearingBefore = FlagAnimationSetter.Instance.HasAnimationPending(levelIdentification, FlagAnimationType.StarAppearance);

                //I remove from the queue, just 
                FlagAnimationSetter.Instance.RemovePendingAnimations(levelIdentification, flagAnimationType => flagAnimationType != FlagAnimationType.StarAppearance);

                //Quem mandar primeiro tem prioridade... se tava aparecendo, mde chamar StarUpgrade, mas não manda nmd
                //E se tava aparecendo, não dá para mudar. Senão, viraria um bug feio
                //Se ele n tava de jeito nenhum nos pendentes... ae pode trocar inteiro
                if(levelCompletedBefore) {
                    // A pending StarAppearance already shows the stars, so no StarUpgrade is
                    // queued on top of it.
                    if(!wasAppearingBefore) {
                        FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.StarUpgrade);
                    }
                }
                else {
                    // A first completion always queues StarAppearance, whatever else was pending.
                    FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.StarAppearance);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes to SaveManager only on a real change and returns whether one happened, so callers
        /// can react only to transitions.
        /// </summary>
        public static bool SetIsMapElementVisible(MapElementIdentification mapElementIdentification, bool visible) {
            bool wasVisibleBefore = SaveManager.IsMapElementVisible(mapElementIdentification);

            if(wasVisibleBefore != visible) {
                SaveManager.SetIsMapElementVisible(mapElementIdentification, visible);
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Only queues an animation on MapElementAnimationSetter; saved visibility is not changed
        /// here.
        /// </summary>
        public static void UnlockMapElement(MapElementIdentification mapElementIdentification) {
            MapElementAnimationSetter.Instance.AddPendingAnimation(mapElementIdentification);
        }
    }
}
