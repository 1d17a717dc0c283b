/*
 * Creates a GameObject that persists across scene loads and carries this component, then
 * initializes AnalyticsManager with a single Unity console plugin; Initialize has to run once at
 * startup, before events are logged.
 */
using peldador.Analytics;
using UnityEngine;
using System.Collections.Generic;

namespace peldador.MedievalToyWars.Analytics
{
    public class AnalyticsInitializer : MonoBehaviour
    {
        public static void Initialize()
        {
            GameObject analyticsContainer = new GameObject(typeof(AnalyticsInitializer).Name);
            DontDestroyOnLoad(analyticsContainer);

            AnalyticsInitializer analyticsInitializer = analyticsContainer.AddComponent<AnalyticsInitializer>();

            List<IAnalyticsPlugin> analyticsPlugins = new List<IAnalyticsPlugin>();
            analyticsPlugins.Add(new UnityConsolePlugin());

            // The console plugin writes every event to the log.
            AnalyticsManager.Initialize(analyticsPlugins.ToArray()); 
        }

        private static void OnError(string error)
        {
            
        }
    }
}
