using peldador.Analytics;
using UnityEngine;
using System.Collections.Generic;

namespace peldador.MedievalToyWars.Analytics
{
    public class AnalyticsInitializer : MonoBehaviour
    {
        public static void Initialize()
        {
            // Container object kept alive across scene loads.
            GameObject analyticsContainer = new GameObject(typeof(AnalyticsInitializer).Name);
            DontDestroyOnLoad(analyticsContainer);

            AnalyticsInitializer analyticsInitializer = analyticsContainer.AddComponent<AnalyticsInitializer>();

            List<IAnalyticsPlugin> analyticsPlugins = new List<IAnalyticsPlugin>();

            // The plugin list is empty, so AnalyticsManager starts with no plugins.
            AnalyticsManager.Initialize(analyticsPlugins.ToArray()); 
        }

        private static void OnError(string error)
        {
            
        }
    }
}
