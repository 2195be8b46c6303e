using System;
using Heyzap;
using RalvoTo.Plugins.Utils;

namespace RalvoTo.Plugins.Ads
{
    /// <summary>
    /// Rewarded videos, interstitials and the banner, over the ad network.
    /// </summary>
    public class AdsController : SingletonInstance<AdsController>
    {
        public event Action OnIncentivizedComplete;

        public string LastPlaceAwardCalled { get; private set; }

        public bool BannerAdIsLoaded { get; private set; }

        void Start()
        {
            HZIncentivizedAd.SetDisplayListener(OnIncentivizedDisplay);
            if (SavesManager.Instance.AdsRemoved == 0)
            {
                HZBannerAd.Show();
                BannerAdIsLoaded = true;
            }
        }

        private void OnIncentivizedDisplay(string state, string tag)
        {
            if (state == "incentivized_result_complete" && OnIncentivizedComplete != null)
            {
                OnIncentivizedComplete();
            }
        }

        public bool AwardedVideoIsAvailable()
        {
            return HZIncentivizedAd.IsAvailable();
        }

        /// <summary>
        /// Keeps the place the video was asked for, so the completion can tell what to reward.
        /// </summary>
        public void ShowAwardedVideo(string place)
        {
            LastPlaceAwardCalled = place;
            HZIncentivizedAd.Show(place);
        }

        public void ShowInterstatialAd()
        {
            HZInterstitialAd.Show();
        }

        public void HideBannerAd()
        {
            HZBannerAd.Hide();
            BannerAdIsLoaded = false;
        }
    }
}
