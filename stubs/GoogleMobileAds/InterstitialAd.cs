// Stands in for GoogleMobileAds.Api.InterstitialAd: loads at once; Show opens and then closes the ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[GoogleMobileAds] Interstitial loaded - " + adUnitId);
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Raises OnAdOpening and OnAdClosed at once inside Show; the plugin raises OnAdClosed only
        /// when the user dismisses the ad.
        /// </summary>
        public void Show()
        {
            Debug.Log("[GoogleMobileAds] Interstitial shown - " + adUnitId);
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("[GoogleMobileAds] Interstitial destroyed - " + adUnitId);
            loaded = false;
        }
    }
}
