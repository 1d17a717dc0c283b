/*
 * Logs the "Video_WatchedOnStore" event. Its one parameter says, as "True" or "False", whether a
 * video was available to watch in the store.
 */
using UnityEngine;
using peldador.Analytics;
 
namespace peldador.MedievalToyWars.Analytics
 {
	public class VideoWatchedOnTheStore : BaseParametrizedEvent
	{
		private const string EVENT_NAME = "Video_WatchedOnStore";
		
		private bool _mHadVideoToWatch;
		
		public VideoWatchedOnTheStore(bool hadVideoToWatch)
		{
			_mHadVideoToWatch = hadVideoToWatch;
		}
		
		public override string EventName
		{
			get
			{
				return EVENT_NAME;
			}
		}
		
		[EventParameter]
		public string HadVideoToWatch
		{
			get
			{
				return _mHadVideoToWatch.ToString();
			}
		}
	}
}
