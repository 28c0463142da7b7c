/*
 * Decides when to show AdMob interstitial and video ads, and runs rewarded videos, keeping a timer
 * and a counter for each ad type. InitAds must run before SetAds, which loads ads once and starts
 * both interval timers. onStart and onEnd are the game hooks that choose an ad from the saved
 * remote settings. Each show call records the requested kind in type, and
 * showAdsCompletedSucessfully and showAdsFailed act on that type: they reset the matching timer or
 * run the rewarded callbacks.
 */
using UnityEngine;
using System;

public class AdManager : MonoBehaviour, IAds {
	private static AdManager _instance;

	public static AdManager Instance {
		get {
			// Looks up the scene instance on first access and caches it; this stays null if no
			// AdManager is in the scene.
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<AdManager>();
			}
			return _instance;
		}
	}

	private AdMob adMob;
	private AdsType type;
	
	/// <summary>
	/// Static counts of check attempts since the last completed show of each type. They are reset
	/// by InitAds and by a completed show.
	/// </summary>
	private static int counter_Interstitial;
	private static int counter_Video;

	private static bool logEnabled = true;
	private int endsCount;

	/// <summary>
	/// Time of the last completed show of each type, or the time of SetAds before any show;
	/// checkShow and getDValue measure elapsed time from these.
	/// </summary>
	private DateTime videoTime;
	private DateTime interstitialTime;

	private System.Action rewardedVideoShowSucceed;
	private System.Action rewardedVideoShowFailed;

	/// <summary>
	/// Stays true until the first interstitial completes. Until then onEnd takes the
	/// launch-interstitial path through onStart.
	/// </summary>
	private bool checkFirstLaunchAds = true;

	private bool isAdsSet = false;

	/// <summary>
	/// Requires an AdMob component on this object or a child; the open and close handlers are
	/// passed straight to it.
	/// </summary>
	public void InitAds(EventHandler<System.EventArgs> OnAdsOpened, EventHandler<System.EventArgs> OnAdsClosed) {
		adMob = GetComponentInChildren<AdMob>();
		counter_Interstitial = 0;
		counter_Video = 0;

		adMob.InitAds(OnAdsOpened, OnAdsClosed);
	}

	public void SetAds() {
		// Makes repeated calls harmless, so ads load only once.
		if(isAdsSet) return;
		adMob.LoadAds();
		// Stamps both timers to now, so the first video and interstitial intervals count from
		// setup and not from DateTime.MinValue.
		SetCurrentTime(true);
		SetCurrentTime(false);
		isAdsSet = true;
	}

	public void onStart() {
		if(!isAdsSet) return;
		if(SaveManager.playersDataSave.ShowAds == false) return;
		if(GameController.Instance.roadGenerator.genTutorial()) return;
		
		// Launch interstitial; it bypasses the interval check.
		ShowInterstitial(true);
	}

	public void onEnd() {
		if (SaveManager.playersDataSave.ShowAds == false) return;

		// Counted before the isAdsSet check, so games that end before setup still count.
		endsCount++;

		if(!isAdsSet) return;
		if(SaveManager.playersDataSave.gamesPlayed < 5) return;

		if(checkFirstLaunchAds) {
			onStart();
		}
		else {
			// Skips ads at the end of a game when the lottery game count has been reached and the
			// player has not rated, or when a gift reward is pending.
			if(GameController.Instance.GamesToPlayAfterLottery - SaveManager.playersDataSave.GamesPlayedAfterLottery <= 0 && SaveManager.playersDataSave.alreadyRated == false)
				return;
			if(SaveManager.playersDataSave.GMGiftReward > 0)
				return;

			// Compares the whole seconds since each type was last shown and tries the
			// longer-waiting type first, falling back to the other. For example, video 400 s and
			// interstitial 250 s tries video first; a tie tries interstitial first.
			int videoValue = getDValue(true);
			int interstitialValue = getDValue(false);

			if(videoValue > interstitialValue) {
				if(!CheckShowVideo())
					CheckShowInterstitial();
			}
			else {
				if(!CheckShowInterstitial())
					CheckShowVideo();
			}
		}
	}

	public bool CheckShowInterstitial() {
		// Incremented even when ads are not set up, so failed checks still count toward the
		// counter.
		counter_Interstitial++;
		if(!isAdsSet) return false;
		Debug.Log("Check Show interstitial");
		if (checkShow(false)) {
			ShowInterstitial(false);
			Debug.Log("Show interstitial");

			return true;
		}

		return false;
	}

	public bool CheckShowVideo() {
		counter_Video++;
		if(!isAdsSet) return false;
		Debug.Log("Check Show video");
		if (checkShow(true)) {
			ShowVideo();
			Debug.Log("Show video");

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns only the whole seconds elapsed since the stored time for the chosen type; onEnd uses
	/// it to rank the two types.
	/// </summary>
	private int getDValue(bool isVideo) {		
		int interval;
		int frequency;
		int counter;
		DateTime lastTime;

		if (isVideo) {
			counter = counter_Video;
			frequency = SaveManager.fuseDataSave.AdsVideoFrequency;
			interval = SaveManager.fuseDataSave.AdMobTimeMinutesVideoInterval;
			lastTime = videoTime;
		}
		else {
			counter = counter_Interstitial;
			frequency = SaveManager.fuseDataSave.AdsInterstitialFrequency;
			interval = SaveManager.fuseDataSave.AdMobTimeMinutesInterstitialInterval;
			lastTime = interstitialTime;
		}

		TimeSpan time = System.DateTime.Now.Subtract(lastTime);

		return (int)time.TotalSeconds;
	}

	private bool checkShow(bool isVideo) {
		if(!isAdsSet) return false;
		int interval;
		int frequency;
		int counter;
		DateTime lastTime;

		if (isVideo) {
			counter = counter_Video;
			frequency = SaveManager.fuseDataSave.AdsVideoFrequency;
			interval = SaveManager.fuseDataSave.AdMobTimeMinutesVideoInterval;
			lastTime = videoTime;
		}
		else {
			counter = counter_Interstitial;
			frequency = SaveManager.fuseDataSave.AdsInterstitialFrequency;
			interval = SaveManager.fuseDataSave.AdMobTimeMinutesInterstitialInterval;
			lastTime = interstitialTime;
		}

		// True once the configured minutes have passed. For example, an interval of 3 with the
		// last show 2.5 minutes ago gives false.
		if(checkInterval(lastTime, interval, isVideo)) {	
			return true;
		}

		return false;
	}

	private bool checkInterval(DateTime lastTime, int fireInMinutes, bool isVideo) {
		TimeSpan time = System.DateTime.Now.Subtract(lastTime);

		if (time.TotalMinutes >= fireInMinutes)
			return true;
		
		return false;
	}

	private void SetCurrentTime(bool isVideo) {
		if(isVideo) {
			videoTime = DateTime.Now;
		}
		else {
			interstitialTime = DateTime.Now;
		}
		
	}

	public void ShowInterstitial(bool fromLaunch) {
		// Each request overwrites type, so a completion or failure report is read against the most
		// recent request.
		type = AdsType.Interstitial;

		adMob.showInterstitialAds(this, fromLaunch);
	}

	public void ShowVideo() {
		type = AdsType.Video;

		adMob.showVideoAds(this);
	}

	public void ShowRewardedVideo(System.Action succeedAction, System.Action failedAction) {
		type = AdsType.RewardedVideo;
		rewardedVideoShowSucceed = succeedAction;
		rewardedVideoShowFailed = failedAction;

		adMob.ShowRewardedVideoAds(this);
	}

	public bool CheckShowRewardedVideo() {
		if(SaveManager.playersDataSave.gamesPlayed < 10) return false;
		if(!isAdsSet) return false;
		int currentTimestamp = GameTimer.getTimeStamp();
		int minimumInterval = SaveManager.fuseDataSave.AdsRewardedVideoMinutesFrequency;
		// Both timestamps are in seconds, so the minutes setting is scaled by 60. For example, a
		// frequency of 5 needs 300 s since the last reward before availability is even asked.
		if(currentTimestamp - SaveManager.playersDataSave.lastRewardVideoTimestamp >= minimumInterval * 60) {
			return adMob.CheckRewardVideoAvailable();
		}

		return false;
	}

	public float GetNotificationFireInterval() {
		int currentTimestamp = GameTimer.getTimeStamp();
		// Seconds until a rewarded video is allowed again. For example, last reward 1000,
		// frequency 5 and now 1250 gives 50; with a minimum of 60 this becomes 60. Now 1400 gives
		// -100, which becomes 4 × 60 = 240.
		int fireInSeconds = SaveManager.playersDataSave.lastRewardVideoTimestamp + (SaveManager.fuseDataSave.AdsRewardedVideoMinutesFrequency * 60) - currentTimestamp;

		if(fireInSeconds < SaveManager.fuseDataSave.NotificationFireMinSeconds) {
			if(fireInSeconds > 0)
				fireInSeconds = SaveManager.fuseDataSave.NotificationFireMinSeconds;
			else
				fireInSeconds = SaveManager.fuseDataSave.NotificationFireMinSeconds * 4;
		}
		
		return fireInSeconds;
	}

	public void ShowMoreApps() {
		type = AdsType.MoreApps;
		ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
	}

	public void showAdsCompletedSucessfully() {
		Log(type.ToString() + " Ads Completed Sucessfully");

		switch(type) {
		case AdsType.Interstitial:
			checkFirstLaunchAds = false;
			counter_Interstitial = 0;
			SetCurrentTime(false);
			break;
		case AdsType.Video:
			counter_Video = 0;
			SetCurrentTime(true);
			break;
		case AdsType.RewardedVideo:
			// The reward timestamp is stored and saved only when a success callback was supplied.
			if(rewardedVideoShowSucceed != null) {
				rewardedVideoShowSucceed();
				SaveManager.playersDataSave.lastRewardVideoTimestamp = GameTimer.getTimeStamp();
				SaveManager.Instance.playersData.SaveData();
			}
			break;
		case AdsType.MoreApps:
			break;
		}
	}

	public void showAdsFailed() {
		Log(type.ToString() + " Ads Failed");

		// Failures of non-rewarded ads are only logged.
		if(type == AdsType.RewardedVideo && rewardedVideoShowFailed != null) {
			rewardedVideoShowFailed();
		}
	}

	public static void Log(string message) {
		if(logEnabled) {
			Debug.Log("AdManager: " + message);
		}
	}
}
