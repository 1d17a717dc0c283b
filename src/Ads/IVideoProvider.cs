/*
 * Video ad provider contract that reports and fills its cache and shows a video with a result
 * callback. It raises start and finish events, and the wider handler adds the provider's Type.
 */
using System;

namespace peldador.Ads {
	public delegate void VideoResultHandler(VideoResult result, Type provider);
	public delegate void ProviderVideoResultHandler(VideoResult result);

	public interface IVideoProvider : IAdProvider {
		event EventHandler<EventArgs> VideoStarted;
		event EventHandler<EventArgs> VideoFinished;
		bool IsVideoCached();
		void CacheVideo();
		void ShowVideo(ProviderVideoResultHandler videoResultHandler);
	}
}
