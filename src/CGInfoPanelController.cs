/*
 * Shows the current task from tasksManager (its text, progress and reward) and runs the flow for
 * claiming that reward. Show either fills the fields at once or schedules ShowAnimation after a
 * delay; ShowAnimation plays a show clip and fills the fields 0.1 s later. Pressing the reward
 * button grants coins through CoinGenerator, fetches a new task and disables touches. One second
 * later RewardMission plays the hide clip, and FinishHideAnimation then reshows the panel with the
 * new task and re-enables touches. After Hide, isHiden stops later calls from replaying show
 * clips.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CGInfoPanelController : MonoBehaviour {

    public TextMeshProUGUI taskString;
    public TextMeshProUGUI currentValueString;
    public TextMeshProUGUI totalValueString;
    public TextMeshProUGUI rewardAmountString;

    public Animator rewardButton;
    public Button backButton;
    public int needMissionPassNumber;
    public heroType missionPassedHero;

    public RectTransform flashPanel;
    public Animator flashButtonAnimator;
    public AudioClip showButton;

    /// <summary>
    /// Set by RewardMission and cleared by Show and FinishHideAnimation, so only a hide that
    /// follows a reward leads to reshowing the panel.
    /// </summary>
    bool showNewTask = false; 
    bool shouldWarn;

    public Animator topFlash;
    public Animator bottomFlash;

    /// <summary>
    /// Set by Hide and cleared by Show. While it is set, Refresh, ShowAnimation and
    /// FinishHideAnimation still run but skip their show clips.
    /// </summary>
    bool isHiden;
    
    /// <summary>
    /// Blocks repeated reward presses until UpdateInfos shows the next task and clears it.
    /// </summary>
    bool inAction = false;

    public void Show(bool shouldAnimate, bool shouldWarn, float delay)
    {
        isHiden = false;

        gameObject.SetActive(true);

        if (shouldAnimate)
			Invoke ("ShowAnimation", delay);
		else
			UpdateInfos ();
		
        // ShowAnimation runs later through Invoke, so it reads this value even though it is
        // assigned after scheduling.
        this.shouldWarn = shouldWarn;
        showNewTask = false;
    }

    public void Refresh()
    {
        // Turning the object off and on restarts it, and playing TasksPanelShow at normalized time
        // 1 jumps straight to the clip's last frame.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        
        if (isHiden)
            return;

        gameObject.GetComponent<Animator>().Play("TasksPanelShow", 0, 1);
    }

    public void ShowAnimation()
    {
        // Scheduled before the isHiden check, so the fields update even when no clip plays.
        Invoke("UpdateInfos", 0.1f);

        if (isHiden)
            return;

        // The warning variant plays only when the caller asked for it and the task is already
        // complete.
        if (shouldWarn && GameController.Instance.achievmentsManager.tasksManager.isTaskCompleted())
            gameObject.GetComponent<Animator>().Play("TasksPanelShow");
        else
            gameObject.GetComponent<Animator>().Play("TasksPanelShowNotWarn");
    }

    void FlashButtonDelayed()
    {
        if (GameController.Instance.achievmentsManager.tasksManager.isTaskCompleted())
            flashButtonAnimator.SetInteger("State", 1);
        else
            flashButtonAnimator.SetInteger("State", 0);
    }

    void UpdateInfos()
    {
        TaskInfo currentTask = GameController.Instance.achievmentsManager.tasksManager.GetCurrentTask();
        taskString.text = GameController.Instance.achievmentsManager.tasksManager.getCurrentTaskStrings();
        rewardAmountString.text = GameController.Instance.achievmentsManager.tasksManager.GetRewardAmount().ToString();
        currentValueString.text = currentTask.currentValue.ToString();
        totalValueString.text = currentTask.totalValue.ToString();

        // A completed task shows the flashes and reward button and lets the player use the back
        // button; otherwise the back button is disabled.
        if (GameController.Instance.achievmentsManager.tasksManager.isTaskCompleted())
        {
            topFlash.gameObject.SetActive(true);
            bottomFlash.gameObject.SetActive(true);
            rewardButton.gameObject.SetActive(true);

            backButton.interactable = true;
        }
        else
        {
            backButton.interactable = false;
            rewardButton.gameObject.SetActive(false);
            topFlash.gameObject.SetActive(false);
            bottomFlash.gameObject.SetActive(false);
        }

        inAction = false;
    }

    public void Hide(bool shouldAnimate)
    {
        isHiden = true;

        // Drops any pending ShowAnimation, UpdateInfos or RewardMission, so a hidden panel does
        // not animate later.
        CancelInvoke();
        
        // Moves the panel to x = -1500 and keeps its y position.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        
        if (!shouldAnimate)
            gameObject.SetActive(false);
        else
            gameObject.GetComponent<Animator>().Play("TasksPanelHide");
    }

    public void buttonActionPressed()
    {
        if (!rewardButton.gameObject.activeSelf)
            return;

        if (inAction)
            return;

        inAction = true;

        flashButtonAnimator.SetInteger("State", 0);

        Statistics.SendEvent("MISSIONS", "Comlete task", GameController.Instance.achievmentsManager.tasksManager.getCurrentTaskStrings(), 0);

        // The value returned here is used as the coin amount granted below.
        int amount = GameController.Instance.achievmentsManager.tasksManager.getNewTask();

        // For example, a reward of 30 with 75 coins saved gives 105, which is at least 100, so
        // lottery mode is switched on if there are enough items.
        if ((amount + SaveManager.playersDataSave.CoinsCount >= 100) && (GameController.Instance.canvasGame.adsCoinsScreen.isEnoghItems()))
        {
            GameController.Instance.canvasGame.adsCoinsScreen.ChangeToLotteryMode();
        }
          
        CoinGenerator.Instance.GenerateCoin(rewardButton.gameObject.transform.position, amount, true, true);
        
        Invoke("RewardMission", 1);

        // Touches stay disabled until FinishHideAnimation runs after the hide clip.
        GameController.Instance.touchController.touchesEnabled = false;
    }

    public void RewardMission()
    {
        gameObject.GetComponent<Animator>().Play("TasksPanelHide");
        showNewTask = true;

        Debug.Log("missionsPassed = " + GameController.Instance.achievmentsManager.tasksManager.missionsPassed);

        // The button's visibility and its PressMe state follow whether the newly fetched task is
        // already complete.
        rewardButton.gameObject.SetActive(GameController.Instance.achievmentsManager.tasksManager.isTaskCompleted());
        rewardButton.SetBool("PressMe", GameController.Instance.achievmentsManager.tasksManager.isTaskCompleted());
    }

    public void FinishHideAnimation()
    {
        if(showNewTask)
        {
            if (!isHiden)
                gameObject.GetComponent<Animator>().Play("TasksPanelShowNotWarn");
            
            UpdateInfos();
        }

        showNewTask = false;

        GameController.Instance.touchController.touchesEnabled = true;
    }

    public void ShowFinished()
    {
        FlashButtonDelayed();
    }

    public void PlayFlashAudio()
    {
        GameController.Instance.audioController.playAudio(gameObject, showButton, true);
    }
}
