/*
 * Logs the "Video_OfferedForConsumables" event. Its one parameter says, as "True" or "False",
 * whether the offered video was watched.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics
{
	public class VideoOfferedForConsumables : BaseParametrizedEvent 
	{
		private const string EVENT_NAME = "Video_OfferedForConsumables";
		
		private bool _mWatchedVideo;
		
		public VideoOfferedForConsumables( bool watchedVideo )
		{
			_mWatchedVideo = watchedVideo;
		}
		
		public override string EventName
		{
			get
			{
				return EVENT_NAME;
			}
		}
		
		[EventParameter]
		public string WatchedVideo
		{
			get
			{
				return _mWatchedVideo.ToString();
			}
		}
	}
}
