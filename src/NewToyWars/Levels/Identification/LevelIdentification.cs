/*
 * Full level identifier made of chapter, group and level, built from scene names or
 * "chapter-group-level" strings. Its comparable value appends a third three-digit block, which
 * gives an order by chapter, then group, then level for all four comparison operators. Parsing
 * here returns null for a malformed string instead of throwing.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	[Serializable]
	public class LevelIdentification : GroupIdentification, IComparable<LevelIdentification>
	{
		[SerializeField]
		private int _levelId;

		[HideInInspector]
		public int LevelId
		{
			get
			{
				return _levelId;
			}
			private set
			{
				_levelId = value;
			}
		}

		public LevelIdentification()
		{

		}

		public LevelIdentification(int chapterId, int groupId, int levelId) : base(chapterId, groupId)
		{
			LevelId = levelId;
		}

		protected override int GetComparableValue()
		{
			// For example 3, 5 and 7 give "103" + "105" + "107" = 103105107; with each id from 0
			// to 899, the nine digits stay within int range.
			return int.Parse((100 + ChapterId).ToString() + (100 + GroupId).ToString() + (100 + LevelId).ToString());
		}

		public override bool Equals(object obj)
		{
			if (obj is LevelIdentification)
			{
				var targetLevelIdentification = (LevelIdentification)obj;
				// base.Equals is GroupIdentification.Equals, which for a level argument checks
				// chapter and group; the level number is checked afterwards.
				if (base.Equals(obj))
				{
					if (targetLevelIdentification.LevelId.Equals(LevelId))
						return true;
				}
			}
			else if (obj is ChapterIdentification)
			{
				// Any other identifier goes to GroupIdentification.Equals, so a level equals a
				// group with the same chapter and group, or a chapter with the same chapter.
				return base.Equals(obj);
			}
			return false;
		}

		public new int CompareTo(LevelIdentification other)
		{
			return GetComparableValue() - other.GetComparableValue();
		}

		public override string ToString()
		{
			return base.ToString() + "-" + LevelId;
		}

		public override string ToUnderscoreString()
		{
			// Extends the group's "chapter_group" form, for example "3_5_7".
			return base.ToUnderscoreString() + "_" + LevelId;
		}

		public static new LevelIdentification FromStringValue(string stringLevelIdentification)
		{
			// Same result as TryFromStringValue, so a malformed string gives null.
			var levelIdentification = TryFromStringValue(stringLevelIdentification);

			return levelIdentification;
		}

		public static LevelIdentification TryFromStringValue(string stringLevelIdentification)
		{
			var baseIdentification = stringLevelIdentification.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

			// Empty entries are dropped before the count, so "3--5" is too short; any part after
			// the third is ignored.
			if (baseIdentification.Length < 3)
				return null;

			int chapterId;
			int groupId;
			int levelId;
			var parsedChapter = int.TryParse(baseIdentification[0], out chapterId);
			var parsedGroup = int.TryParse(baseIdentification[1], out groupId);
			var parsedLevel = int.TryParse(baseIdentification[2], out levelId);

			// A part among the first three that is not a number gives null.
			if (parsedChapter && parsedGroup && parsedLevel)
			{
				return new LevelIdentification(chapterId, groupId, levelId);
			}
			return null;
		}

		public static bool operator >(LevelIdentification identification1, LevelIdentification identification2)
		{
			return identification1.CompareTo(identification2) > 0;
		}

		public static bool operator <(LevelIdentification identification1, LevelIdentification identification2)
		{
			return identification1.CompareTo(identification2) < 0;
		}

		public static bool operator >=(LevelIdentification identification1, LevelIdentification identification2)
		{
			return identification1.CompareTo(identification2) >= 0;
		}

		public static bool operator <=(LevelIdentification identification1, LevelIdentification identification2)
		{
			return identification1.CompareTo(identification2) <= 0;
		}

		public static bool operator ==(LevelIdentification identification1, LevelIdentification identification2)
		{
			if (!(identification1 is LevelIdentification))
			{
				if ((object)identification1 == null && (object)identification2 == null)
				{
					return true;
				}
				return false;
			}
			else
			{
				return identification1.Equals(identification2);
			}
		}

		public static bool operator !=(LevelIdentification identification1, LevelIdentification identification2)
		{
			if (!(identification1 is LevelIdentification))
			{
				if ((object)identification1 == null && (object)identification2 == null)
				{
					return false;
				}
				return true;
			}
			else
			{
				return !identification1.Equals(identification2);
			}
		}
	}
}
