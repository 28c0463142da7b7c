/*
 * Coordinates one game session after another and is reached by other objects through the static
 * Instance, found by the scene object name "SceneController". On Start it starts the object pools,
 * applies quality settings based on memory, initialises services and schedules ad setup. Play
 * moves through the states prestartGame, startingGame, gameStarted and endingGame/endGame, and
 * each change passes the same call on to the hero, camera, touch, road and canvas controllers. A
 * game that ends in death updates the counters and restarts through PreStartGame(true). Focus
 * loss, app pause and the Escape key all go through the private Pause(bool), and Update limits how
 * often the back key can act.
 */
using UnityEngine;
using System;
using Assets.SaveManager.Achievments;

public class GameController : MonoBehaviour {
    // Singelton
    private static GameController _instance;

    /// <summary>
    /// Reads through vandDammeNode on every access, so it always reflects what that node's
    /// controller returns at that moment.
    /// </summary>
    public PureVanDammeController vanDammeOnlyCharacter {
        get {
            return vandDammeNode.vandDammeController.GetPureVanDamm();
        }
    }
    [HideInInspector]
    public bool devSettingsShow;
    [HideInInspector]
    public bool isFirstLaunchPassed;
    /// <summary>
    /// Threshold for the rate panel: PreStartGame compares the saved GamesPlayedAfterLottery
    /// against it.
    /// </summary>
    public int GamesToPlayAfterLottery;

    #region parameters
    public AchievmentsManager achievmentsManager;
    public NotificationsManager notificationManager;
    public RecordingController Recording;
    /// <summary>
    /// Lazily looks up the scene object on first use and caches it. Unity's overloaded null check
    /// also triggers a fresh lookup after the cached component is destroyed.
    /// </summary>
    public static GameController Instance {
        get {
            if (_instance == null)
            {
                _instance = GameObject.Find("SceneController").GetComponent<GameController>();
            }

            return _instance;
        }
    }

    public VanDammeController vanDamme;
    public RoadCameraGenBounds cameraGenBounds;
    public VanDammCameraController vanDammeCamera;
    public Camera GameMenuCamera;
    public ScreenShotCamera screenShotCamera;
    public RoadGenerator roadGenerator;
    public TouchController touchController;
    public CanvasGame canvasGame;
    public CanvasItemsShop itemsShop;
    public BramevoAudioController audioController;
    public RoadObstaclesPool roadObstaclesPool;
    public SideDecoresPool sideDecoresPool;
    public RoadsPool roadsPool;
    public CoinsPool coinsPool;

    /// <summary>
    /// Changed only by this class's transition methods. Update and Pause(bool) read it to decide
    /// what Escape and a pause do.
    /// </summary>
    gameState currentGameState;

    public VanDammeNodeController vandDammeNode;

    public Light gameLight;
    /// <summary>
    /// Set by EndGame and read by the next PreStartGame to decide whether the camera moves to the
    /// hero.
    /// </summary>
    bool showHeroFromDeath;
    public bool showAds;
    public bool showRateUs;
    /// <summary>
    /// True only when the last game ended in death and roadGenerator.genTutorial() returns false.
    /// It is passed to MoveToScene and ShowMenu.
    /// </summary>
    bool moveCameraToHero;
    public bool fromDeath;
    public ScreenCapture screenCapture;
    public GiphyDotNet.Manager.Giphy giphy;

    public RoadObstacleSettings rSettingsPrefab;
    public RoadObstacleColliderSettings rColliderSettingsPrefab;
    public SliderController heroSliderController;
    public SliderController vehicleSliderController;
    public GameObject heroesScene;
    public GameObject vehiclesScene;
    public int SessionGamesPlayed;

    #endregion parameters

    #region device related
    static ScreenOrientation currentOrientation;
    static ScreenOrientation lastOrientation;

    public static void OrientationSave()
    {
        lastOrientation = Screen.orientation;
    }

