/*
 * Turns analytics events into a JSON object keyed by event name and hands it to the subclass
 * through OnEventParsed.
 */
namespace peldador.Analytics {
    using System.Collections.Generic;

    using peldador.Utils.JSON;

    public abstract class BaseJSONPlugin : IAnalyticsPlugin {
        #region Constants

        protected const string EVENT_NAME_KEY = "eventName";

        protected const string EVENT_PARAMETERS_SUBOJECT_KEY = "eventParameters";

        #endregion

        #region Internal methods
        protected abstract void OnEventParsed(JSONClass jsonObject, bool hasParameters);
        #endregion

        #region IAnalyticsPlugin implementation
        public void LogEvent(string eventName) {
            var json = CreateJsonFromEvent(eventName);
            OnEventParsed(json, false);
        }

        /// <summary>
        /// Parameters go into a nested object only when the dictionary is non-empty, and
        /// hasParameters tells the subclass which shape it received. Example: event "win" with
        /// {level: "3"} becomes {eventName: "win", eventParameters: {level: "3"}}; with an empty
        /// dictionary it becomes just {eventName: "win"}.
        /// </summary>
        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters) {
            var json = CreateJsonFromEvent(eventName);

            var hasParameters = parameters.Count > 0;
            if (hasParameters) {
                var eventParameters = new JSONClass();
                foreach (var key in parameters.Keys) {
                    eventParameters.Add(key, parameters[key]);
                }

                json.Add(EVENT_PARAMETERS_SUBOJECT_KEY, eventParameters);
            }

            OnEventParsed(json, hasParameters);
        }
        #endregion

        #region Utility methods

        private JSONClass CreateJsonFromEvent(string eventName) {
            var json = new JSONClass {
                {EVENT_NAME_KEY, eventName},
            };
            return json;
        }

        #endregion
    }
}
