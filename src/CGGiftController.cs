/*
 * Runs a timed gift reward, from deciding when a gift is due to showing it and paying it out.
 * Interval and reward tables are inspector lists that RefreshData can overwrite from remote save
 * data, and both are indexed by the saved giftPeriods counter, clamped to their last entry.
 * checkNewGift sets GMGiftReward to 1 once the current interval has elapsed. Show prepares the
 * popup and fixes the coin amount for the current period. OnGetGift then clears the flag, advances
 * the period through RewardData and chains timed Invoke calls: box opening, coin burst, Hide and
 * finally a notification check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CGGiftController : MonoBehaviour
{
    
    public Animation giftIdle;

    /// <summary>
    /// Coin amount chosen in Show from the period that is current before RewardData advances it,
    /// then displayed by GenCoinsDelayed.
    /// </summary>
    private int coinsCount;

    public ParticleSystem openParticles;
    public ParticleSystem ribonParticles;

    /// <summary>
    /// Minutes to wait before each successive gift; the last entry repeats for every later period.
    /// </summary>
    public List<int> GiftShowMinutes;
    public List<int> GiftShowCoins;

    private System.DateTime startGiftTime;

    private int giftDays;
    private bool isGift;

    public Animation backShine;

    public Button giftGetButton;
    public Button giftBigButton;
    public AudioClip showGift;

    public Animator showCoinsAmount;
    public TextMeshProUGUI coinsAmount;
    /// <summary>
    /// True when the popup was not opened from a notification, so hiding it also returns the game
    /// to the prestart menu.
    /// </summary>
    private bool shouldPrestart;

    

    private Animator _theAnimation;
    private Animator theAnimation
    {
        get
        {
            if (_theAnimation == null)
            {
                _theAnimation = GetComponent<Animator>();
            }
            return _theAnimation;
        }
    }

    private bool isGiftTaken;

    /// <summary>
    /// Overwrites only indices present in both lists, so list lengths never change; with four
    /// inspector minutes and two saved intervals, only the first two are replaced.
    /// </summary>
    public void RefreshData()
    {
        for(int i = 0; i < GiftShowMinutes.Count; ++i)
        {
            if (i < SaveManager.fuseDataSave.GiftIntervals.Count)
            {
                GiftShowMinutes[i] = SaveManager.fuseDataSave.GiftIntervals[i];
            }
        }
        for (int i = 0; i < GiftShowCoins.Count; ++i)
        {
            if (i < SaveManager.fuseDataSave.GiftRewards.Count)
            {
                GiftShowCoins[i] = SaveManager.fuseDataSave.GiftRewards[i];
            }
        }

    }

    /// <summary>
    /// Returns early while the object is still active, so HideGO must run before the popup can be
    /// shown again.
    /// </summary>
    public void Show( bool fromNotification)
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        shouldPrestart = !fromNotification;
        showCoinsAmount.gameObject.SetActive(false);
        RefreshData();
        giftGetButton.gameObject.SetActive(true);
        giftBigButton.interactable = true;
        giftGetButton.interactable = true;
        gameObject.SetActive(true);
        isGiftTaken = false;
        // Requires GiftShowCoins to be non-empty. With coins [10, 20, 50] and giftPeriods 5, the
        // index falls past the end and the last value, 50, is used.
        int currentPeriodCoins = GiftShowCoins[GiftShowCoins.Count - 1];
        if (SaveManager.playersDataSave.giftPeriods < GiftShowCoins.Count)
        {
            currentPeriodCoins = GiftShowCoins[SaveManager.playersDataSave.giftPeriods];
        }
        coinsCount = currentPeriodCoins;
        giftIdle.Play("BoxIdle");
        theAnimation.Play("ShowGift");
        backShine.Play("SunBackIdle");
    }

    public void Hide()
    {
        // The notification check runs 1.2 s after the hide animation starts.
        Invoke("CheckNotificationDelayed", 1.2f);
        theAnimation.Play("HideGift");
        if (shouldPrestart)
            GameController.Instance.PrestartMenu(0f, 1.4f);
    }

    private void CheckNotificationDelayed()
    {
        GameController.Instance.notificationManager.CheckGiftRegisterNotification();
    }

    public void HideGO()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The isGiftTaken guard makes repeated taps while the popup is open a no-op. Timeline: open
    /// particles and reward now, box opening at 0.5 s, coins at 1.35 s, Hide at 2.9 s.
    /// </summary>
    public void OnGetGift()
    {
        if (isGiftTaken)
        {
            return;
        }
        giftBigButton.interactable = false;
        giftGetButton.interactable = false;
        giftGetButton.gameObject.SetActive(false);
        isGiftTaken = true;
        GameController.Instance.audioController.playAudio(null, showGift, true);
        
        Invoke("Hide",2.9f);
        // Clears the pending-gift flag that checkNewGift sets to 1.
        SaveManager.playersDataSave.GMGiftReward = -1;
        SaveManager.Instance.playersData.SaveData();
        Invoke("ribbonParticlesDelayed", 0.5f);
        openParticles.Play();

        // Advances the period after coinsCount was already fixed in Show, so the displayed reward
        // belongs to the period just finished.
        RewardData();
    }


    private void ribbonParticlesDelayed()
    {
        backShine.Play("SunBackHide");
        // Counted from this call, so coins appear 0.85 s after the box starts opening.
        Invoke("GenCoinsDelayed", 0.85f);
        giftIdle.Play("BoxOpen");
        ribonParticles.Play();

    }

    private void GenCoinsDelayed()
    {
        

        showCoinsAmount.gameObject.SetActive(true);
        coinsAmount.text = coinsCount.ToString();
        showCoinsAmount.Play("ShowCoinsReward");
        // Coins spawn 0.2 units right of and 2 units above the gift box.
        CoinGenerator.Instance.GenerateCoin(new Vector3(giftIdle.gameObject.transform.position.x + 0.2f, giftIdle.gameObject.transform.position.y + 2, giftIdle.gameObject.transform.position.z), coinsCount, false, true);
    }

    private void saveDate()
    {
        SaveManager.Instance.playersData.SaveData();
    }

    public void checkNewGift()
    {

        // During the tutorial the interval clock is only restarted, so no gift can build up while
        // it runs.
        if (GameController.Instance.roadGenerator.genTutorial()) {

            SaveManager.playersDataSave.lastIntervalTimestamp = GameTimer.getTimeStamp();
            SaveManager.Instance.playersData.SaveData();
            return;
        }

        int currentTimstamp = GameTimer.getTimeStamp();
        // Periods are in minutes and compared against timestamps in seconds, hence the factor of
        // 60.
        int currentPeriod = GiftShowMinutes[GiftShowMinutes.Count - 1];
        if (SaveManager.playersDataSave.giftPeriods < GiftShowMinutes.Count)
        {
            currentPeriod = GiftShowMinutes[SaveManager.playersDataSave.giftPeriods];
        }

        bool canGetFromStart = false;
        if (SaveManager.playersDataSave.gamesPlayed >= 1)
        {
            canGetFromStart = true;
            SaveManager.Instance.playersData.SaveData();
        }


        // The first gift (giftPeriods 0) needs only one game played; later ones need the interval
        // to pass. With minutes [0, 30, 60] and giftPeriods 1, 1800 seconds must elapse since
        // lastIntervalTimestamp.
        if (((currentTimstamp - SaveManager.playersDataSave.lastIntervalTimestamp >= currentPeriod * 60) && SaveManager.playersDataSave.giftPeriods > 0) || (canGetFromStart && SaveManager.playersDataSave.giftPeriods == 0))

        {
           
            if (!GameController.Instance.roadGenerator.genTutorial())
            {
                SaveManager.playersDataSave.GMGiftReward = 1;
            }
           
            SaveManager.Instance.playersData.SaveData();
        }
    }

    /// <summary>
    /// Clamped against GiftShowMinutes.Count: with three entries, giftPeriods 2 becomes 3 and is
    /// pulled back to 2, so the last interval repeats.
    /// </summary>
    public void RewardData()
    {
        SaveManager.playersDataSave.giftPeriods += 1;
        if (SaveManager.playersDataSave.giftPeriods >= GiftShowMinutes.Count)
        {
            SaveManager.playersDataSave.giftPeriods = GiftShowMinutes.Count - 1;
        }
        SaveManager.playersDataSave.lastIntervalTimestamp = GameTimer.getTimeStamp();
        saveDate();

    }
    
    /// <summary>
    /// Seconds until the next gift, raised to at least the configured minimum. With minimum 60,
    /// last 1000 and period 10 (due at 1600): now 1580 gives 20, raised to 60; now 1700 gives -100,
    /// which becomes 120.
    /// </summary>
    public float GetNotificationFireInterval()
    {
        int currentPeriod = GiftShowMinutes[GiftShowMinutes.Count - 1];
        if (SaveManager.playersDataSave.giftPeriods < GiftShowMinutes.Count)
        {
            currentPeriod = GiftShowMinutes[SaveManager.playersDataSave.giftPeriods];
        }
        int timeNow = GameTimer.getTimeStamp();
        int delaySeconds = SaveManager.playersDataSave.lastIntervalTimestamp + currentPeriod * 60 - timeNow;
        if (delaySeconds < SaveManager.fuseDataSave.NotificationFireMinSeconds)
        {
            if (delaySeconds > 0)
            {
                delaySeconds = SaveManager.fuseDataSave.NotificationFireMinSeconds;
            }
            else
            {
                delaySeconds = SaveManager.fuseDataSave.NotificationFireMinSeconds * 2;
            }
        }
        return delaySeconds;
    }

   
}
