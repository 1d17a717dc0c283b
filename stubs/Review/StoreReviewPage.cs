// Stand-in for the platform's review service, the app store's page where the player rates the game (opened by a
// store intent on the device): opening it is counted and logged; nothing leaves the machine.
using peldador.Utils.Review;
using UnityEngine;

public class StoreReviewPage : IReviewMethod {
	// Whether the platform's store takes reviews; a host or a test may turn it off.
	public static bool Supported { get; set; } = true;

	// How many times the page was opened in this run.
	public static int TimesOpened { get; private set; }

	// From the page's opening on: the player is away in the store.
	public bool IsMakingReview { get; private set; }

	public void OpenIntent() {
		TimesOpened++;
		IsMakingReview = true;
		Debug.Log("Review page opened");
	}

	public bool SupportsReview() {
		return Supported;
	}
}
