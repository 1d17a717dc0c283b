/*
 * Logs a video offer shown while the player tries to buy an item. The offer number is part of the
 * event name, and the parameters say whether the video was watched and name the item.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics
{
	public class VideoOfferedTryingToBuy : BaseParametrizedEvent 
	{
		private const string EVENT_NAME_FORMAT = "Video_OfferedTryingToBuy_Question{0}";
		private const int MAXIMUM_NUMBER_OF_QUESTIONS_TO_REPORT = 10;
		
		private int mQuestionNumber;
		private bool _mWatchedVideo;
		private string _mItemName;
		
		public VideoOfferedTryingToBuy( int questionNumber, bool watchedVideo, string itemName )
		{
			mQuestionNumber = questionNumber;
			_mWatchedVideo = watchedVideo;
			_mItemName = itemName;
		}
		
		public override string EventName
		{
			get
			{
				// Question 7 gives "Video_OfferedTryingToBuy_Question7".
				return string.Format(EVENT_NAME_FORMAT, mQuestionNumber);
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
		
		[EventParameter]
		public string ItemName
		{
			get
			{
				// The item name is passed through as given, including null.
				return _mItemName;
			}
		}
		
		public static bool CanReport(int questionNumber)
		{
			// Only numbers up to 10 inclusive pass; the constructor itself accepts any value.
			return questionNumber <= MAXIMUM_NUMBER_OF_QUESTIONS_TO_REPORT;
		}
	}
}
