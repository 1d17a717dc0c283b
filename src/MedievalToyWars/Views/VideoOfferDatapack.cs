/*
 * Bundles what a video offer view needs: a cancel action, a watch-video action, the coin pack good
 * on offer, a handler for the video result and the video scenario. All five are set in the
 * constructor and exposed read-only, and VideoOfferWithCustomTextDatapack extends this class.
 */
using System;
using peldador.Ads;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;

namespace peldador.MedievalToyWars.Views
{
    public class VideoOfferDatapack
    {
        private Action _mOnCancelAction;
        private Action _mOnWatchVideo;
        private CoinPackGood _mCoinPackGood;
        private VideoResultHandler _mVideoResultHandler;
        private VideoScenario _mVideoScenario;

        /// <summary>
        /// Arguments are stored as given with no null checks, so any of them may be null.
        /// </summary>
        public VideoOfferDatapack (Action onCancelAction, Action onWatchVideo, CoinPackGood coinPackGood, VideoResultHandler videoResultHandler, VideoScenario videoScenario)
        {
            _mOnCancelAction = onCancelAction;
            _mOnWatchVideo = onWatchVideo;
            _mCoinPackGood = coinPackGood;
            _mVideoResultHandler = videoResultHandler;
            _mVideoScenario = videoScenario;
        }

        public Action OnCancelAction {
            get {
                return _mOnCancelAction;
            }
        }

        public Action OnWatchVideo {
            get {
                return _mOnWatchVideo;
            }
        }

        public CoinPackGood CoinPackGood {
            get {
                return _mCoinPackGood;
            }
        }

        public VideoResultHandler VideoResultHandler {
            get {
                return _mVideoResultHandler;
            }
        }

        public VideoScenario VideoScenario {
            get {
                return _mVideoScenario;
            }
        }
    }
}
