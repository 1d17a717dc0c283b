/*
 * Extends VideoOfferDatapack with a localization key and a session string, so a video offer can
 * carry custom text. The other five values go unchanged to the base constructor.
 */
using System;
using peldador.Ads;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;

namespace peldador.MedievalToyWars.Views
{
    public class VideoOfferWithCustomTextDatapack : VideoOfferDatapack
    {
        private string _mLocalizedKey;
        private string _mLocalizedSession;

        /// <summary>
        /// The key comes first and the session second, and both are strings, so swapping them still
        /// compiles.
        /// </summary>
        public VideoOfferWithCustomTextDatapack (string localizedKey, string localizedSession, Action onCancelAction, Action onWatchVideo, 
            CoinPackGood coinPackGood, VideoResultHandler resultHandler, VideoScenario videoScenario) : base(onCancelAction, onWatchVideo, coinPackGood, resultHandler, videoScenario)
        {
            _mLocalizedKey = localizedKey;
            _mLocalizedSession = localizedSession;
        }

        public string LocalizedKey {
            get {
                return _mLocalizedKey;
            }
        }

        public string LocalizedSession {
            get {
                return _mLocalizedSession;
            }
        }
    }
}
