/*
 * Drives the top bar of the game UI, showing one set of controls before play starts and another
 * while it runs, and copying score, best score, distance and coin counts from
 * SaveManager.playersDataSave into its text labels. Awake caches the canvas and two Animation
 * components, so it must run before SetCoins or UpdateCoins play them. Show resets the coin icons,
 * optionally calls SetCoins, then refreshes every label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CGTopPanel : MonoBehaviour
{
    public TextMeshProUGUI scoreText, distanceTextDigit, coinsDigitText;
    public Image coinImage;
    public Transform coinGoldModePanel;
    public Button pauseButton, settingsButton;
    public TextMeshProUGUI versionText;
    public TextMeshProUGUI betstScoreDigit;
    public TextMeshProUGUI scoreDigit;
    public Image recImage;
    private CanvasGame canvasGame;
    private Animation coinsGoldMode;
    private Animation coinPickUpAnimation;

    public AudioClip goldModeSetSound;

    void Awake()
    {
        canvasGame = GameController.Instance.canvasGame;
        coinPickUpAnimation = coinImage.gameObject.GetComponent<Animation>();
        coinsGoldMode = coinGoldModePanel.gameObject.GetComponent<Animation>();
    }

    /// <summary>
    /// The settings button always takes the opposite state of the pause button and distance label,
    /// so before play only settings shows and during play only pause and distance do.
    /// </summary>
    void setElementsEnabled(bool isEnabled)
    {
        pauseButton.gameObject.SetActive(isEnabled);
        settingsButton.gameObject.SetActive(!isEnabled);
        distanceTextDigit.gameObject.SetActive(isEnabled);
    }

    public void PrestartGame()
    {
        recImage.gameObject.SetActive(false);
        setElementsEnabled(false);
    }

    public void StartGame()
    {
        setElementsEnabled(true);
        SetPointsText(SaveManager.playersDataSave.LevelPoints.ToString());
        // The GameObject and the Image component both follow AutoRecord, so the record icon shows
        // only when AutoRecord is true.
        recImage.gameObject.SetActive(SaveManager.playersDataSave.AutoRecord);
        recImage.enabled = SaveManager.playersDataSave.AutoRecord;
    }

    public void SetCoins()
    {
        coinImage.gameObject.SetActive(!SaveManager.playersDataSave.isGoldMode);
        coinGoldModePanel.gameObject.SetActive(SaveManager.playersDataSave.isGoldMode);
        
        if (SaveManager.playersDataSave.isGoldMode)
        {
            coinsGoldMode.Play();
            // The plain coin icon is hidden in gold mode, but its position still places the coin
            // VFX.
            CoinGenerator.Instance.addCoinsVFX.transform.position =
            coinImage.gameObject.transform.position;
            CoinGenerator.Instance.addCoinsVFX.Play();

            GameController.Instance.audioController.playAudio(null, goldModeSetSound, true);
        }
    }

    public void BestScoreYellow()
    {
        // Reaches this panel through GameController's canvas rather than this instance; nothing in
        // this class sets the colours back.
        GameController.Instance.canvasGame.topPanel.distanceTextDigit.color = Color.yellow;
        GameController.Instance.canvasGame.topPanel.scoreText.color = Color.yellow;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        coinsDigitText.gameObject.SetActive(false);
        coinImage.gameObject.SetActive(false);
    }

    public void Show(bool isStartGame)
    {
        gameObject.SetActive(true);
        coinsDigitText.gameObject.SetActive(true);
        coinGoldModePanel.gameObject.SetActive(false);
        coinImage.gameObject.SetActive(true);

        if (isStartGame)
        {
            SetCoins();
        }
        UpdateBestScore();
        UpdateScore();
        UpdateCoins(SaveManager.playersDataSave.CoinsCount);
    }

    public void UpdateBestScore()
    {
        betstScoreDigit.text = SaveManager.playersDataSave.BestPoints.ToString();
    }

    public void UpdateScore()
    {
        scoreDigit.text = SaveManager.playersDataSave.LevelPoints.ToString();
    }

    public void PauseButtonPressed()
    {
        canvasGame.pauseScreen.Show();
        GameController.Instance.Pause();
    }

    public void CoinsAddButtonPressed()
    {
        // Copies the saved coin count without playing the pick-up animation, unlike UpdateCoins.
        coinsDigitText.text = SaveManager.playersDataSave.CoinsCount.ToString();
    }

    public void SettingsButtonPressed()
    {
        // Each press loads and instantiates a new copy of the prefab and replaces the reference
        // held in canvasGame.settingsScreen.
        GameObject settingsScreenPrefab = Resources.Load<GameObject>("SettingsScreen");
        canvasGame.settingsScreen = Instantiate(settingsScreenPrefab).GetComponent<CEGSettingsScreen>();
        GameController.Instance.canvasGame.SetChild(canvasGame.settingsScreen.gameObject, true);
        canvasGame.settingsScreen.Show();
    }

    public void SetPointsText(string distance)
    {
        // Needs an Animation component with a clip named "ScoreUp" on the distance label; the clip
        // starts before the new text is set.
        distanceTextDigit.GetComponent<Animation>().Play("ScoreUp");
        distanceTextDigit.text = distance;
    }

    public void UpdateCoins(int count)
    {
        coinsDigitText.text = count.ToString();
        // Plays on every call, including the refresh inside Show.
        coinPickUpAnimation.Play();
    }

    public void HidePauseButton()
    {
        pauseButton.gameObject.SetActive(false);
    }
}
