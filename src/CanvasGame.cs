/*
 * Coordinates the in-game canvas. It holds the sub-panels and drives them through the game phases
 * that GameController calls: ShowMenu and ShowPanels before a run, PrestartGame, StartGame, and
 * EndGame followed by HideMenu. Most transitions are staggered with Invoke delays that add up
 * camera movement, death and high-score waits. Achievement notifications are queued and shown one
 * at a time. The tutorial hints screen is loaded from Resources on demand and parented here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CanvasGame : MonoBehaviour
{
    public CGBottomPanel bottomPanel;
    public CGTopPanel topPanel;
    public CGPauseScreen pauseScreen;
    public CGSplashScreen splashScreen;
    public CGTutorialHintsScreen tutorialHintsScreen;
    public CGDaylyAchievmentNotify daylyAchievmentsCompleteScreen;
    public CGGiftController giftController;
    public CGProposalPanel adsCoinsScreen;
    public CGInfoPanelController infoPanelController;
    public CGWaitinPanel waitingPanel;
    public CGDeathPhoto deathPhotoPanel;
    public CGRatePanel ratePanel;
    public ModalController modalWindow;

   

    public float hideDelayTime = 0.2f;

  
    private VanDammCameraController heroCamera;

    private bool isTutorialPaused;
    private float currentHideDelayTime;
    private bool delayTimePassed;
    private bool isTouched;
    private bool fromDeath;
    private int currentStage;
    /// <summary>
    /// Pending achievement notifications; the first entry is shown whenever the notify screen
    /// becomes free.
    /// </summary>
    private List<AchievmentInfo> achievmentInfosNotify;
    public GameObject tapToPlayGO;

    public Animator bestScoreAnimation;
    public Animator levelScoreAnimation;

    [HideInInspector]
    public CEGSettingsScreen settingsScreen;

    /// <summary>
    /// Reads GameController.Instance, so that singleton must already exist when this canvas wakes.
    /// </summary>
    private void Awake()
    {
        modalWindow.Hide();
        achievmentInfosNotify = new List<AchievmentInfo>();
        heroCamera = GameController.Instance.vanDammeCamera;
        currentStage = -1;

    }

    /// <summary>
    /// True only for stages 0, 2, 4, 7, 10 and 12; the -1 set in Awake gives false.
    /// </summary>
    private bool shouldCheckTapState()
    {
        if (currentStage == 0 || 
            currentStage == 2 ||
            currentStage == 4 ||
            currentStage == 7 ||
            currentStage == 10 ||
            currentStage == 12)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Forwards the touch to the tutorial hints only while the tutorial is generated, the touch
    /// controller is enabled and a hints screen exists; always returns true.
    /// </summary>
    public bool onTouchDown()
    {
        isTouched = true;

        if (GameController.Instance.roadGenerator.genTutorial() && GameController.Instance.touchController.enabled && tutorialHintsScreen != null)
        {
            tutorialHintsScreen.onTouchedDown();
        }

        return true;
    }

    /// <summary>
    /// Relies on SwitchTutorial(true) having created tutorialHintsScreen, since there is no null
    /// check here.
    /// </summary>
    public bool onTouchUp()
    {
        isTouched = true;
        
        if (GameController.Instance.roadGenerator.genTutorial())
        {   
            tutorialHintsScreen.onTouchedUp();
        }

        return true;
    }

    public void setPointsText(int points)
    {
        topPanel.SetPointsText(points.ToString());
    }


    /// <summary>
    /// Score labels appear 1.5 s after a death, otherwise after 0.1 s; the best-score label stays
    /// hidden until a best score above zero exists.
    /// </summary>
    private void ShowScore()
    {
        float delay = 0.1f;

        if (fromDeath)
        {
            delay = 1.5f;
        }

        Invoke("ShowScoreDelayed", delay);

        if (SaveManager.playersDataSave.BestPoints > 0)
        {
            bestScoreAnimation.gameObject.SetActive(true);
            Invoke("ShowBestScoreDelayed", delay);
        } else
        {
            bestScoreAnimation.gameObject.SetActive(false);
        }
        
    }

    private void ShowBestScoreDelayed()
    {
        bestScoreAnimation.Play("bestScoreShow");
        topPanel.Invoke("UpdateBestScore", 0.1f);
    }

    private void ShowScoreDelayed()
    {
        levelScoreAnimation.Play("levelScoreShow");
        topPanel.Invoke("UpdateScore", 0.1f);
    }

    private void HideScore()
    {

        bestScoreAnimation.Play("bestScoreHide");

        levelScoreAnimation.Play("levelScoreHide");
    }

    private void ShowBottomPanel()
    {
        bottomPanel.Show();
    }
   

    /// <summary>
    /// Passing true only activates the label and leaves its alpha as it was. Passing false makes it
    /// transparent, then either schedules playTapToStartDelayed after animDelay or, when animDelay
    /// is negative, deactivates it at once.
    /// </summary>
    private void SetTapToStartActive(bool active,float animDelay)
    {
        Color resColor = tapToPlayGO.GetComponent<TextMeshProUGUI>().color;

        if (active)
        {
            tapToPlayGO.gameObject.SetActive(true);
        } else
        {
            tapToPlayGO.GetComponent<TextMeshProUGUI>().color = new Color(resColor.r, resColor.g, resColor.b, 0.0f);
            if (animDelay >= 0f)
            {
                Invoke("playTapToStartDelayed", animDelay);
            } else {
                tapToPlayGO.gameObject.SetActive(active);
            }
        }
        
    }

    /// <summary>
    /// Re-shows the label only if the game is still in prestart, but touches are re-enabled 0.5 s
    /// later in every case.
    /// </summary>
    private void playTapToStartDelayed()
    {
        if (GameController.Instance.getCurrentGameState() == gameState.prestartGame)
        {
            tapToPlayGO.gameObject.SetActive(true);
            tapToPlayGO.gameObject.GetComponent<Animator>().Play("ShowTapToStart");
        }
        Invoke("EnableTouches",0.5f);
    }

    /// <summary>
    /// Outside the tutorial, tap-to-start returns after 1.7 s, or 3.1 s after a death, and the
    /// ads-coins screen gets a delay 0.5 s shorter than the info panel. In the tutorial the label
    /// shows immediately and touches are enabled.
    /// </summary>
    public void ShowPanels()
    {
        if (!GameController.Instance.roadGenerator.genTutorial())
        {
            float animationDelay = 0.1f;

            if (fromDeath)
            {
                animationDelay = 1.5f;
            }

            SetTapToStartActive(false,1.6f+animationDelay);
            ShowScore();
            infoPanelController.Show(true,fromDeath,animationDelay);
            adsCoinsScreen.Show(true, fromDeath, animationDelay-0.5f);
        } else
        {
            bottomPanel.Hide();
            SetTapToStartActive(true, -1f);
            GameController.Instance.touchController.touchesEnabled = true;
            tapToPlayGO.GetComponent<Animator>().Play("TapToStart");

        }

        pauseScreen.Hide();

    }

    private void EnableTouches()
    {
        GameController.Instance.touchController.touchesEnabled = true;
    }

    /// <summary>
    /// In the tutorial the menu panels are left as they are; the tap-to-start label is hidden in
    /// both cases.
    /// </summary>
    public void StartGame()
    {
        isTutorialPaused = false;
        HideScore();
        topPanel.StartGame();

        if (!GameController.Instance.roadGenerator.genTutorial())
        {
            topPanel.Show(true);
            infoPanelController.Hide(true);
            adsCoinsScreen.Hide(true);
            bottomPanel.Hide();
        }
        SetTapToStartActive(false, -1f);
    }

    /// <summary>
    /// isHighScore set here adds 1.1 s to the next ShowMenu delay.
    /// </summary>
    public void EndGame()
    {
        if (SaveManager.playersDataSave.LevelPoints > SaveManager.playersDataSave.BestPoints)
        {
            SaveManager.playersDataSave.BestPoints = SaveManager.playersDataSave.LevelPoints;
            SaveManager.playersDataSave.isHighScore = true;
        } else
        {
            SaveManager.playersDataSave.isHighScore = false;
        }

        if (SaveManager.playersDataSave.ObstaclesLevelPassed > SaveManager.playersDataSave.BestObstaclesLevelPassed)
        {
            SaveManager.playersDataSave.BestObstaclesLevelPassed = SaveManager.playersDataSave.ObstaclesLevelPassed;
        }

        infoPanelController.Hide(false);
        adsCoinsScreen.Hide(false);

        // Both score labels are pushed to x = -2000 so the next show animations start off screen.
        bestScoreAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition =  new Vector2(-2000f, bestScoreAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        levelScoreAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2000f, levelScoreAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition.y);

        deathPhotoPanel.deathPhoto.localScale = Vector3.zero;

        // Saved before HideMenu so the updated best values persist.
        SaveManager.Instance.playersData.SaveData();
        HideMenu();
    }

    /// <summary>
    /// Each call with true instantiates a new copy of the TutorialScreen prefab.
    /// </summary>
    public void SwitchTutorial(bool isTutorialOn)
    {
        if (!isTutorialOn)
        {
            topPanel.Show(false);
        }
        else
        {
            
            // The prefab must carry a CGTutorialHintsScreen component, because the next line reads
            // it without a check.
            GameObject resourceGO = Resources.Load<GameObject>("TutorialScreen");
            tutorialHintsScreen = Instantiate(resourceGO).GetComponent<CGTutorialHintsScreen>();
            SetChild(tutorialHintsScreen.gameObject);
            tutorialHintsScreen.Show();
            bottomPanel.Hide();
            topPanel.Hide();
            tutorialHintsScreen.Init();
        }
    }

    /// <summary>
    /// Resets the child's local transform under this canvas. With setOffset, the zero offsets make
    /// the RectTransform fill its parent. The child must have a RectTransform.
    /// </summary>
    public void SetChild(GameObject childGO, bool setOffset = true)
    {
        childGO.transform.SetParent(gameObject.transform);
        childGO.transform.localEulerAngles = Vector3.zero;
        childGO.transform.localPosition = Vector3.zero;
        childGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        RectTransform rectTransform = childGO.GetComponent<RectTransform>();
        if (setOffset)
        {
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.offsetMin = Vector2.zero;
        }

        rectTransform.anchoredPosition3D = Vector3.zero;
    }

    public void HideMenu()
    {

        // Re-caches the camera in case it was not available when Awake ran.
        if (heroCamera == null)
        {
            heroCamera = GameController.Instance.vanDammeCamera;
        }

        SetTapToStartActive(false, -1f);
        bottomPanel.Hide();
        topPanel.Hide();
        pauseScreen.Hide();

        HideScore();
    }

    public void PrestartGame()
    {
        UpdateCoinsText();
        // Uses heroCamera cached in Awake or HideMenu.
        heroCamera.Show();
        ShowBottomPanel();
        topPanel.PrestartGame();
    }

    /// <summary>
    /// Panel delay is 0.1 s, or 0.4 s when moving to the hero camera, plus addDelay plus 1.1 s
    /// after a high score. For example, true, 0.5 and a high score give 2.0 s. The death photo
    /// comes at 0.5 s plus addDelay.
    /// </summary>
    public void ShowMenu(bool moveToHeroCamera, bool fromDeath, float addDelay)
    {
        this.fromDeath = fromDeath;

        float addDelayCamera = 0.1f;

        if (moveToHeroCamera)
        {
            addDelayCamera = 0.4f;
        }

        float addDelayFromHighScore = 0f;

        if (SaveManager.playersDataSave.isHighScore)
        {
            addDelayFromHighScore += 1.1f;
        }

        Invoke("ShowPanels", addDelayCamera + addDelay + addDelayFromHighScore);

        if (fromDeath)
        {
            GameController.Instance.canvasGame.ShowDeathPhoto(0.5f + addDelay);
        }
    }


    public void ShowDeathPhoto(float delay)
    {
        Invoke("ShowDeathPhotoDelayed", delay);
    }

    private void ShowDeathPhotoDelayed()
    {
        deathPhotoPanel.Show();
    }


    /// <summary>
    /// Adds count to the saved total without a range check and saves immediately.
    /// </summary>
    public void AddCoins(int count)
    {
        SaveManager.playersDataSave.CoinsCount += count;
        UpdateCoinsText();
        SaveManager.Instance.playersData.SaveData();
        
    }

    private void UpdateCoinsText()
    {
        topPanel.UpdateCoins(SaveManager.playersDataSave.CoinsCount);
    }

    private void changeHeroShop()
    {
        bottomPanel.ShopHeroesButtonPressed();
    }

    private void changeVehicleShop()
    {
        bottomPanel.ShopVehiclesButtonPressed();
    }

  

    /// <summary>
    /// Called when a notification finishes, to show the next queued one.
    /// </summary>
    public void achievmentNotifyAnimationFinished()
    {
        if (achievmentInfosNotify.Count > 0)
        {
            showNotify(achievmentInfosNotify[0]);
        }
    }

    private void showNotify(AchievmentInfo theInfo)
    {
        daylyAchievmentsCompleteScreen.Show(this, theInfo);
        // Removes the first matching entry, so a duplicate added twice is shown twice.
        achievmentInfosNotify.Remove(theInfo);
    }

    /// <summary>
    /// Always queues first; it is shown at once only when the notify screen is not busy, and
    /// showNotify then dequeues it.
    /// </summary>
    public void achievmentInfoCompleted(AchievmentInfo theInfo)
    {
        achievmentInfosNotify.Add(theInfo);

        if (!daylyAchievmentsCompleteScreen.IsBusy())
        {
            showNotify(theInfo);
        }
    }

    /// <summary>
    /// Deactivates and reactivates the top panel and any visible quote text so that their enable
    /// logic runs again.
    /// </summary>
    public void RefreshGameView()
    {
        topPanel.gameObject.SetActive(false);
        topPanel.gameObject.SetActive(true);
        infoPanelController.Refresh();
        adsCoinsScreen.Refresh();
        if (GameController.Instance.vandDammeNode.quotesController.quotesText.gameObject.activeSelf)
        {
            GameController.Instance.vandDammeNode.quotesController.quotesText.gameObject.SetActive(false);
            GameController.Instance.vandDammeNode.quotesController.quotesText.gameObject.SetActive(true);
        }

    }
}
