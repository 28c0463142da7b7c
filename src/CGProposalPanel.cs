using UnityEngine;
using System.Collections.Generic;
using TMPro;
using I2.Loc;

/// <summary>
/// Menu offer panel with one offer at a time: gold mode for a rewarded video, the lottery, coins
/// for connecting or sharing on Facebook and Twitter, turning recording on, or rating the game.
/// </summary>
public class CGProposalPanel : MonoBehaviour
{
    /// <summary>
    /// One child per ProposalMode after Empty, in enum order (WatchAds first); only the current
    /// offer's child is active.
    /// </summary>
    public List<GameObject> modePanels;
    public TextMeshProUGUI rewardText;
    public CGLuckyTicket luckyTicketPrefab;
    public float hideTime = 0.5f;

    /// <summary>
    /// Set when a rewarded-video notification was scheduled, so the next show offers that video
    /// first.
    /// </summary>
    public bool firstShow;

    private ProposalMode mode;
    private bool isHiden;

    /// <summary>
    /// With nothing left to offer the panel stays hidden.
    /// </summary>
    public void Show(bool shouldAnimate, bool fromDeath, float delay)
    {
        isHiden = false;
        CancelInvoke();
        SelectMode();

        if (mode == ProposalMode.Empty)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        UpdateView();

        if (shouldAnimate)
            Invoke("ShowAnimation", delay);
    }

    private void ShowAnimation()
    {
        GetComponent<Animator>().Play("ProposalPanelShow");
    }

