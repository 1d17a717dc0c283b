/*
 * Identifies a chapter by number and is the base of the group and level identifiers. Ordering and
 * hashing use a virtual comparable value, which subclasses extend by appending three-digit blocks.
 * Equality at this level compares only the chapter number. A null left operand of == or != counts
 * as equal only to null; otherwise the operators defer to Equals.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	[Serializable]
	public class ChapterIdentification : IComparable<ChapterIdentification>
	{
		[SerializeField]
		private int _chapterId;

		[HideInInspector]
		public int ChapterId
		{
			get
			{
				return _chapterId;
			}
			private set
			{
				_chapterId = value;
			}
		}

		public ChapterIdentification()
		{

		}

		public ChapterIdentification(int chapterId)
		{
			ChapterId = chapterId;
		}

		protected virtual int GetComparableValue()
		{
			// Adding 100 makes each id from 0 to 899 a three-digit block, for example chapter 3
			// gives 103; subclasses append further blocks after it.
			return int.Parse((100 + ChapterId).ToString());
		}

		public override bool Equals(object obj)
		{
			if (obj is ChapterIdentification)
			{
				var targetLevelIdentification = (ChapterIdentification)obj;
				// Only ChapterId is compared, so a group or level with the same chapter counts as
				// equal here.
				if (targetLevelIdentification.ChapterId.Equals(ChapterId))
					return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return GetComparableValue();
		}

		public int CompareTo(ChapterIdentification other)
		{
			// Both sides must be non-null; a positive result means this chapter comes later.
			return GetComparableValue() - other.GetComparableValue();
		}

		public override string ToString()
		{
			return ChapterId.ToString();
		}

		public static ChapterIdentification FromStringValue(string stringChapterIdentification)
		{
			var fullChapterId = int.Parse(stringChapterIdentification);

			return new ChapterIdentification(fullChapterId);
		}

		public static bool operator >(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			return identification1.CompareTo(identification2) > 0;
		}

		public static bool operator <(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			return identification1.CompareTo(identification2) < 0;
		}

		public static bool operator ==(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			if (!(identification1 is ChapterIdentification))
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

		public static bool operator !=(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			if (!(identification1 is ChapterIdentification))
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
