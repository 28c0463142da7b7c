/*
 * Runs the end-of-run photo panel: it animates the captured screenshot frames, lets the player
 * enlarge the photo with a tap, and shares it. Show clears the cached share link, picks the
 * best-score or normal entry animation, hides the enlarged-view buttons and starts the frame
 * animation after 0.1 s. When more than one frame is captured, sharing encodes every frame into a
 * GIF file, uploads it through the giphy object, fetches its short link, caches it and passes it
 * to ShareMedia, and later shares reuse that link. With exactly one frame, only the first texture
 * is shared, and with none nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;
using GiphyDotNet;
using System;
using System.IO;
using GifEncoder;

public class CGDeathPhoto : MonoBehaviour 
{
	private Animator theAnimator;
	public GameObject splashGO;
	public GameObject stampGO;
	public ParticleSystem stampParticles;
	public AudioClip takePhoto;
	public AudioClip stamp;
	private Image stampImage;
	public ImageAnimator imageAnimator;
	public RectTransform deathPhoto;

	[SerializeField] private CGLoadingPanel LoadingPanel;

	private AnimatedGifEncoder giffEncoder;
	private string gifFilePath;
	private string giffMagicURL;

	[SerializeField] private Button shareButton, minimiseButton;

	public Sprite bramevoBanner;

	private void Awake()
	{
		// Binds the frame animator to the shared screen capture, so the capture must already exist
		// on GameController when this object wakes.
		imageAnimator.SetTextureSource (GameController.Instance.screenCapture);

		stampImage = stampGO.GetComponent<Image> ();
		theAnimator = GetComponent<Animator> ();
		// One fixed file path; each new encode overwrites the same GIF, and the share calls pass
		// this path.
		gifFilePath = Path.Combine (Application.persistentDataPath, "dGiff.gif");

		HideSplash ();
	}

	private void HideSplash()
	{
		splashGO.SetActive (false);
	}

	private void ShowSplash()
	{
		splashGO.SetActive (true);
	}


	private void PlaySFX()
	{
		if (!isOverlayed ()) {
			GameController.Instance.audioController.playAudio (gameObject, takePhoto, true);
		}
	}


	public void Show()
	{
		// Clearing the cached link makes the first share of each new photo encode and upload again
		// instead of reusing the previous run's link.
		giffMagicURL = null;

		gameObject.SetActive (true);
		deathPhoto.gameObject.SetActive (true);

		if (!isOverlayed ()) {
			ShowSplash ();
		}

		if (SaveManager.playersDataSave.isHighScore) {
			stampImage.enabled = true;
			theAnimator.Play ("ShowDeathPhotoBestScore");
		} else {
			stampImage.enabled = false;
			theAnimator.Play ("ShowDeathPhoto");
		}


		LoadingPanel.Hide (0f);

		imageAnimator.SetFrame (0);

		SetPhotoButtons (false);

		// Invoke finds the method by its string name, so renaming BeginPhotoAnimation needs this
		// string changed too.
		Invoke ("BeginPhotoAnimation", 0.1f);
	}

	private void BeginPhotoAnimation()
	{
		imageAnimator.StartAnimation ();
	}

	public void Hide(bool animated)
	{
		if (animated) {
			theAnimator.Play ("HideDeathPhoto");
		} else {
			gameObject.SetActive (false);
		}

		HideSplash ();
	}


	public void PhotoImagePressed()
	{
		// Either hide state means the photo is small, so a tap enlarges it, and a tap in any other
		// state shares. Hide(true) also leaves the animator in HideDeathPhoto.
		if (theAnimator.GetCurrentAnimatorStateInfo (0).IsName ("HideDeathPhoto") || theAnimator.GetCurrentAnimatorStateInfo (0).IsName ("HideDeathPhotoTap")) {
			theAnimator.Play ("ShowDeathPhotoTap");
			SetPhotoButtons (true);
		} else {
			SharePicture ();
		}
	}


	private void SetPhotoButtons(bool isGoingBig)
	{
		minimiseButton.gameObject.SetActive (isGoingBig);
		shareButton.gameObject.SetActive (isGoingBig);
	}


	public void ShareButtonPressed()
	{
		SharePicture ();
	}


	public void MinimiseButtonPressed()
	{
		if (theAnimator.GetCurrentAnimatorStateInfo (0).IsName ("ShowDeathPhotoTap")) {
			theAnimator.Play ("HideDeathPhotoTap");
			SetPhotoButtons (false);
		}
	}


	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			MinimiseButtonPressed ();
		}
	}


	private void SharePicture()
	{
		// More than one frame goes the GIF route, and exactly one frame shares only texture 0 with
		// no link or file.
		if (GameController.Instance.screenCapture.ScreenShotsBufferCount > 1) {
			if (string.IsNullOrEmpty (giffMagicURL)) {
				GameController.Instance.canvasGame.waitingPanel.Show ();
				LoadingPanel.Show ();
				LoadingPanel.SetLoadValue (0.1f);

				// The encode runs synchronously in BeginCreateGiff, so this delay lets the waiting
				// and loading panels appear before that work blocks the frame.
				Invoke ("BeginCreateGiff", 0.1f);
			} else {
				SPShareUtility.UploadCompleted (giffMagicURL);
				SocialController.Instance.ShareMedia (SaveManager.gameName, I2.Loc.ScriptLocalization.Get ("mission_post_facebook_message"), giffMagicURL, 
					SaveManager.hashTags[0], GameController.Instance.screenCapture.GetTexture(0), gifFilePath, new Action<bool>(CompletedSharing), new Action<NetworkType>(BeginShareCallBack));
			}
		} else {
			if (GameController.Instance.screenCapture.ScreenShotsBufferCount == 1) {
				SocialController.Instance.ShareMedia (SaveManager.gameName, I2.Loc.ScriptLocalization.Get ("mission_post_facebook_message"), null,
					SaveManager.hashTags[0], GameController.Instance.screenCapture.GetTexture(0), null, new Action<bool>(CompletedSharing), new Action<NetworkType>(BeginShareCallBack));
			}
		}
	}

	private void GiphyUploadFailed()
	{
		LoadingPanel.Hide (0f);
		GameController.Instance.canvasGame.waitingPanel.Hide ();
	}
	
	private void BeginCreateGiff()
	{
		giffEncoder = new AnimatedGifEncoder (gifFilePath);
		giffEncoder.SetDelay (60);	

		// Frames are added in index order, and Finish must run before the upload so the file on
		// disk is complete.
		for (int i = 0; i < GameController.Instance.screenCapture.TexturesCount(); i++) {
			giffEncoder.AddFrame(GameController.Instance.screenCapture.GetTexture(i));
		}
		giffEncoder.Finish ();
		
		LoadingPanel.SetLoadValue (0.3f);
		GameController.Instance.giphy.UploadGiff (gifFilePath, null, SaveManager.hashTags, SaveManager.gameUrl, new Action<GiphyDotNet.Model.Results.GiphyUploadResult> (UploadCompleted));
	}
	
	private void BeginShareCallBack(NetworkType nType)
	{
	}
	
	private void UploadCompleted(GiphyDotNet.Model.Results.GiphyUploadResult gResult)
	{
		// A null result or an empty id only hides the panels, which leaves giffMagicURL null, so
		// the next share tap starts the encode and upload again.
		if (gResult != null) {
			if (!string.IsNullOrEmpty (gResult.data.id)) {				
				LoadingPanel.SetLoadValue (0.8f);
				Debug.Log ("Up completed - " + gResult.data.id);
				GameController.Instance.giphy.GetGifById (gResult.data.id, new Action<GiphyDotNet.Model.Results.GiphyIdResult> (GetGiffCompleted));
			} else {
				GiphyUploadFailed ();
			}
		} else {
			GiphyUploadFailed ();
		}
	}	

	private void GetGiffCompleted(GiphyDotNet.Model.Results.GiphyIdResult gResult)
	{
		if (gResult != null) {
			if (!string.IsNullOrEmpty (gResult.data.bitly_gif_url)) {				
				LoadingPanel.SetLoadValue (1f);
				// Caching the link here makes later taps on this photo skip the upload and share
				// straight away.
				giffMagicURL = gResult.data.bitly_gif_url;
				SPShareUtility.UploadCompleted (giffMagicURL);

				SocialController.Instance.ShareMedia (SaveManager.gameName, I2.Loc.ScriptLocalization.Get ("mission_post_facebook_message"), giffMagicURL,
					SaveManager.hashTags[0], GameController.Instance.screenCapture.GetTexture(0), gifFilePath, new Action<bool>(CompletedSharing), new Action<NetworkType>(BeginShareCallBack));
				
				// The 0.2 s delay lets the slider ease toward the full value of 1 before the panel
				// closes.
				LoadingPanel.Hide (0.2f);
				GameController.Instance.canvasGame.waitingPanel.Hide ();
			} else {
				GiphyUploadFailed ();
			}
		} else {
			GiphyUploadFailed ();
		}
	}

	private void CompletedSharing(bool succeed)
	{
		// After any share result, successful or not, the photo returns to its small state and its
		// buttons are hidden.
		theAnimator.Play ("HideDeathPhotoTap");
		SetPhotoButtons (false);
		if (succeed) {
			GameController.Instance.achievmentsManager.VideoShared ();
		}
	}


	public void PlayStampAudio()
	{
		if (!isOverlayed ()) {
			GameController.Instance.audioController.playAudio (gameObject, stamp, true);
		}
	}


	public void PlayStampParticles()
	{
		if (!isOverlayed ()) {
			stampParticles.Play ();
		}
	}


	private bool isOverlayed()
	{
		// Returns false only when the gift controller is inactive and no rate panel is set.
		// Otherwise the splash, photo sound, stamp sound and stamp particles are all skipped.
		if (!GameController.Instance.canvasGame.giftController.gameObject.activeSelf && GameController.Instance.canvasGame.ratePanel == null) {
			return false;
		}

		return true;
	}
}
