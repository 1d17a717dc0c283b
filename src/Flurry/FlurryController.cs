/*
 * Static analytics entry points whose public methods have empty bodies, so calling them has no
 * effect. ParametersToDictionary turns key-value pairs into a dictionary and returns an empty one
 * for a null array.
 */
using System.Collections.Generic;

namespace peldador.Flurry
{
	public static class FlurryController
	{
		public static void StartSession(string iosKey, string androidKey, string windowsPhoneKey) {}
		
		public static void LogEvent(string eventName, bool isTimed) {}
		
		public static void LogEventWithParameters(string eventName, bool isTimed, params KeyValuePair<string, string>[] parameters){}
		
		public static void EndTimedEvent(string eventName) {}
		
		public static void EndTimeEventWithParameters(string eventName, params KeyValuePair<string, string>[] parameters) {}
		
		private static Dictionary<string, string> ParametersToDictionary(KeyValuePair<string, string>[] parameters)
		{
			var returnDictionary = new Dictionary<string, string>();
			
			if(parameters != null)
			{		
				foreach(KeyValuePair<string, string> keyValue in parameters)
				{
					// Dictionary.Add throws if two pairs share a key.
					returnDictionary.Add(keyValue.Key, keyValue.Value);	
				}
			}
			
			return returnDictionary;
		}
	}
}
