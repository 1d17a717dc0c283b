/*
 * Formats a profile id into an app link and a web URL and passes both to MakeExternalIntent.
 */
using UnityEngine;

namespace peldador.Utils
{
    public static class FacebookExtensions
    {
        public static void OpenProfilePage(string profileId)
        {
            ApplicationExtensions.MakeExternalIntent(Constants.FACEBOOK_PACKAGE_IDENTIFIER,
                string.Format(Constants.FACEBOOK_PROFILE_INTENT_FORMAT, profileId),
                string.Format(Constants.FACEBOOK_PROFILE_URL_FORMAT, profileId));
        }
    }
}
