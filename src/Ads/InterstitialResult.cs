/*
 * Outcome of an interstitial show, created only through the two factories; a failure carries no
 * click value.
 */
namespace peldador.Ads {
    public class InterstitialResult {
        private bool _mSuccess;

        private bool? _mClicked;

        private InterstitialResult(bool success, bool? clicked) {
            _mSuccess = success;
            _mClicked = clicked;
        }

        public bool Success {
            get { return _mSuccess; }
        }

        /// <summary>
        /// Read only when Success is true: on a failure the stored value is null and the cast
        /// throws.
        /// </summary>
        public bool Clicked {
            get { return (bool)_mClicked; }
        }

        public static InterstitialResult CreateFromFailure() {
            return new InterstitialResult(false, null);
        }

        public static InterstitialResult CreateFromSuccess(bool clicked) {
            return new InterstitialResult(true, clicked);
        }
    }
}