    public void Hide(bool animated)
    {
        isHiden = true;
        CancelInvoke();

        if (animated && gameObject.activeSelf)
        {
            GetComponent<Animator>().Play("ProposalPanelHide");
            Invoke("HideFinished", hideTime);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void HideFinished()
    {
        gameObject.SetActive(false);
    }

    public void Refresh()
    {
        if (isHiden || mode == ProposalMode.Empty)
            return;

        UpdateView();
    }

    public bool isEnoghItems()
    {
        return luckyTicketPrefab.isEnoghItems();
    }

    /// <summary>
    /// Called when a mission reward will bring the coins up to a ticket's price.
    /// </summary>
    public void ChangeToLotteryMode()
    {
        mode = ProposalMode.LoteryPlay;

        if (!isHiden)
        {
            gameObject.SetActive(true);
            UpdateView();
        }
    }

    /// <summary>
    /// The order of the offers: a promised video, the lottery when a ticket can be paid, a
    /// video, then each social reward, recording and rating until the player has done it once.
    /// </summary>
    private void SelectMode()
    {
        PlayersDataSave save = SaveManager.playersDataSave;
        bool videoReady = !save.isGoldMode && AdManager.Instance.CheckShowRewardedVideo();

        if (firstShow && videoReady)
            mode = ProposalMode.WatchAds;
        else if (luckyTicketPrefab.isEnoghtCoins() && isEnoghItems())
            mode = ProposalMode.LoteryPlay;
        else if (videoReady)
            mode = ProposalMode.WatchAds;
        else if (!save.isProposalConnectedFacebook)
            mode = ProposalMode.FacebookConnect;
        else if (!save.isProposalFacebookShared)
            mode = ProposalMode.FacebookShare;
        else if (!save.isProposalTwitterShared)
            mode = ProposalMode.TwitterShare;
        else if (!save.isProposalRecorded && !save.AutoRecord && Everyplay.IsRecordingSupported())
            mode = ProposalMode.Record;
        else if (!save.alreadyRated)
            mode = ProposalMode.Rate;
        else
            mode = ProposalMode.Empty;

        firstShow = false;
    }

    private void UpdateView()
    {
        for (int i = 0; i < modePanels.Count; i++)
        {
            modePanels[i].SetActive(i == (int)mode - 1);
        }

        int reward = GetReward();
        rewardText.gameObject.SetActive(reward > 0);
        rewardText.text = "+" + reward;
    }

    private int GetReward()
    {
        switch (mode)
        {
            case ProposalMode.FacebookConnect:
                return SaveManager.fuseDataSave.RewardConnectedFacebook;
            case ProposalMode.FacebookShare:
                return SaveManager.fuseDataSave.RewardFacebookShared;
            case ProposalMode.TwitterShare:
                return SaveManager.fuseDataSave.RewardTwitterShared;
            default:
                return 0;
        }
    }

    public void ActionButtonPressed()
    {
        switch (mode)
        {
            case ProposalMode.WatchAds:
                AdManager.Instance.ShowRewardedVideo(RewardedVideoSucceed, null);
                break;
            case ProposalMode.LoteryPlay:
                ShowLottery();
                break;
            case ProposalMode.FacebookConnect:
                SocialController.Instance.ConnectFacebook(FacebookConnected);
                break;
            case ProposalMode.FacebookShare:
                SocialController.Instance.PostFacebook(ScriptLocalization.Get("mission_post_facebook_message"), SaveManager.gameUrl, null, FacebookShared);
                break;
            case ProposalMode.TwitterShare:
                SocialController.Instance.PostTwitter(TwitterShared);
                break;
            case ProposalMode.Record:
                SaveManager.playersDataSave.AutoRecord = true;
                SaveManager.playersDataSave.isProposalRecorded = true;
                SaveManager.Instance.playersData.SaveData();
                NextProposal();
                break;
            case ProposalMode.Rate:
                // The rate panel brings the menu back when it closes.
                HideMenu();
                CanvasGame canvasGame = GameController.Instance.canvasGame;
                canvasGame.ratePanel = Instantiate(Resources.Load<GameObject>("RatePanel")).GetComponent<CGRatePanel>();
                canvasGame.SetChild(canvasGame.ratePanel.gameObject, true);
                canvasGame.ratePanel.Show();
                break;
        }
    }

    /// <summary>
    /// The video's reward is gold mode for the next run; GameController clears it when that run
    /// ends.
    /// </summary>
    private void RewardedVideoSucceed()
    {
        SaveManager.playersDataSave.isGoldMode = true;
        SaveManager.playersDataSave.ProposalWatchedAdsTimestamp = GameTimer.getTimeStamp();
        SaveManager.Instance.playersData.SaveData();
        NextProposal();
    }

    // Each social reward is paid once; a second answer for the same offer is ignored.
    private void FacebookConnected(bool succeed)
    {
        if (!succeed || SaveManager.playersDataSave.isProposalConnectedFacebook)
            return;

        SaveManager.playersDataSave.isProposalConnectedFacebook = true;
        GiveCoins(SaveManager.fuseDataSave.RewardConnectedFacebook);
    }

    private void FacebookShared(bool succeed)
    {
        if (!succeed || SaveManager.playersDataSave.isProposalFacebookShared)
            return;

        SaveManager.playersDataSave.isProposalFacebookShared = true;
        GiveCoins(SaveManager.fuseDataSave.RewardFacebookShared);
    }

    private void TwitterShared(bool succeed)
    {
        if (!succeed || SaveManager.playersDataSave.isProposalTwitterShared)
            return;

        SaveManager.playersDataSave.isProposalTwitterShared = true;
        GiveCoins(SaveManager.fuseDataSave.RewardTwitterShared);
    }

    /// <summary>
    /// The coins fly to the counter and are added when they land, as the gift and mission rewards
    /// are.
    /// </summary>
    private void GiveCoins(int coins)
    {
        SaveManager.Instance.playersData.SaveData();
        CoinGenerator.Instance.GenerateCoin(rewardText.transform.position, coins);
        NextProposal();
    }

    private void NextProposal()
    {
        if (isHiden)
            return;

        SelectMode();

        if (mode == ProposalMode.Empty)
            Hide(true);
        else
            UpdateView();
    }

    /// <summary>
    /// The lottery screen is made anew each time, since it destroys itself on closing; it takes the
    /// ticket price when a ticket is played, so it does not open without enough coins.
    /// </summary>
    private void ShowLottery()
    {
        if (!luckyTicketPrefab.isEnoghtCoins())
        {
            NextProposal();
            return;
        }

        HideMenu();
        CGLuckyTicket luckyTicket = Instantiate(luckyTicketPrefab.gameObject).GetComponent<CGLuckyTicket>();
        GameController.Instance.canvasGame.SetChild(luckyTicket.gameObject, true);
        luckyTicket.Load();
        luckyTicket.Show();
    }

    private void HideMenu()
    {
        Hide(false);
        GameController.Instance.canvasGame.infoPanelController.Hide(false);
        GameController.Instance.canvasGame.HideMenu();
        GameController.Instance.touchController.touchesEnabled = false;
    }
}
