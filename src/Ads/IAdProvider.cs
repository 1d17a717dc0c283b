namespace peldador.Ads {
	/// <summary>
	/// Common base of the ad providers AdsMediator.Init takes; a provider that is also an
	/// IVideoProvider or an IInterstitialProvider lands in that list.
	/// </summary>
	public interface IAdProvider {
	}
}
