/*
 * Describes one chapter as an ordered list of groups, each with a level count and an optional
 * constraint level, and builds a LevelIdentification for every level. Initialize must run before
 * any lookup. It takes the chapter number from the asset name and fills a per-group array of
 * identifications, which GetAllLevels, GetAllLevelsFromGroup, TryGetNextLevel and
 * GetLastAvailableLevel read. The constraint queries turn each group's LevelIndexConstraint into a
 * full identification and pick the one that governs a given level.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using FullInspector;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    public class Chapter : BaseScriptableObject
    {
        //=====SERIALIZÁVEIS
        [SerializeField]
        private string _friendlyName;

        [SerializeField]
        private Group[] _groups;

        //======INTERNOS
        private string _mName;

        /// <summary>
        /// Maps a group index to its levels in order. Only Initialize fills it.
        /// </summary>
        private Dictionary<int, LevelIdentification[]> _mLevels;


        private ChapterIdentification _mIdentification;

        //======================================PROPRIEDADES
        [HideInInspector]
        public string FriendlyName
        {
            get { return _friendlyName; }
        }

        [HideInInspector]
        public Group[] Groups
        {
            get { return _groups; }
        }

        [HideInInspector]
        public ChapterIdentification Identification
        {
            get { return _mIdentification; }
        }

        [HideInInspector]
        public int QuantityOfGroups
        {
            get
            {
                return _groups.Length;
            }
        }

        public void Initialize()
        {

            // The asset name must be a plain integer such as "3", or int.Parse throws a
            // FormatException.
            _mIdentification = new ChapterIdentification(int.Parse(name));

            _mLevels = new Dictionary<int, LevelIdentification[]>();

            // For example, groups with 3 and 2 levels give key 0 → (c,0,0), (c,0,1), (c,0,2) and
            // key 1 → (c,1,0), (c,1,1), where c is the chapter id.
            for (int i = 0; i < QuantityOfGroups; i++)
            {

                var allLevels = new List<LevelIdentification>();

                int quantityOfLevelsPerGroup = GetQuantityOfLevelsPerGroup(i);

                for (int j = 0; j < quantityOfLevelsPerGroup; j++)
                {
                    var levelIdentification = new LevelIdentification(Identification.ChapterId, i, j);
                    allLevels.Add(levelIdentification);
                }

                _mLevels.Add(i, allLevels.ToArray());

            }

        }

        public Group GetGroup(int groupIdentifier)
        {
            // Indexes the serialized array directly, so an index outside 0 to QuantityOfGroups - 1
            // throws IndexOutOfRangeException.
            return _groups[groupIdentifier];
        }


        private int GetQuantityOfLevelsPerGroup(int groupIdentifier)
        {
            var group = GetGroup(groupIdentifier);

            int quantityOfLevels = group.QuantityOfLevels;

            return quantityOfLevels;
        }


        public string GetGroupConstraintFriendlyName(int groupId)
        {
            var group = GetGroup(groupId);

            if (group.LevelIndexConstraint.HasValue)
            {
                return group.LevelIndexConstraint.Value.Name;
            }

            return null;
        }

        public LevelIdentification GetGroupConstraint(int groupId)
        {
            var group = GetGroup(groupId);

            if (group.LevelIndexConstraint.HasValue)
            {
                // The stored index is a level index within this group. Combining it with the
                // chapter and group gives an identification that can be compared with any level.
                // Null means the group has no constraint.
                return new LevelIdentification(Identification.ChapterId, groupId,group.LevelIndexConstraint.Value.Index);
            }

            return null;
            
        }


        public LevelIdentification[] GetAllLevelsFromGroup(int groupIdentifier)
        {
            return _mLevels[groupIdentifier];
        }

        public IEnumerable<LevelIdentification> GetAllConstraints()
        {
            for (int groupId = 0; groupId < QuantityOfGroups; groupId++)
			{
              var constraint =  GetGroupConstraint(groupId);

              // Groups without a constraint are skipped, so constraints come in group order and
              // there may be fewer of them than groups.
              if (constraint != null)
              {
                  yield return constraint;
              }


			}

        }

        public LevelIdentification GetResponsibleConstraint(LevelIdentification levelIdentification)
        {

            // Constraints are sorted ascending and walked from the largest down. The first one not
            // after the level is therefore the greatest constraint at or before it. A level before
            // every constraint gets null.
            foreach (var levelConstraint  in GetAllConstraints().NewOrderBy(levelConstraint => levelConstraint).Reverse())
            {
                if (levelIdentification >= levelConstraint)
                {
                    return levelConstraint;
                }
            }
            return null;
        }

        public LevelIdentification GetLastAvailableLevel(bool includingAccomplished)
        {
            LevelIdentification availableLevelIdentification = null;

            foreach (var levelIdentification in GetAllLevels())
            {
                var levelState = LevelStateManager.GetLevelState(levelIdentification);

                // The walk stops at the first level whose state is Blocked or lower, so levels
                // after it are never considered, even if their own state is higher.
                if (levelState.LevelState <= LevelStates.Blocked)
                {
                    return availableLevelIdentification;
                }

                // With includingAccomplished false, only Available levels are remembered. With it
                // true, every level passed so far is remembered. The last one remembered is
                // returned, or null if none qualified.
                if (includingAccomplished || levelState.LevelState == LevelStates.Available)
                {
                    availableLevelIdentification = levelIdentification;
                }

            }

            return availableLevelIdentification;

        }


        public LevelIdentification TryGetNextLevel(LevelIdentification levelIdentification)
        {
            var groupLevels = GetAllLevelsFromGroup(levelIdentification.GroupId);


            int levelIdentificationIndex = groupLevels.IndexOf(levelIdentification);

            // If the level has a successor in its own group, that successor is returned. Otherwise
            // the search moves on to the first level of the next group.
            if (levelIdentificationIndex < groupLevels.Length - 1)
            {
                return groupLevels[levelIdentificationIndex + 1];
            }

            int nextGroupIndex = levelIdentification.GroupId + 1;

            if (nextGroupIndex <= (QuantityOfGroups - 1))
            {
                groupLevels = GetAllLevelsFromGroup(nextGroupIndex);
                // FirstOrDefault gives null when the next group has no levels. After the last
                // group, the method also returns null.
                return groupLevels.FirstOrDefault();
            }

            return null;

        }

        //============ENUMERGÁVEIS
        public IEnumerable<LevelIdentification> GetAllLevels()
        {
            // Levels come group by group in the dictionary's key enumeration order, each group in
            // level order, and GetLastAvailableLevel depends on this order.
            foreach (var levelsPerGroupKeyValuePair in _mLevels.Keys)
            {
                var levels = _mLevels[levelsPerGroupKeyValuePair];

                foreach (var levelIdentification in levels)
                {
                    yield return levelIdentification;
                }
            }
        }
    }
}
