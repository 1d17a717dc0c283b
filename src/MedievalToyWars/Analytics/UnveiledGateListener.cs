/*
 * Watches the player after a gate is revealed and logs UnveiledGate events for what they do next.
 * Create spawns the object with the gate's level constraint. A true pause logs a closed-game event
 * and destroys the object. Each level shortcut click logs an opened-level event and leaves the
 * listener in place.
 */
using UnityEngine;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Views;

namespace peldador.MedievalToyWars.Analytics
{
	public class UnveiledGateListener : BaseListenerBehaviour
	{
		private LevelIdentification mGateLevelConstraint;
		
		public UnveiledGateListener()
		{
		}
		
		override protected void OnTrulyPaused(bool paused)
		{
			if(paused)
			{
				AnalyticsController.LogEventWithParameters(UnveiledGate.CreateFromClosedTheGame(mGateLevelConstraint));
				
				Destroy(gameObject);
			}
		}
		
		override protected void OnLevelShortcutClick(BaseMapView mapView, NewToyWars.Levels.LevelShortcut levelShortcut)
		{
			// No Destroy follows, so every later shortcut click logs another opened-level event
			// for the same gate.
			AnalyticsController.LogEventWithParameters(UnveiledGate.CreateFromOpenedLevel(mGateLevelConstraint, levelShortcut.Identification));
		}
		
		public static UnveiledGateListener Create(LevelIdentification gateLevelConstraint)
		{
			GameObject unveiledGateListenerGo = new GameObject(typeof(UnveiledGateListener).Name);
			
			UnveiledGateListener unveiledGateListener = unveiledGateListenerGo.AddComponent<UnveiledGateListener>();
			// Set after AddComponent, so Awake runs before the gate constraint is known.
			unveiledGateListener.mGateLevelConstraint = gateLevelConstraint;
			
			return unveiledGateListener;
		}
	}
}
