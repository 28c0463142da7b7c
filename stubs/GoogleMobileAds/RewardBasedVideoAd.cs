// Stands in for GoogleMobileAds.Api.RewardBasedVideoAd: loads at once; Show opens, rewards, then closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        static RewardBasedVideoAd()
        {
            Engine.Resetting += () => instance = new RewardBasedVideoAd();
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("[GoogleMobileAds] Rewarded video loaded - " + adUnitId);
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Opening, reward and close all fire inside Show, and the reward always comes; the plugin
        /// rewards only a finished video.
        /// </summary>
        public void Show()
        {
            Debug.Log("[GoogleMobileAds] Rewarded video shown");
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
