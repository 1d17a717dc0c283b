namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Keeps the saved flag that lets the video reward be offered: a video that starts uses the
	/// offer up, and a win, a store visit or a durable purchase opens it again.
	/// </summary>
	public static class VideoRewardManager
	{
		public static void RegisterVideoOffer()
		{
			SetCanShowVideoReward(false);
		}

		public static void SetCanShowVideoReward(bool canShow)
		{
			SaveManagerAdditions.SetCanShowVideoReward(canShow);
		}
	}
}
