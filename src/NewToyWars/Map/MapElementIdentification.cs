/*
 * Serializable integer identifier for map elements whose equality, hash, ordering and operators
 * all come from the Id value alone.
 */
using System;

namespace peldador.NewToyWars.Map
{
	[Serializable]
	public class MapElementIdentification : IComparable<MapElementIdentification>
	{
		[UnityEngine.HideInInspector]
		public int Id
		{
			get { return _id; }
		}
		
		public MapElementIdentification ()
		{
		}
		
		public MapElementIdentification (int id)
		{
			this._id = id;
		}

		public override string ToString ()
		{
			return Id.ToString ();
		}

		public int CompareTo (MapElementIdentification other)
		{
			// Order comes from the sign of the difference, e.g. Id 3 against Id 7 gives -4, so 3
			// sorts first.
			return Id - other.Id;
		}
		
		public override int GetHashCode ()
		{
			// Equal ids give equal hashes, matching Equals, so the type works as a Dictionary or
			// HashSet key.
			return Id;
		}
		
		public override bool Equals (object obj)
		{
			if (obj is MapElementIdentification)
			{
				MapElementIdentification identification = (MapElementIdentification) obj;
				
				if (identification.Id == this.Id)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public static bool operator > (MapElementIdentification identification1, MapElementIdentification identification2)
		{
			return identification1.CompareTo(identification2) > 0;
		}

		public static bool operator < (MapElementIdentification identification1, MapElementIdentification identification2)
		{
			return identification1.CompareTo(identification2) < 0;
		}
		
		public static bool operator == (MapElementIdentification identification1, MapElementIdentification identification2)
		{
			// object.Equals returns true for two nulls and false when only one is null before
			// calling Equals, so == needs no null checks.
			return object.Equals(identification1, identification2);
		}

		public static bool operator != (MapElementIdentification identification1, MapElementIdentification identification2)
		{
			return !object.Equals(identification1, identification2);
		}
		
		[UnityEngine.SerializeField]
		private int _id;
	}
}
