/*
 * Logs the fixed "WatchedVideo" event. Its only parameter, Origin, is the ToString text of the
 * scenario the video was watched in.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class WatchedVideo : BaseParametrizedEvent
	{
		private const string EVENT_NAME = "WatchedVideo";

		private VideoScenario _mVideoScenario;
		
		public WatchedVideo(VideoScenario videoScenario)
		{
			_mVideoScenario = videoScenario;
		}
		
		public override string EventName
		{
			get
			{
				return EVENT_NAME;
			}
		}
		
		[EventParameter]
		public string Origin
		{
			get
			{
				return _mVideoScenario.ToString();
			}
		}
	}
}
