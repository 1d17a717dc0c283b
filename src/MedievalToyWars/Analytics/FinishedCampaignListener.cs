/*
 * Creates a temporary scene object that waits for the player's next action after finishing a
 * campaign and logs that action as a FinishedCampaign event. Create spawns the object and stores
 * the finished level. A true pause or a level shortcut click then logs the event and destroys the
 * object.
 */
using UnityEngine;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Views;

namespace peldador.MedievalToyWars.Analytics
{
	public class FinishedCampaignListener : BaseListenerBehaviour
	{
		private BaseMapView mMapView;
		private LevelIdentification mFinishedLevelIdentification;
		
		public FinishedCampaignListener()
		{
		}
		
		override protected void OnTrulyPaused(bool paused)
		{
			// Resuming (paused is false) is ignored; only going into pause is logged as closing
			// the game.
			if(paused)
			{
				AnalyticsController.LogEventWithParameters(FinishedCampaign.CreateFromClosedTheGame(mFinishedLevelIdentification));
				
				Destroy(gameObject);
			}
		}
		
		/// <summary>
		/// The listener is destroyed after logging the opened level, so only the next action is
		/// logged.
		/// </summary>
		override protected void OnLevelShortcutClick(BaseMapView mapView, NewToyWars.Levels.LevelShortcut levelShortcut)
		{
			AnalyticsController.LogEventWithParameters(FinishedCampaign.CreateFromOpenedLevel(mFinishedLevelIdentification, levelShortcut.Identification));
			
			Destroy(gameObject);
		}
		
		public static FinishedCampaignListener Create(LevelIdentification finishedLevelIdentification)
		{
			// The GameObject is named after the component type, so it can be found by that name in
			// the hierarchy.
			GameObject finishedCampaignListenerGo = new GameObject(typeof(FinishedCampaignListener).Name);
			
			FinishedCampaignListener finishedCampaignListener = finishedCampaignListenerGo.AddComponent<FinishedCampaignListener>();
			// Set after AddComponent, which has already run Awake, so the level is not yet
			// available during Awake.
			finishedCampaignListener.mFinishedLevelIdentification = finishedLevelIdentification;
			
			return finishedCampaignListener;
		}
	}
}
