/*
 * Wraps Everyplay video recording with static start, stop, pause, resume and show helpers, plus
 * event handlers that record progress and reward uploads. It also takes a death photo.
 * StartMakeDeathPhotoScreenShot arms a frame counter. LateUpdate keeps a dedicated camera on the
 * character, picks its yaw on the first frame, and after a randomized delay enables the camera and
 * UI canvas and fills in the score. A coroutine then copies the camera's render texture into
 * PhotoScreen. GetScreenShot and SaveScreenShotToFile expose that texture afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using TMPro;
using I2.Loc;

public class RecordingController : MonoBehaviour {

	public int ScreensCount = 1;

	public int ScreenShotsUpdateRandDistortion;
	private int ScreenShotsDistortion;
	public int ScreenShotsUpdatesSleep = 1;
	public int ScreenPhotoUpdatesSleep = 1;

	private bool isDetailedScreens;
	private int CurrentScreenShotUpdate;
	private bool makeScreenShots;

	private int currentScreenCount;

	public Camera DeathScreenShotCamera;
	public Canvas UICanvas;

	public Transform ScoreTransform;
	public TextMeshProUGUI scoreText;

	public Animator EveryPlayButton;

	private Texture2D PhotoScreen;

	private bool enableLogs = true;

	private string screenShotFileName = "ScreenPhoto.png";

	/// <summary>
	/// Static, so all instances share it. Start clears it, OnRecordingStarted sets it, and
	/// ShowLastVideo reads it.
	/// </summary>
	static bool everyPlayRecorded = false;
	void Start(){
		EnableEvents();
		// The photo camera and canvas stay off until LateUpdate reaches the capture frame.
		DeathScreenShotCamera.enabled = false;
		UICanvas.gameObject.SetActive(false);

		everyPlayRecorded = false;
	}

	public void UpdateEveryPlayButton(){
		// The PressMe animator bool mirrors the saved AutoRecord setting.
		EveryPlayButton.SetBool("PressMe", SaveManager.playersDataSave.AutoRecord);
	}

	private void Log(string message)
	{
		if (!enableLogs) return;
	}

	/// <summary>
	/// Handlers are added on each Start and removed in OnDestroy.
	/// </summary>
	private void EnableEvents()
	{

		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.RecordingStarted += OnRecordingStarted;
		Everyplay.RecordingStopped += OnRecordingStopped;
		Everyplay.UploadDidStart += OnUploadDidStart;
		Everyplay.UploadDidProgress += OnUploadDidProgress;
		Everyplay.UploadDidComplete += OnUploadDidComplete;
	}

	void OnDestroy(){
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.RecordingStarted -= OnRecordingStarted;
		Everyplay.RecordingStopped -= OnRecordingStopped;
		Everyplay.UploadDidStart -= OnUploadDidStart;
		Everyplay.UploadDidProgress -= OnUploadDidProgress;
		Everyplay.UploadDidComplete -= OnUploadDidComplete;
	}

	private void OnReadyForRecording(bool enabled)
	{
		if (enabled)
		{
			Log("Is ready for recording");
			
			if (Everyplay.IsRecordingSupported())
			{
				Log("Recording supported on this device");				
			}
			else
			{
				Log("Recording is NOT supporting on this device");
			}
			
		}
		else
		{
			Log("Is NOT ready for recording");
		}
	}

	private void OnRecordingStarted()
	{
		everyPlayRecorded = true;
		Log("OnRecordingStarted");
		// Also stores a PlayerPrefs flag, which outlives the reset of the static field in Start.
		PlayerPrefs.SetInt("EveryPlayRecorded", 1);
	}

	private void OnRecordingStopped() {
		Log("OnRecordingStopped");
	}

	private void OnUploadDidStart(int videoId)
	{
		Log("OnUploadDidStart videoId=" + videoId);
	}

	private void OnUploadDidProgress(int videoId, float progress)
	{
		Log("OnUploadDidProgress videoId=" + videoId + " progress=" + progress);
	}

	private void OnUploadDidComplete(int videoId)
	{
		Log("OnUploadDidComplete videoId=" + videoId);
		// A finished upload counts toward the shared-video achievement.
		GameController.Instance.achievmentsManager.VideoShared();
	}

	public static void StartVideoRecording(){
		// No recording happens while a tutorial is generated. Otherwise recording starts only when
		// AutoRecord is on and both Everyplay support checks pass.
		if(GameController.Instance.roadGenerator.genTutorial()){
			return;
		}

		if(SaveManager.playersDataSave.AutoRecord){
			if (Everyplay.IsSupported())
			{
				if (Everyplay.IsRecordingSupported())
				{
					Everyplay.StartRecording();
				}else{

				}
			}else{

			}
		}else{
			
		}
	}

	public static void StopVideoRecording()
	{
		// Metadata is set only after a stop that ended an active recording.
		if (Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
			SetMetadata();
		}
	}

	public static void PauseVideoRecording(){
		if (Everyplay.IsRecording())
		{
			Everyplay.PauseRecording();
		}
	}

	public static void ResumeVideoRecording(){
		if (Everyplay.IsPaused())
		{
			Everyplay.ResumeRecording();
		}
	}

	private static void SetMetadata()
	{
		// Attaches the current LevelPoints to the recording under a localized key.
		Everyplay.SetMetadata(ScriptLocalization.Get("everyplay_points"), SaveManager.playersDataSave.LevelPoints);
	}

	public static void ShowLastVideo(){
		// Replays the last clip only if a recording started after the latest Start. Otherwise it
		// opens the main Everyplay view. The statistics event is sent in both cases.
		if(everyPlayRecorded){
			Everyplay.PlayLastRecording();
		}else{
			Everyplay.Show();
		}

		Statistics.SendEvent("EVERYPLAY", "Show video", "Success", 0 );
	}

	public static void ShowEveryplayScreen(){
		Everyplay.Show();
	}


	public void StartMakeDeathPhotoScreenShot() {
		makeScreenShots = true;
		CurrentScreenShotUpdate = 0;
		// The integer Random.Range excludes its upper bound, so the offset runs from 0 to
		// ScreenShotsUpdateRandDistortion - 1. It is then negated about half the time. For
		// example, bound 3, pick 2, negated, gives -2.
		ScreenShotsDistortion = UnityEngine.Random.Range(0, ScreenShotsUpdateRandDistortion);
		float chance = UnityEngine.Random.Range(0f, 2f);
		if (chance > 1f) {
			ScreenShotsDistortion = ScreenShotsDistortion * -1;
		}
	}

	public void StopMakeDeathScreenShots(){
		UICanvas.gameObject.SetActive(false);
		DeathScreenShotCamera.enabled = false;

		makeScreenShots = false;
	}


	void LateUpdate() {
		if(makeScreenShots){
			// Counts LateUpdate frames since arming. The camera follows the character's position
			// each frame until the capture starts.
			CurrentScreenShotUpdate++;

			Vector3 pos = GameController.Instance.vanDamme.GetPureVanDamm().transform.position;
			DeathScreenShotCamera.transform.position = pos;

			if (CurrentScreenShotUpdate == 1) {
				// On the first frame only, the yaw comes from a fixed list while pitch and roll
				// are kept. After a crash into an obstacle named Highway, only 50 or 320 degrees
				// are used.
				int[] angles = new int[]{ 50, 60, 70, 110, 120, 130, 220, 320  };

				if (SaveManager.Instance.obstaclesSaver.lastCrashObstacle != null && SaveManager.Instance.obstaclesSaver.lastCrashObstacle.name == "Highway") {
					angles = new int[]{ 50, 320 };
				}

				int ind = UnityEngine.Random.Range(0, angles.Length);
				DeathScreenShotCamera.transform.eulerAngles = new Vector3(DeathScreenShotCamera.transform.eulerAngles.x, angles[ind], DeathScreenShotCamera.transform.eulerAngles.z );
			}
			
			
			// The photo setup runs once, on the first frame past sleep + offset, and on the first
			// frame when that sum is below zero. Example: sleep 1, offset 2 fires on frame 4; the
			// flag is cleared there, so the empty branch is never reached.
			if (CurrentScreenShotUpdate > Mathf.Max(ScreenPhotoUpdatesSleep + ScreenShotsDistortion, 0) + 1){
			}else if(CurrentScreenShotUpdate > (ScreenPhotoUpdatesSleep + ScreenShotsDistortion)){
				DeathScreenShotCamera.enabled = true;
				UICanvas.gameObject.SetActive(true);
				//now make screen photo
				if(SaveManager.playersDataSave.LevelPoints > 0){
					ScoreTransform.gameObject.SetActive(true);
					scoreText.text = SaveManager.playersDataSave.LevelPoints.ToString();
				}else{
					ScoreTransform.gameObject.SetActive(false);
				}

				// Clearing the flag stops the camera following and keeps the coroutine from
				// starting twice.
				makeScreenShots = false;
				StartCoroutine(MakeScreenShots());
			}
		}
	}

	System.Collections.IEnumerator MakeScreenShots(){
		// Waits for the end of the frame so that the newly enabled camera has rendered into its
		// target texture.
		yield return new WaitForEndOfFrame ();

		RenderTexture prevActive = RenderTexture.active;
		// ReadPixels reads from the active render texture, so the camera's target is made active.
		// The previous active texture is restored at the end.
		RenderTexture.active = DeathScreenShotCamera.targetTexture;
		if(PhotoScreen == null){
			// The texture is created once, at the target texture's size, and reused by later
			// captures.
			PhotoScreen = new Texture2D(DeathScreenShotCamera.targetTexture.width, DeathScreenShotCamera.targetTexture.height);
		}
		PhotoScreen.ReadPixels(new Rect(0,0,DeathScreenShotCamera.targetTexture.width, DeathScreenShotCamera.targetTexture.height), 0, 0 );

		// The canvas goes off straight after the read, and the camera goes off one frame later.
		UICanvas.gameObject.SetActive(false);

		yield return new WaitForEndOfFrame ();

		DeathScreenShotCamera.enabled = false;

		RenderTexture.active = prevActive;
	}


	public string GetScreenShotPath(){
		return Path.Combine(Application.persistentDataPath, screenShotFileName);
	}

	public Texture2D GetScreenShot(){
		return PhotoScreen;
	}

	public void SaveScreenShotToFile(){
		// Needs PhotoScreen from a finished capture, because it is null before the first one.
		SaveToFileTexture(PhotoScreen);
	}

	private void SaveToFileTexture(Texture2D screenTexture){
		var bytes = screenTexture.EncodeToPNG();

		File.WriteAllBytes(GetScreenShotPath(), bytes);

		// Only a file that is missing after the write is logged.
		if(File.Exists(GetScreenShotPath())){
		} else {
			Debug.LogError("Error Save ScreenShot To File");
		}
	}
}