    /// <summary>
    /// Always forces portrait and does not depend on lastOrientation. It is called after ads, on
    /// resume from pause or back key, and before every prestart.
    /// </summary>
    public static void OrientationRestore()
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }

    /// <summary>
    /// Asks the Android PackageManager for a launch intent. An empty ID, a null intent or an
    /// exception all give false. For example, a package with no launcher activity also returns a
    /// null intent, so it counts as not installed.
    /// </summary>
    public static bool IsAppInstalled(string bundleID)
    {
        if (string.IsNullOrEmpty(bundleID))
            return false; // no app ID specified, fail

        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try
        {
            // Any exception is only logged, which leaves launchIntent null and makes the result
            // false.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
        if (launchIntent == null)
            return false; // App not installed
        else
            return true; // App installed
    }
    #endregion

    public gameState getCurrentGameState() {
        return currentGameState;
    }

    /// <summary>
    /// Changes only the state. Unlike EndingGame, it leaves the pause button visible.
    /// </summary>
    public void setStateEnding() {
        currentGameState = gameState.endingGame;
    }
    
    #region unity_lyfecycle
    
    /// <summary>
    /// Autorotation is turned off in Awake, before Start runs LaunchGame.
    /// </summary>
    void Awake() {
        SetDevice();
    }

    void Start() {
        LaunchGame();
    }

    /// <summary>
    /// If the permission is already granted, the callback runs at once with true. Otherwise the
    /// plugin's success or failure callback later reports true or false.
    /// </summary>
    void RequestAndroidPermission(AndroidPermission permission, Action<bool> callback)
    {
        Debug.LogError("Getting permission " + permission);
        if (UniAndroidPermission.IsPermitted(permission))
        {
            Debug.LogError(permission + " is already permitted!!");
            callback(true);
            return;
        }

        UniAndroidPermission.RequestPremission(permission, () =>
            {
                Debug.LogError("Permisssion granted " + permission);
                callback(true);
            },
            () =>
            {
                Debug.LogError("Permisssion failed " + permission);
                callback(false);
            });
    }

    

    #endregion
    #region system

    /// <summary>
    /// Order matters: the pools start, obstacle data refreshes, AutoRecord turns off when Everyplay
    /// can't record, then SetStartSettings, the services and the splash run.
    /// </summary>
    void LaunchGame() {
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        roadObstaclesPool.StartPool("RoadObstaclesPool");
        sideDecoresPool.StartPool("SideDecoresPool");
        roadsPool.StartPool("RoadsPool");
        coinsPool.StartPool("CoinsPool");

        SaveManager.Instance.obstaclesSaver.Refresh();

        if (!Everyplay.IsSupported() || !Everyplay.IsRecordingSupported()) {
            SaveManager.playersDataSave.AutoRecord = false;
        }

        SetStartSettings();
        CEGSettingsScreen.Init();
        Statistics.Instance.Init();
        IAPManager.InitPurchases();
        cameraGenBounds.Launch();
        Instance.canvasGame.GetComponentInChildren<CGSplashJalnotia>().Launch();
        // Invoke looks the method up by its name string, so renaming SetAds would silently stop
        // ads from being set up.
        Invoke("SetAds", 1.5f);
    }
    
    public void SetAds() {
        AdManager.Instance.InitAds(AdsStarted, AdsFinished);
        AdManager.Instance.SetAds();
    }

    /// <summary>
    /// Mute(false) is called when an ad begins. When it ends, AdsFinished unmutes and resets
    /// orientation.
    /// </summary>
    void AdsStarted(object sender, EventArgs args) {
        audioController.Mute(false);
    }

    void AdsFinished(object sender, EventArgs args) {
        audioController.UnMute();
        OrientationRestore();
    }

    /// <summary>
    /// Setting timeScale to 0 also freezes Time.deltaTime and pending Invoke timers, such as the
    /// delayed recording start and restart.
    /// </summary>
    public void Pause()
    {
        vandDammeNode.Pause();
        roadGenerator.Pause();
        RecordingController.PauseVideoRecording();
        Time.timeScale = 0;
    }

    public void Resume()
    {
        vandDammeNode.Resume();
        roadGenerator.Resume();
        RecordingController.ResumeVideoRecording();
        Time.timeScale = 1;
    }

    /// <summary>
    /// Uses the device's local clock, not a network source.
    /// </summary>
    public void checkTime(IServerTime _delegate) {
        DateTime serverTime = DateTime.Now;
        _delegate.receivedServerTime(serverTime);
    }

    /// <summary>
    /// Converts the network time to local time before handing it to the delegate.
    /// </summary>
    private void checkTimeAsync(IServerTime _delegate)
    {
        DateTime serverTime = ServerTime.GetNetworkTime();
        DateTime serverTimeLocal = serverTime.ToLocalTime();
        _delegate.receivedServerTime(serverTimeLocal);
    }


    /*
     * Checks if the device is Retina/High resolution
     */
    public bool checkIfRetina() {
        // For example, a 326 dpi screen gives true. Unity reports 0 when the dpi is unknown, which
        // gives false.
        if (Screen.dpi > 250) {
            return true;
        }
        return false;
    }

    public bool checkIfIpad() {
        return false;
    }

    public void SetStartSettings() {
        // The key is read before it is written, so this whole run still counts as the first
        // launch.
        isFirstLaunchPassed = PlayerPrefs.GetInt("FirstLaunch", 0) == 1;
        
        Debug.Log( "Is firtst launch - " + PlayerPrefs.GetInt("FirstLaunch", 0));
        if(!isFirstLaunchPassed)
        {
            PlayerPrefs.SetInt("FirstLaunch", 1);
        }
        if(!isFirstLaunchPassed)
        {
            SaveManager.playersDataSave.AutoRecord = false;
        }

        Debug.Log("Sets Start Settings...");
        Application.targetFrameRate = 60;
        Debug.LogError("System memory size - " + SystemInfo.systemMemorySize);
        // systemMemorySize is in megabytes. Below 768 the game runs at 30 fps with no AA and one
        // screenshot buffer. Below 1536 it runs at 30 fps with no AA. Below 2560 it runs at 30 fps
        // with 2x AA. Above that it keeps 60 fps with 2x AA. For example, 2048 MB takes the third
        // branch. Shadow defaults are written only on the first launch, so a player's later choice
        // is kept.
        if(SystemInfo.systemMemorySize < 768)
        {
            if(!isFirstLaunchPassed)
            {
                SaveManager.playersDataSave.CastShadows = false;
                Instance.gameLight.shadows = LightShadows.None;
            }

            Application.targetFrameRate = 30;
            QualitySettings.antiAliasing = 0;
            screenCapture.ScreenShotsBufferCount = 1;
        }
        else if(SystemInfo.systemMemorySize < 768*2)
        {
            if (!isFirstLaunchPassed)
            {
                SaveManager.playersDataSave.CastShadows = false;
                Instance.gameLight.shadows = LightShadows.None;
            }

            Application.targetFrameRate = 30;
            QualitySettings.antiAliasing = 0;
        }
        else if (SystemInfo.systemMemorySize < 2560)
        {
            if (!isFirstLaunchPassed)
            {
                SaveManager.playersDataSave.CastShadows = true;
                Instance.gameLight.shadows = LightShadows.Soft;
            }
            Application.targetFrameRate = 30;
            QualitySettings.antiAliasing = 2;
        }
        else
        {
            if (!isFirstLaunchPassed)
            {
                SaveManager.playersDataSave.CastShadows = true;
                Instance.gameLight.shadows = LightShadows.Soft;
            }
            QualitySettings.antiAliasing = 2;
        }
        
        screenCapture.Init();
        // Saves the AutoRecord and CastShadows changes made above.
        SaveManager.Instance.playersData.SaveData();
    }

    bool isWeakDevice() {
        return false;
    }

    /// <summary>
    /// With all four flags off, auto-rotation can't turn the screen away from the orientation set
    /// in code.
    /// </summary>
    void SetDevice() {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
    }
    #endregion

    #region game_controller
    /// <summary>
    /// Sets up audio from the saved toggles and loads the current models. It then runs the first
    /// PreStartGame(false), and only after that turns on notifications and achievements.
    /// </summary>
    public void StartSplash() {
        Instance.audioController.Init(SaveManager.playersDataSave.MusicOn, SaveManager.playersDataSave.SoundOn);
        vanDamme.SetHeroModel();
        vanDamme.SetVehicleModel();

        PreStartGame(false);
        notificationManager.gameObject.SetActive(true);
        achievmentsManager.Init();
    }

    public void EndingGame() {
        currentGameState = gameState.endingGame;
        canvasGame.topPanel.HidePauseButton();
    }

    void CheckGoldModeNotificationDelayed() {
        notificationManager.CheckGoldModeRegisterNotification();
    }

    /// <summary>
    /// Every end stops recording and passes EndGame to each subsystem. Only a death end counts the
    /// game, scores tasks, and schedules the restart after 0.2 s and the ad after 1.2 s.
    /// </summary>
    public void EndGame(bool endFromDeath = false) {
        if (endFromDeath) {
            showHeroFromDeath = true;
        } else {
            showHeroFromDeath = false;
        }

        currentGameState = gameState.endGame;
        RecordingController.StopVideoRecording();

        vanDamme.vanDammeNodeController.EndGame();

        roadGenerator.EndGame();
        vanDamme.EndGame();
        touchController.EndGame();
        canvasGame.EndGame();

        achievmentsManager.EndGame();

        if (endFromDeath) {
            Instance.achievmentsManager.tasksManager.GameEnded();
            SaveManager.playersDataSave.gamesPlayed++;
            Instance.SessionGamesPlayed++;
            // A value of -1, stored on app pause, stops this counter from growing. That keeps it
            // below any non-negative GamesToPlayAfterLottery, so the rate panel can't open.
            if (SaveManager.playersDataSave.GamesPlayedAfterLottery >= 0)
            {
                SaveManager.playersDataSave.GamesPlayedAfterLottery++;
            }
            SaveManager.Instance.playersData.BeatTaskScore();

            // Calls the parameterless Restart, which goes through Instance to Restart(true).
            Invoke("Restart", 0.2f);
            AdManager.Instance.Invoke("onEnd", 1.2f);

            // isGoldMode is checked before it is cleared, so the gold-mode notification check
            // still runs for the game that just ended.
            if (SaveManager.playersDataSave.isGoldMode) {
                Invoke("CheckGoldModeNotificationDelayed", 2f);
            }

            SaveManager.playersDataSave.isGoldMode = false;
        }
        Instance.canvasGame.deathPhotoPanel.Hide(false);
    }

    /// <summary>
    /// If inGame is true, the hero's game is ended first and the next prestart counts as coming
    /// from death. If false, a fresh prestart runs without that ending step.
    /// </summary>
    public void Restart(bool inGame) {
        if (inGame) {
            currentGameState = gameState.endGame;

            vanDamme.EndGame();

            PreStartGame(true);
        } else {
            PreStartGame(false);
        }
    }

    void Restart() {
        Instance.Restart(true);
    }

    /// <summary>
    /// The parameter hides the field of the same name, so it is copied into this.fromDeath for
    /// PrestartMenu to read later.
    /// </summary>
    public void PreStartGame(bool fromDeath) {
        Resources.UnloadUnusedAssets();
        OrientationRestore();
        currentGameState = gameState.prestartGame;

        touchController.touchesEnabled = false;
        this.fromDeath = fromDeath;
        // Uses the showHeroFromDeath left by the last EndGame. Before any game has ended it is
        // false.
        moveCameraToHero = showHeroFromDeath && !roadGenerator.genTutorial();

        SaveManager.playersDataSave.ObstaclesLevelPassed = 0;
       
        vanDamme.DestroyHeroDecors();
        vanDamme.ResetVehicleModle();
        vanDamme.ResetHeroModel();

        vanDamme.SetDecors();

        canvasGame.PrestartGame();
        canvasGame.setPointsText(0);

        vanDamme.PreStartGame();
        vanDamme.vanDammeNodeController.PreStartGame();
        touchController.PreStartGame();
        vanDammeCamera.PrestartGame();
        roadGenerator.PreStartGame();

        Instance.audioController.CleanSources();

        // Applies the saved shadow choice again on every prestart, so changes made in settings
        // take effect.
        if (SaveManager.playersDataSave.CastShadows) {
            gameLight.shadows = LightShadows.Soft;
        } else {
            gameLight.shadows = LightShadows.None;
        }

        achievmentsManager.PrestartGame(SaveManager.playersDataSave.currentVehicle, SaveManager.playersDataSave.currentHero, SaveManager.playersDataSave.currentRoad);

        notificationManager.StartDelayed();

        Instance.canvasGame.deathPhotoPanel.gameObject.SetActive(false);

        // Only one item opens, in priority order. The rate panel opens if not yet rated, enough
        // games are played and it was shown fewer than 4 times. Otherwise the gift opens if there
        // is a reward. Otherwise the menu opens. For example, with 3 games played, a threshold of
        // 3 and RateUsCount 2, the rate panel opens.
        if (!SaveManager.playersDataSave.alreadyRated && 
            SaveManager.playersDataSave.GamesPlayedAfterLottery >= GamesToPlayAfterLottery &&
            PlayerPrefs.GetInt("RateUsCount", 0) < 4)
        {
            GameObject ratePanelPrefab = Resources.Load<GameObject>("RatePanel");
            // A new panel is created on each show and stored in canvasGame.ratePanel, which Update
            // checks before letting Escape quit.
            canvasGame.ratePanel = Instantiate(ratePanelPrefab).GetComponent<CGRatePanel>();
            canvasGame.SetChild(canvasGame.ratePanel.gameObject, true);
            canvasGame.ratePanel.Show();
        }
        else if (SaveManager.playersDataSave.GMGiftReward > 0)
        {
            canvasGame.giftController.Show(false);
        }
        else
        {
            if (fromDeath)
            {
                Statistics.SendEvent("GAME", "Start game", "Success", 0);
                // Coming from death gives a 1 s menu delay and 2.4 s for the character, which
                // PrestartMenu then lowers by one.
                PrestartMenu(1f, 2.4f);
            }
            else {
                PrestartMenu(1f, 1.4f);
            }
        }
    }

    /// <summary>
    /// Coming from death subtracts 1 s and a high score adds 1.1 s. For example, 2.4 becomes 1.4,
    /// then 2.5 with a high score.
    /// </summary>
    public void PrestartMenu(float addMenuDelay, float moveCharacterDelay) {
        if (fromDeath) {
            moveCharacterDelay--;
        }

        if (SaveManager.playersDataSave.isHighScore) {
            moveCharacterDelay += 1.1f;
        }

        vanDamme.MoveToScene(moveCameraToHero, moveCharacterDelay);
        canvasGame.ShowMenu(moveCameraToHero, fromDeath, addMenuDelay);
    }

    /// <summary>
    /// A middle state between the menu and play. Touches are unblocked and reset here, before
    /// StartGame runs.
    /// </summary>
    public void StartingGame() {
        currentGameState = gameState.startingGame;
        roadGenerator.StartingGame();
        vanDamme.StartingGame();
        touchController.UnBlockTouches();
        touchController.Reset();

    }

    /// <summary>
    /// Points reset on every start. The state becomes gameStarted, which turns on the Escape
    /// handling in Update.
    /// </summary>
    public void StartGame() {

        SaveManager.playersDataSave.LevelPoints = 0;
        currentGameState = gameState.gameStarted;

        vanDamme.StartGame();
        vanDammeCamera.StartGame();
        touchController.StartGame();

        roadGenerator.StartGame();
        canvasGame.StartGame();

        // Delayed in scaled time, so a pause in the first second also delays the start of
        // recording.
        Invoke("StartVideoRecording", 1.0f);

        if (Instance.canvasGame.tutorialHintsScreen != null) {
            Instance.canvasGame.tutorialHintsScreen.StartGame();
        }

        Instance.canvasGame.deathPhotoPanel.Hide(false);
        audioController.UnMute();
    }

    private void StartVideoRecording()
    {
        RecordingController.StartVideoRecording();
    }
    #endregion
    #region pause
    /// <summary>
    /// Focus loss and app pause can both fire for one event. The isPaused guard in Pause(bool)
    /// makes the second call do nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        Pause(!focus);
    }
    void OnApplicationPause(bool pauseStatus) {
        Pause(pauseStatus);
    }

    bool isPaused;
  
    /// <summary>
    /// The pause screen is shown only during play. Any pause stores -1 in the games-after-lottery
    /// counter and saves, then freezes the game.
    /// </summary>
    void Pause(bool pauseStatus) 
    {
        if (pauseStatus == isPaused)
            return;

        isPaused = pauseStatus;
        
        if (pauseStatus)
        {
            if (currentGameState == gameState.gameStarted)
            {
                canvasGame.pauseScreen.Show();
            }
            SaveManager.playersDataSave.GamesPlayedAfterLottery = -1;
            SaveManager.Instance.playersData.SaveData();
            Pause();
        }
        else
        {
            canvasGame.pauseScreen.ResumeGame();
            OrientationRestore();
        }
    }
    #endregion

    /// <summary>
    /// Measures how long the back key stays blocked after it is used.
    /// </summary>
    float unblockTimer;
    /// <summary>
    /// How long the block lasts: 0.2 s after opening the pause screen, 3.5 s after resuming.
    /// </summary>
    float unblockTimeTrigger;

    bool backBlocked;

    void Update()
    {
        if (currentGameState == gameState.gameStarted)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !backBlocked)
            {
                backBlocked = true;
                unblockTimer = 0;
                if (!canvasGame.pauseScreen.gameObject.activeSelf)
                {
                    unblockTimeTrigger = .2f;
                    // isPaused is cleared first so the duplicate guard in Pause(bool) doesn't skip
                    // this call.
                    isPaused = false;
                    Pause(true);
                }
                else
                {
                    canvasGame.pauseScreen.ResumeButtonPressed();
                    OrientationRestore();
                    unblockTimeTrigger = 3.5f;
                }
            }
        }
        if (backBlocked)
        {
            if (unblockTimer > unblockTimeTrigger)
            {
                backBlocked = false;
            }
            // While paused, timeScale is 0 and deltaTime would stay at 0, so the timer instead
            // adds 1/30 per frame. For example, a 0.2 s block clears after about seven or eight
            // frames.
            if (!isPaused)
            {
                unblockTimer += Time.deltaTime;
            }
            else
            {
                unblockTimer += 1.0f / 30;
            }
        }

        // Escape quits only from the prestart menu, and only when no splash, settings, gift or
        // active rate panel is open.
        if (currentGameState == gameState.prestartGame && 
            !canvasGame.splashScreen.contentGO.activeSelf && 
            canvasGame.settingsScreen == null &&
            !canvasGame.giftController.gameObject.activeSelf)
        {
            if (canvasGame.ratePanel == null || !canvasGame.ratePanel.isActiveAndEnabled)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.Quit();
                }
            }
        }
    }
}
