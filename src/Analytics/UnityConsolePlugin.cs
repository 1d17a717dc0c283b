/*
 * Writes analytics events to the Unity console as "ANALYTICS:EVENT:name:PARAMETERS:..." lines.
 * Events without parameters get an empty parameter part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Analytics
{
	public class UnityConsolePlugin : IAnalyticsPlugin
	{
		public UnityConsolePlugin ()
		{
		}
		
		public void LogEvent(string eventName)
		{
			UnityEngine.Debug.Log(string.Format("ANALYTICS:EVENT:{0}:PARAMETERS:{1}", eventName, string.Empty));
		}
	
		public void LogEventWithParameters (string eventName, Dictionary<string, string> parameters)
		{
			UnityEngine.Debug.Log(string.Format("ANALYTICS:EVENT:{0}:PARAMETERS:{1}", eventName, ParametersToString(parameters)));
		}
		
		private string ParametersToString(Dictionary<string, string> parameters)
		{
			string stringValue = string.Empty;
			
			foreach(var key in parameters.Keys)
			{
				// Every pair ends with a newline, so {a=1, b=2} becomes "a=1\nb=2\n" in the
				// dictionary's enumeration order.
				stringValue += string.Format("{0}={1}\n", key, parameters[key]);	
			}
			
			return stringValue;
		}
	}
}
