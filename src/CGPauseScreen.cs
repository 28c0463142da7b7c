/*
 * A pause overlay that shows the current mission's title, progress and reward. Show does nothing
 * while genTutorial() returns true. The resume button starts a 3-2-1 countdown timed in real
 * seconds, then resumes the game through GameController, hides the overlay and fades the music
 * back in.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using TMPro;

public class CGPauseScreen : MonoBehaviour {

    public TextMeshProUGUI resumeCounter;
    public Button resumeButton;
    
    public AudioClip resumeSound;
    

    public TextMeshProUGUI missionTitle;
    public TextMeshProUGUI completedValue;
    public TextMeshProUGUI totalValue;
    public TextMeshProUGUI rewardValue;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (GameController.Instance.roadGenerator.genTutorial())
            return;

        // Stops sounds and any countdown still running, so reopening the overlay always starts
        // from the resume button.
        Reset();

        gameObject.SetActive(true);

        resumeCounter.gameObject.SetActive(false);
        resumeButton.gameObject.SetActive(true);

        GameController.Instance.audioController.FadeOutMusic();

        TaskInfo currentTask = GameController.Instance.achievmentsManager.tasksManager.GetCurrentTask();
        missionTitle.text = GameController.Instance.achievmentsManager.tasksManager.getCurrentTaskStrings();

        rewardValue.text = GameController.Instance.achievmentsManager.tasksManager.GetRewardAmount().ToString();
        completedValue.text = currentTask.currentValue.ToString();
        totalValue.text = currentTask.totalValue.ToString();
    }
    
    public void ResumeGame()
    {
        // Resumes directly only when the overlay is inactive. While it is visible, resuming goes
        // through the countdown.
        if (gameObject.activeSelf == false)
            GameController.Instance.Resume();
    }
    
    public void ResumeButtonPressed()
    {
        resumeButton.gameObject.SetActive(false);
        resumeCounter.gameObject.SetActive(false);

        StartCoroutine(Resume());
    }
    
    /// <summary>
    /// Each digit shows for 0.5 s with 0.2 s gaps, which adds up to 0.2 + 3 × (0.5 + 0.2) = 2.3 s
    /// of real time before the game resumes.
    /// </summary>
    IEnumerator Resume()
    {
        resumeCounter.gameObject.SetActive(false);
        yield return StartCoroutine(WaitForRealTime(0.2f));
        GameController.Instance.audioController.playAudio(null, resumeSound, true);
        resumeCounter.text = "3"; 
        resumeCounter.gameObject.SetActive(true);
        yield return StartCoroutine(WaitForRealTime(0.5f));
        resumeCounter.gameObject.SetActive(false);
        yield return StartCoroutine(WaitForRealTime(0.2f));
        resumeCounter.text = "2"; 
        resumeCounter.gameObject.SetActive(true);
        yield return StartCoroutine(WaitForRealTime(0.5f));
        resumeCounter.gameObject.SetActive(false);
        yield return StartCoroutine(WaitForRealTime(0.2f));
        resumeCounter.text = "1"; 
        resumeCounter.gameObject.SetActive(true);
        yield return StartCoroutine(WaitForRealTime(0.5f));
        resumeCounter.gameObject.SetActive(false);

        yield return StartCoroutine(WaitForRealTime(0.2f));

        GameController.Instance.Resume();
        Hide();
        GameController.Instance.audioController.FadeInMusic();
    }
    
    /// <summary>
    /// Uses realtimeSinceStartup, which ignores Time.timeScale. The outer loop runs once because of
    /// the break, and each yield return 0 waits one frame.
    /// </summary>
    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }
    
    void Reset()
    {
        GameController.Instance.audioController.stopSound(null);
        // Halts a countdown in progress, so it cannot resume the game after the overlay has been
        // reset.
        StopAllCoroutines();

        resumeCounter.gameObject.SetActive(false);
        resumeButton.gameObject.SetActive(true);
    }
}
