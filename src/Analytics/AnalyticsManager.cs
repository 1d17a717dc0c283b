/*
 * Forwards every logged event to all registered analytics plugins, in registration order.
 */
using System.Collections.Generic;

namespace peldador.Analytics {
	/// <summary>
	/// Analytics manager. It forwards events to the registered analytics plugins.
	/// </summary>
	public static class AnalyticsManager {
        #region Vars and props

        static List<IAnalyticsPlugin> mPlugins = new List<IAnalyticsPlugin>();

        #endregion

        #region Methods

        /// <summary>
        /// Each call appends, so passing a plugin twice makes it receive every event twice. A null
        /// array is ignored, and events logged before any plugin is added go nowhere.
        /// </summary>
        public static void Initialize(params IAnalyticsPlugin[] plugins) {
            if (plugins != null) {
                mPlugins.AddRange(plugins);
            }
        }

		public static void LogEvent(string eventName) {
            mPlugins.ForEach(plugin => plugin.LogEvent(eventName));
		}

        public static void LogEvent(BaseAnalyticsEvent analyticsEvent) {
            LogEvent(analyticsEvent.EventName);
        }

		public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters) {
            mPlugins.ForEach(plugin => plugin.LogEventWithParameters(eventName, parameters));
		}

        /// <summary>
        /// Flattens the event to its name and parameter dictionary, then forwards those to every
        /// plugin.
        /// </summary>
        public static void LogEventWithParameters(BaseParametrizedEvent analyticsEvent) {
            LogEventWithParameters(analyticsEvent.EventName, analyticsEvent.GetParameters());
        }

		#endregion

	}
}
