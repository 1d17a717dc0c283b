/*
 * Logs the fixed "Video_OfferedTryingToBuyConsumable" event. Its one parameter says, as "True" or
 * "False", whether the video offered during a consumable purchase was watched.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics
{
	public class VideoOfferedTryingToBuyConsumable : BaseParametrizedEvent 
	{
		private const string EVENT_NAME = "Video_OfferedTryingToBuyConsumable";
		
		private bool _mWatchedVideo;
		
		public VideoOfferedTryingToBuyConsumable( bool watchedVideo )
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
