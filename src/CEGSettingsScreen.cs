using UnityEngine;
using I2.Loc;

/// <summary>
/// Settings screen from the Resources prefab "SettingsScreen". Every change is saved at once; the
/// screen destroys itself on close, which clears CanvasGame.settingsScreen.
/// </summary>
public class CEGSettingsScreen : MonoBehaviour
{
    // Each mark is active while its setting is on.
    public GameObject musicOnMark;
    public GameObject soundOnMark;
    public GameObject shadowsOnMark;
    public GameObject autoRecordOnMark;

    /// <summary>
    /// Applies the saved language at launch; music and sound are applied by GameController.StartSplash
    /// and shadows by PreStartGame.
    /// </summary>
    public static void Init()
    {
        string language = SaveManager.playersDataSave.Language;
        if (!string.IsNullOrEmpty(language) && LocalizationManager.HasLanguage(language, true, true))
        {
            LocalizationManager.CurrentLanguage = language;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateMarks();
    }

    private void UpdateMarks()
    {
        musicOnMark.SetActive(SaveManager.playersDataSave.MusicOn);
        soundOnMark.SetActive(SaveManager.playersDataSave.SoundOn);
        shadowsOnMark.SetActive(SaveManager.playersDataSave.CastShadows);
        autoRecordOnMark.SetActive(SaveManager.playersDataSave.AutoRecord);
    }

    private void SaveSettings()
    {
        SaveManager.Instance.playersData.SaveData();
        UpdateMarks();
    }

    public void MusicButtonPressed()
    {
        AudioController audio = GameController.Instance.audioController;
        if (audio.isMusicOn())
        {
            audio.TurnOffMusic();
        }
        else
        {
            audio.TurnOnMusic();
        }
        SaveManager.playersDataSave.MusicOn = audio.isMusicOn();
        SaveSettings();
    }

    public void SoundButtonPressed()
    {
        AudioController audio = GameController.Instance.audioController;
        if (audio.isSoundOn())
        {
            audio.TurnOffSounds();
        }
        else
        {
            audio.TurnOnSounds();
        }
        SaveManager.playersDataSave.SoundOn = audio.isSoundOn();
        SaveSettings();
    }

    public void ShadowsButtonPressed()
    {
        SaveManager.playersDataSave.CastShadows = !SaveManager.playersDataSave.CastShadows;
        GameController.Instance.gameLight.shadows = SaveManager.playersDataSave.CastShadows ? LightShadows.Soft : LightShadows.None;
        SaveSettings();
    }

    public void AutoRecordButtonPressed()
    {
        SaveManager.playersDataSave.AutoRecord = !SaveManager.playersDataSave.AutoRecord;
        SaveSettings();
    }

    /// <summary>
    /// Bound with the SetLanguage component of the pressed language button.
    /// </summary>
    public void LanguageButtonPressed(SetLanguage language)
    {
        language.ApplyLanguage();
        SaveManager.playersDataSave.Language = language._Language;
        SaveSettings();
        GameController.Instance.canvasGame.RefreshGameView();
    }

    public void AchievmentsButtonPressed()
    {
        GameController.Instance.achievmentsManager.ShowAchievments();
    }

    public void LeaderboardButtonPressed()
    {
        GameController.Instance.achievmentsManager.ShowBestScore();
    }

    public void TutorialButtonPressed()
    {
        Close();
        GameController.Instance.roadGenerator.ShowTutorial();
    }

    public void CloseButtonPressed()
    {
        Close();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the Escape that closes the screen does not
    /// also quit the game.
    /// </summary>
    private void Close()
    {
        Destroy(gameObject);
    }
}
