/*
 * Measures how long a first session lasts before the player either opens a level or closes the
 * game, and logs this once. Update adds up elapsed time until the event is sent. Whichever comes
 * first, a level shortcut click or a true pause, goes through BroadcastEvent. That method logs the
 * event, records the fact through SaveManagerAdditions and destroys the object.
 */
using UnityEngine;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.NewToyWars.Views;
using peldador.NewToyWars.Levels;

namespace peldador.MedievalToyWars.Analytics
{
	public class FirstSessionClosedTheGameOrOpenedFirstLevelListener : BaseListenerBehaviour
	{
		private float mTime;
		private bool mAlreadyBroadcastedEvent;
		
		public FirstSessionClosedTheGameOrOpenedFirstLevelListener()
		{
		}

		override protected void Awake()
		{
			base.Awake();
			
			// Both fields start fresh when the component wakes, so the timer counts from the
			// moment Create adds it.
			mAlreadyBroadcastedEvent = false;
			mTime = 0;
		}
		
		private void Update()
		{
			if(!mAlreadyBroadcastedEvent)
			{
				mTime += Time.deltaTime;
			}
		}
		
		override protected void OnLevelShortcutClick(BaseMapView mapView, LevelShortcut levelShortcut)
		{
			BroadcastEvent(FirstSessionClosedTheGameOrOpenedFirstLevel.Actions.OpenedFirstLevel);
		}
		
		override protected void OnTrulyPaused(bool paused)
		{
			if(paused)
			{
				BroadcastEvent(FirstSessionClosedTheGameOrOpenedFirstLevel.Actions.ClosedTheGame);
			}
		}
		
		private void BroadcastEvent(FirstSessionClosedTheGameOrOpenedFirstLevel.Actions action)
		{
			// Destroy only takes effect at the end of the frame, so this flag stops a second
			// callback in the same frame from logging again.
			if(!mAlreadyBroadcastedEvent)
			{
				// Seconds are rounded to a whole number; for example, 12.7 seconds is reported as
				// 13.
				AnalyticsController.LogEventWithParameters(new FirstSessionClosedTheGameOrOpenedFirstLevel(action, Mathf.RoundToInt(mTime)));
				
				SaveManagerAdditions.SetBroadcastedFirstSessionClosedTheGameOrOpenedLevel(true);
				
				mAlreadyBroadcastedEvent = true;
				
				Destroy(gameObject);
			}
		}
		
		public static void Create()
		{
			GameObject firstSessionClosedTheGameOrOpenedFirstLevelListenerGo = new GameObject(typeof(FirstSessionClosedTheGameOrOpenedFirstLevelListener).Name);
			
			FirstSessionClosedTheGameOrOpenedFirstLevelListener firstSessionClosedTheGameOrOpenedFirstLevelListener = firstSessionClosedTheGameOrOpenedFirstLevelListenerGo.AddComponent<FirstSessionClosedTheGameOrOpenedFirstLevelListener>();
		}
	}
}
