using Heyzap;

namespace RalvoTo.Plugins.Ads
{
    public static class HeyzapAdsController
    {
        /// <summary>
        /// Hands the player's GDPR choice to the ad network.
        /// </summary>
        public static void GDPROptInAndOut(bool optin)
        {
            HeyzapAds.SetGdprConsent(optin);
        }
    }
}
