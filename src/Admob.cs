/*
 * Wraps Google Mobile Ads for a Unity component. It holds three interstitial slots (launch, banner
 * and video) and the shared rewarded video instance, and loads and shows them on request. It
 * reports each outcome to a caller-supplied IAds through showAdsCompletedSucessfully or
 * showAdsFailed. InitAds has to run before any ad object is created, because the opened and closed
 * handlers are attached only at creation. LoadAds preloads the rewarded and launch ads, while the
 * banner and video interstitials are first loaded when a show finds them not ready. After a close,
 * the rewarded, banner and video ads each schedule their own reload two seconds later.
 */
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    private string interstitialLaunchAdsID = "YOUR_INTERSTITIAL_LAUNCH_AD_UNIT_ID";
    private string interstitialBannerAdsID = "YOUR_INTERSTITIAL_BANNER_AD_UNIT_ID";
    private string interstitialVideoAdsID = "YOUR_INTERSTITIAL_VIDEO_AD_UNIT_ID";

    //rewarded video //
    private string rewardedVideoAdsID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    /// <summary>
    /// Caller from the latest showInterstitialAds or showVideoAds call; the banner and video close
    /// handlers report to whoever is stored here when the close happens, not to the caller that
    /// started the show.
    /// </summary>
    private IAds iadsDelegate;
    /// <summary>
    /// Caller from the latest ShowRewardedVideoAds call, read by the rewarded event handlers.
    /// </summary>
    private IAds rewardedAdsDelegate;

    private InterstitialAd interstitialLaunchAds;
    private InterstitialAd interstitialBannerAds;
    private InterstitialAd interstitialVideoAds;
    private RewardBasedVideoAd rewardedVideoAd;

    private BannerView bannerAd;

    /// <summary>
    /// Optional handlers from InitAds, added to each ad object as it is created; objects created
    /// before InitAds never receive them.
    /// </summary>
    private EventHandler<EventArgs> adsOpened;
    private EventHandler<EventArgs> adsClosed;

    /// <summary>
    /// Cleared when a rewarded ad opens and set when a reward arrives, so the close handler can
    /// tell a reward from a view closed without one.
    /// </summary>
    private bool rewardedSucceed = false;

    /// <summary>
    /// Counts consecutive unavailable answers from CheckRewardVideoAvailable, between forced
    /// reloads.
    /// </summary>
    private int checkCount = 0;

    /// <summary>
    /// Only stores the handlers; nothing is attached here.
    /// </summary>
    public void InitAds (EventHandler<EventArgs> OnAdsOpened, EventHandler<EventArgs> OnAdsClosed)
    {
        adsOpened = OnAdsOpened;
        adsClosed = OnAdsClosed;
    }

    public void LoadAds()
    {
        LoadRewardedVideoAds();
        LoadInterstitialLaunchAds();
    }

    public void StopAds()
    {

    }

    private void LoadRewardedVideoAds()
    {
        // The rewarded ad is a shared instance, so handlers are attached on the first call only;
        // every later call, including the timed reload, just requests a new ad.
        if (rewardedVideoAd == null)
        {
            rewardedVideoAd = RewardBasedVideoAd.Instance;

            rewardedVideoAd.OnAdOpening += delegate (object sender, EventArgs args) {
                rewardedSucceed = false;
            };

            rewardedVideoAd.OnAdClosed += delegate (object sender, EventArgs args) {
                if (rewardedSucceed == false && rewardedAdsDelegate != null)
                {
                    rewardedAdsDelegate.showAdsFailed();
                }

                // Invoke looks the method up by name on this component, so the string must match
                // the method name for the reload to happen.
                Invoke("LoadRewardedVideoAds", 2.0f);
            };

            rewardedVideoAd.OnAdRewarded += delegate (object sender, Reward e) {
                rewardedSucceed = true;
                if (rewardedAdsDelegate != null)
                {
                    rewardedAdsDelegate.showAdsCompletedSucessfully();
                }
            };

            if (rewardedVideoAd != null)
            {
                if (adsOpened != null)
                {
                    rewardedVideoAd.OnAdOpening += adsOpened;
                }
                if (adsClosed != null)
                {
                    rewardedVideoAd.OnAdClosed += adsClosed;
                }
            }

            rewardedVideoAd.OnAdLoaded += delegate (object sender, EventArgs args) {
                Debug.Log("[Admob] Rewarded ads loaded");
            };

            rewardedVideoAd.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs e) {
                Debug.Log("[Admob] Rewarded ads failed load - " + e.Message);
            };
        }

        AdRequest request = new AdRequest.Builder().Build();
        rewardedVideoAd.LoadAd(request, rewardedVideoAdsID);
        Debug.Log("[Admob] Rewarded ads start loading - " + rewardedVideoAdsID);
    }

    /// <summary>
    /// Adds the InitAds handlers to one interstitial; handlers left null are skipped.
    /// </summary>
    private void SetCallbacks(InterstitialAd theAds)
    {
        if (theAds != null)
        {
            if (adsOpened != null)
            {
                theAds.OnAdOpening += adsOpened;
            }
            if (adsClosed != null)
            {
                theAds.OnAdClosed += adsClosed;
            }
        }
    }

    /// <summary>
    /// Each call destroys the previous banner interstitial and builds a new object, so its handlers
    /// are attached to that new object only.
    /// </summary>
    private void LoadInterstitialBannerAds()
    {
        if (interstitialBannerAds != null)
        {
            interstitialBannerAds.Destroy();
        }

        interstitialBannerAds = new InterstitialAd(interstitialBannerAdsID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialBannerAds.LoadAd(request);

        // A close counts as success for the current iadsDelegate, then a replacement load is
        // scheduled two seconds later.
        interstitialBannerAds.OnAdClosed += delegate (object sender, System.EventArgs args) {
            if (iadsDelegate != null) {
                iadsDelegate.showAdsCompletedSucessfully();
            }

            Invoke("LoadInterstitialBannerAds", 2.0f);
        };

        interstitialBannerAds.OnAdLeavingApplication += delegate (object sender, EventArgs args) {
            interstitialBannerAds.Destroy();
        };

        SetCallbacks(interstitialBannerAds);
    }

    private void LoadInterstitialVideoAds()
    {
        if (interstitialVideoAds != null)
        {
            interstitialVideoAds.Destroy();
        }

        interstitialVideoAds = new InterstitialAd(interstitialVideoAdsID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialVideoAds.LoadAd(request);

        interstitialVideoAds.OnAdClosed += delegate (object sender, EventArgs args) {
            if (iadsDelegate != null)
            {
                iadsDelegate.showAdsCompletedSucessfully();
            }

            Invoke("LoadInterstitialVideoAds", 2.0f);
        };

        SetCallbacks(interstitialVideoAds);
    }

    private void LoadInterstitialLaunchAds()
    {
        if (interstitialLaunchAds != null)
        {
            interstitialLaunchAds.Destroy();
        }

        interstitialLaunchAds = new InterstitialAd (interstitialLaunchAdsID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialLaunchAds.LoadAd(request);

        SetCallbacks(interstitialLaunchAds);
    }

    /// <summary>
    /// fromLaunch picks the launch slot, otherwise the banner slot. When that ad is loaded, it is
    /// shown and success is reported right after Show. When not, a load of that slot starts and
    /// failure is reported at once, so the caller has to try again later.
    /// </summary>
    public void showInterstitialAds(IAds _delegate, bool fromLaunch)
    {
        iadsDelegate = _delegate;
        GameController.OrientationSave();

        InterstitialAd ads;

        if (fromLaunch)
        {
            ads = interstitialLaunchAds;
        }
        else
        {
            ads = interstitialBannerAds;
        }

        if (ads != null && ads.IsLoaded())
        {
            ads.Show();
            if (_delegate != null)
            {
                _delegate.showAdsCompletedSucessfully();
            }
        }
        else
        {
            if (fromLaunch)
            {
                LoadInterstitialLaunchAds();
            }
            else
            {
                LoadInterstitialBannerAds();
            }
            if (_delegate != null)
            {
                _delegate.showAdsFailed();
            }
        }
    }

    /// <summary>
    /// A shown video reports success only later through its close handler; a missing or unloaded ad
    /// starts a load and reports failure immediately.
    /// </summary>
    public void showVideoAds(IAds _delegate)
    {
        iadsDelegate = _delegate;
        GameController.OrientationSave();

        if (interstitialVideoAds != null && interstitialVideoAds.IsLoaded())
        {
            interstitialVideoAds.Show();
        }
        else
        {
            LoadInterstitialVideoAds();
            if (_delegate != null)
            {
                _delegate.showAdsFailed();
            }
        }
    }

    public void ShowRewardedVideoAds(IAds _delegate)
    {
        rewardedAdsDelegate = _delegate;
        GameController.OrientationSave();

        // When the ad is not ready, a load starts and failure is reported at once.
        if (rewardedVideoAd != null && rewardedVideoAd.IsLoaded())
        {
            rewardedVideoAd.Show();
        }
        else
        {
            LoadRewardedVideoAds();
            if (_delegate != null)
            {
                _delegate.showAdsFailed();
            }
        }
    }

    /// <summary>
    /// Example with no ad loaded: calls one to four only raise checkCount to 4, and the fifth
    /// raises it to 5, starts a rewarded load and resets it to 0. All five still return false.
    /// </summary>
    public bool CheckRewardVideoAvailable()
    {
        if (rewardedVideoAd == null || !rewardedVideoAd.IsLoaded())
        {
            checkCount++;

            if (checkCount >= 5)
            {
                LoadRewardedVideoAds();
                checkCount = 0;
            }

            return false;
        }

        return true;
    }
}
