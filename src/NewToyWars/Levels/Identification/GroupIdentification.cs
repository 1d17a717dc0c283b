/*
 * Adds a group number under a chapter. Comparison values, strings and parsing all join the chapter
 * part from the base with the group part. The hiding CompareTo and the operators make comparisons
 * between groups use the six-digit value. Equality against another group checks both chapter and
 * group, but against a plain chapter it checks the chapter alone.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	[Serializable]
	public class GroupIdentification : ChapterIdentification, IComparable<GroupIdentification>
	{
		[SerializeField]
		private int _groupId;

		[HideInInspector]
		public int GroupId
		{
			get
			{
				return _groupId;
			}
			private set
			{
				_groupId = value;
			}
		}

		public GroupIdentification()
		{

		}

		public GroupIdentification(int chapterId, int groupId) : base(chapterId)
		{
			GroupId = groupId;
		}

		protected override int GetComparableValue()
		{
			// Joins two three-digit blocks: chapter 3, group 5 gives "103" + "105" = 103105, so
			// chapter order decides first and group order second.
			return int.Parse((100 + ChapterId).ToString() + (100 + GroupId).ToString());
		}

		public override bool Equals(object obj)
		{
			if (obj is GroupIdentification)
			{
				var targetLevelIdentification = (GroupIdentification)obj;
				if (base.Equals(obj))
				{
					if (targetLevelIdentification.GroupId.Equals(GroupId))
						return true;
				}
			}
			else if (obj is ChapterIdentification)
			{
				// A plain chapter matches on its number alone, so group 3-5 equals chapter 3.
				return base.Equals(obj);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return GetComparableValue();
		}

		public new int CompareTo(GroupIdentification other)
		{
			return GetComparableValue() - other.GetComparableValue();
		}

		public override string ToString()
		{
			// Produces "chapter-group", for example "3-5", which is the format FromStringValue
			// reads back.
			return base.ToString() + "-" + GroupId;
		}

		public virtual string ToUnderscoreString()
		{
			return base.ToString() + "_" + GroupId;
		}

		public new static GroupIdentification FromStringValue(string stringLevelIdentification)
		{
			// Splits on "-" and drops empty entries, so "3-5" and "3--5" both give 3 and 5. Parts
			// after the second are ignored. Fewer than two parts, or a part that is not a number,
			// throws.
			var baseIdentification = stringLevelIdentification.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

			var chapterId = int.Parse(baseIdentification[0]);
			var groupId = int.Parse(baseIdentification[1]);
			return new GroupIdentification(chapterId, groupId);
		}

		public static bool operator >(GroupIdentification identification1, GroupIdentification identification2)
		{
			return identification1.CompareTo(identification2) > 0;
		}

		public static bool operator <(GroupIdentification identification1, GroupIdentification identification2)
		{
			return identification1.CompareTo(identification2) < 0;
		}

		public static bool operator ==(GroupIdentification identification1, GroupIdentification identification2)
		{
			if (!(identification1 is GroupIdentification))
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

		public static bool operator !=(GroupIdentification identification1, GroupIdentification identification2)
		{
			if (!(identification1 is GroupIdentification))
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
