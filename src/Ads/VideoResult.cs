/*
 * Holds a video ad's success flag, fixed at construction.
 */
namespace peldador.Ads {
    public class VideoResult {
        private bool _mSuccess;

        public VideoResult(bool success) {
            _mSuccess = success;
        }

        public bool Success {
            get { return _mSuccess; }
        }
    }
}
