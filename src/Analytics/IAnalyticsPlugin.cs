/*
 * Analytics plugin contract that logs named events, with or without string key-value parameters.
 */
using System.Collections.Generic;

namespace peldador.Analytics {
	public interface IAnalyticsPlugin {
		void LogEvent(string eventName);
		void LogEventWithParameters(string eventName, Dictionary<string, string> parameters);
	}
}
