/*
 * Provides helpers for opening external links from the platform and for recognising device models
 * by name.
 */
using UnityEngine;

namespace peldador.Utils
{
    public static class ApplicationExtensions
    {
        public static void MakeExternalIntent(string packageIdentifier, string externalUrlCall, string fallbackBrowserUrl)
        {
            OpenURL(fallbackBrowserUrl);
        }

        public static bool IsAmazonDevice()
        {
            // Upper-casing the model first makes the match case-insensitive, so a model containing
            // "Amazon" matches the upper-case constant.
            return SystemInfo.deviceModel.ToUpper().Contains(Constants.AMAZON_IDENTIFIER_STRING);
        }

        private static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }
    }
}
