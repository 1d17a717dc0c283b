using System;

namespace peldador.Utils
{
	/// <summary>
	/// Entry of the pool database, as a PoolElementDescriptor states it: the alias its pool is
	/// found by, the Resources path of its model and how many copies the pool pre-creates.
	/// </summary>
	[Serializable]
	public class PoolReference
	{
		public string Alias;
		public string Path;
		public int Quantity = 1;
	}
}
