/*
 * Turns a LimitGenerator range into the text used in analytics parameters.
 */
using UnityEngine;
using peldador.Utils;

namespace peldador.MedievalToyWars.Analytics
{
	public static class LimitGeneratorExtensions
	{
		const string LIMIT_SEPARATOR = "-";
		const string INFINITE_LIMIT_FINAL = "+";
		
		public static string ToDefaultString(this LimitGenerator.Limit limit)
		{
			// A range with an upper bound reads "21-40", from the start value, a dash and the end
			// value. A range without one reads "101+".
			if(limit.FinalContainingValue != null)
			{
				return limit.InitialContainingValue.ToString() + LIMIT_SEPARATOR + limit.FinalContainingValue.Value.ToString();
			}
			else
			{
				return limit.InitialContainingValue.ToString() + INFINITE_LIMIT_FINAL;
			}
		}
	}
}
