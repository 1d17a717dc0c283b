/*
 * A marker attribute for properties and fields; it carries no data.
 */
using System;

namespace peldador.MedievalToyWars.Attributes
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class CannonAliasAttribute : Attribute
	{
		public CannonAliasAttribute ()
		{
		}
	}
}
