/*
 * A marker attribute, allowed only on properties, that selects which properties become event
 * parameters.
 */
using System;

namespace peldador.Analytics
{
	[AttributeUsageAttribute(AttributeTargets.Property)]
	public class EventParameterAttribute : Attribute
	{
		
	}
}
