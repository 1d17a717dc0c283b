/*
 * Logs a video offer shown after a win. The question number is part of the event name, and whether
 * the video was watched is the parameter.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics
{
	public class VideoOfferedOnWin : BaseParametrizedEvent 
	{
		private const string EVENT_NAME_FORMAT = "Video_OfferedOnWin_Question{0}";
		private const int MAXIMUM_NUMBER_OF_QUESTIONS_TO_REPORT = 10;
		
		private int mQuestionNumber;
		private bool _mWatchedVideo;
		
		public VideoOfferedOnWin( int questionNumber, bool watchedVideo )
		{
			mQuestionNumber = questionNumber;
			_mWatchedVideo = watchedVideo;
		}
		
		public override string EventName
		{
			get
			{
				// Question 3 gives "Video_OfferedOnWin_Question3".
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
		
		public static bool CanReport(int questionNumber)
		{
			// True for any number up to 10 inclusive, including zero and negative numbers; the
			// constructor does not apply this check.
			return questionNumber <= MAXIMUM_NUMBER_OF_QUESTIONS_TO_REPORT;
		}
	}
}
