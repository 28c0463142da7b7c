/*
 * A test scene component that sets up AdManager in Awake and exposes UI button handlers, each
 * showing one ad kind and writing a label to debugText. OnShowLaunchAds and OnShowBannerAds both
 * call ShowInterstitial, with true and false for fromLaunch. The rewarded video reports its result
 * through this component's own success and failure methods, which update the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdmobTest : MonoBehaviour, IAds {
	public Text debugText;

	public AdManager adManager;

	/// <summary>
	/// adManager must be assigned in the inspector; InitAds must precede SetAds so that AdMob is
	/// found before ads load.
	/// </summary>
	void Awake() {
		adManager.InitAds(OnAdsOpened, OnAdsClosed);
		adManager.SetAds();
	}

	void OnAdsOpened(object sender, System.EventArgs args) {
		Debug.Log("[Opened] Sender - " + sender + "  Args - " + args);
	}

	void OnAdsClosed(object sender, System.EventArgs args) {
		Debug.Log("[Closed] Sender - " + sender + "  Args - " + args);
	}

	public void OnShowLaunchAds() {
		debugText.text = "Show Launch ad";

		adManager.ShowInterstitial(true);
	}

	public void OnShowBannerAds() {
		debugText.text = "Show banner ad";

		adManager.ShowInterstitial(false);
	}

	public void OnShowVideoAds() {
		debugText.text = "Show video ad";

		adManager.ShowVideo();
	}

	public void OnShowRewardedAds() {
		debugText.text = "Show rewarded video ad";

		adManager.ShowRewardedVideo(showAdsCompletedSucessfully, showAdsFailed);
	}

	public void showAdsCompletedSucessfully() {
		debugText.text = "Reward video TAKE";
	}

	public void showAdsFailed() {
		debugText.text = "Reward video NOT Take";
	}
}
