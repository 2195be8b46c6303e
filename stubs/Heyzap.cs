// Stand-in for the Heyzap ad network SDK: no ads. A rewarded video is always ready and, once shown,
// completes; interstitials and banners are only printed; the GDPR choice is kept.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static bool? GdprConsent { get; private set; }
        public static void SetGdprConsent(bool consent)
        {
            GdprConsent = consent;
            Console.WriteLine("[ads] GDPR consent " + consent);
        }
    }

    public static class HZIncentivizedAd
    {
        static Action<string, string> listener;
        public static void SetDisplayListener(Action<string, string> displayListener) => listener = displayListener;
        public static bool IsAvailable() => true;
        public static void Show(string tag)
        {
            Console.WriteLine("[ads] rewarded video " + tag);
            listener?.Invoke("incentivized_result_complete", tag);
        }
    }

    public static class HZInterstitialAd
    {
        public static void Show() => Console.WriteLine("[ads] interstitial");
    }

    public static class HZBannerAd
    {
        public static void Show() => Console.WriteLine("[ads] banner shown");
        public static void Hide() => Console.WriteLine("[ads] banner hidden");
    }
}
