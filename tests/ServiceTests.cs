/*
 * Checks ads, rewarded video, notifications, statistics and title data through the log lines each
 * service call writes. Menu prepares the save for a returning player with no gift due. Run plays
 * one crash and returns to the menu, asserts that gamesPlayed grew by one and returns the captured
 * log. The ad tests read what each successive run showed from those logs.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using PlayFab;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    // Past the tutorial with no gift due, after the given number of games.
    internal static void Menu(int gamesPlayed)
    {
        SaveManager.playersDataSave.genTutorial = false;
        // Stamping the last interval now keeps a gift from coming due during the test.
        SaveManager.playersDataSave.giftPeriods = 1;
        SaveManager.playersDataSave.lastIntervalTimestamp = GameTimer.getTimeStamp();
        SaveManager.playersDataSave.gamesPlayed = gamesPlayed;
    }

    // One run into the next obstacle, and back to the menu.
    internal static string Run()
    {
        return Play.Output(() =>
        {
            int games = SaveManager.playersDataSave.gamesPlayed;
            Play.Do("touch");
            Play.Drive(10, crash: true);
            Play.Do("wait 6");
            // Each run must add exactly one game, which the ad rules below count.
            Assert.Equal(games + 1, SaveManager.playersDataSave.gamesPlayed);
        });
    }

    [Fact]
    public void EndsOfRunsShowTheFirstAdAfterFiveGamesThenWhenAnIntervalHasPassed()
    {
        Play.Boot("WorkSceneDev");
        Play.Do("wait 4");
        Menu(3);
        // From 3 games, the run to 4 shows nothing, the run to 5 shows the launch interstitial,
        // and the run to 6 shows nothing.
        Assert.DoesNotContain("Interstitial shown", Run());
        Assert.Contains("Interstitial shown - YOUR_INTERSTITIAL_LAUNCH_AD_UNIT_ID", Run());
        Assert.DoesNotContain("shown", Run());

        // A zero interstitial interval makes one due on the next run. That first request fails,
        // and the run after shows the banner unit.
        SaveManager.fuseDataSave.AdMobTimeMinutesInterstitialInterval = 0;
        Assert.Contains("Interstitial Ads Failed", Run());
        Assert.Contains("Interstitial shown - YOUR_INTERSTITIAL_BANNER_AD_UNIT_ID", Run());

        // With interstitials back at 60 minutes and the video interval at 0, a video is due. The
        // first request fails, and the next run shows it and completes it.
        SaveManager.fuseDataSave.AdMobTimeMinutesInterstitialInterval = 60;
        SaveManager.fuseDataSave.AdMobTimeMinutesVideoInterval = 0;
        Assert.Contains("Video Ads Failed", Run());
        string log = Run();
        Assert.Contains("Interstitial shown - YOUR_INTERSTITIAL_VIDEO_AD_UNIT_ID", log);
        Assert.Contains("Video Ads Completed Sucessfully", log);
        Play.NoErrors();
    }

    [Fact]
    public void RewardedVideoIsOfferedFromTenGamesAndRewardsOncePerCooldown()
    {
        Play.Boot("WorkSceneDev");
        Play.Do("wait 4");
        // From 8 games, the run to 9 offers a Facebook connect and the run to 10 offers watching a
        // video.
        Menu(8);
        Run();
        Assert.NotNull(Commands.Find("GameCanvas/ProposalPanel/FacebookConnect"));
        Run();
        Assert.NotNull(Commands.Find("GameCanvas/ProposalPanel/WatchAds"));
        int before = GameTimer.getTimeStamp();
        // Watching grants gold mode and writes the reward time, between the stamps taken before
        // and after, to the file. The panel then returns to the Facebook offer.
        Play.Do("click GameCanvas/ProposalPanel/WatchAds/Button");
        int after = GameTimer.getTimeStamp();
        Assert.True(SaveManager.playersDataSave.isGoldMode);
        Assert.InRange(CoreSaver.LoadBinaryData<PlayersDataSave>("PlayersData.dat").lastRewardVideoTimestamp, before, after);
        Assert.NotNull(Commands.Find("GameCanvas/ProposalPanel/FacebookConnect"));

        int succeeded = 0, failed = 0;
        // Right after a reward, the cooldown keeps the success callback from being called, and the
        // check reports no video can be shown.
        AdManager.Instance.ShowRewardedVideo(() => succeeded++, () => failed++);
        Assert.Equal(0, succeeded);
        Assert.False(AdManager.Instance.CheckShowRewardedVideo());
        // Moving the last reward five minutes back ends the cooldown. For example, an after stamp
        // of 10000 becomes 9700.
        SaveManager.playersDataSave.lastRewardVideoTimestamp = after - 5 * 60;
        Assert.True(AdManager.Instance.CheckShowRewardedVideo());
        // A request without a success callback leaves the timestamp where it was. Of the next two
        // requests, one succeeds and stamps a new reward time.
        AdManager.Instance.ShowRewardedVideo(null, () => failed++);
        Assert.Equal(after - 5 * 60, SaveManager.playersDataSave.lastRewardVideoTimestamp);
        AdManager.Instance.ShowRewardedVideo(() => succeeded++, () => failed++);
        AdManager.Instance.ShowRewardedVideo(() => succeeded++, () => failed++);
        // The two requests that found no video loaded were told they failed.
        Assert.Equal(new[] { 1, 2 }, new[] { succeeded, failed });
        Assert.InRange(SaveManager.playersDataSave.lastRewardVideoTimestamp, after, GameTimer.getTimeStamp());
    }

    [Fact]
    public void NotificationForTheRewardedVideoFiresWhenItsCooldownEndsOrAfterTheMinimum()
    {
        Play.Boot("WorkSceneDev");
        Play.Do("wait 4");
        SaveManager.fuseDataSave.AdsRewardedVideoMinutesFrequency = 60;
        SaveManager.playersDataSave.lastRewardVideoTimestamp = GameTimer.getTimeStamp() - 100;
        // With a 60-minute frequency and the last reward 100 seconds ago, the notification fires
        // in 3600 - 100 = 3500 seconds, or 3499 if a second ticks over between the two stamps.
        Assert.InRange(AdManager.Instance.GetNotificationFireInterval(), 3499, 3500);
        SaveManager.fuseDataSave.AdsRewardedVideoMinutesFrequency = 5;
        // At 5 minutes the remaining 300 - 100 = 200 seconds fall below 900, and 900 is returned
        // instead.
        Assert.Equal(900, AdManager.Instance.GetNotificationFireInterval());
        SaveManager.playersDataSave.lastRewardVideoTimestamp = 0;
        // With a last reward timestamp of 0, the interval is 3600.
        Assert.Equal(3600, AdManager.Instance.GetNotificationFireInterval());
    }

    [Fact]
    public void StatisticsSendsAnEventThenTheNext()
    {
        // The private static sendInProgress flag is read by reflection, so each event is waited
        // on, for up to a second, before the next is sent.
        FieldInfo inProgress = typeof(Statistics).GetField("sendInProgress", BindingFlags.NonPublic | BindingFlags.Static);
        string log = Play.Output(() =>
        {
            Play.Boot("WorkSceneDev");
            Play.Do("wait 1");
            Statistics.SendEvent("FIRST", "Event", "Value", 3);
            Assert.True(SpinWait.SpinUntil(() => !(bool)inProgress.GetValue(null), 1000));
            // An empty category and a null label are logged as Unknown and the omitted value as 0.
            // This event also reaches PlayFab.
            Statistics.SendEvent("NEXT", "", null);
            Assert.True(SpinWait.SpinUntil(() => !(bool)inProgress.GetValue(null), 1000));
        });
        Assert.Contains("[GoogleAnalytics] LogEvent FIRST / Event / Value / 3", log);
        Assert.Contains("[GoogleAnalytics] LogEvent NEXT / Unknown / Unknown / 0", log);
        Assert.Contains("[PlayFab] WriteTitleEvent NEXT", log);
    }

    [Fact]
    public void TitleDataGivenInItsFileReachesTheFuseValuesTheOfferAndTheirFileAndAnUnreadableValueIsSkipped()
    {
        // The step given to Play.Returning writes the title data file as tab-separated key and
        // value lines.
        Play.Returning(s => File.WriteAllText(Path.Combine(Application.persistentDataPath, PlayFabClientAPI.TitleDataFile),
            "reward_connected_facebook\t35\ngift_reward_0\t15\nlottery_cost\tmany\n"));
        // The gift reward and the Facebook reward are applied and saved. The unreadable
        // lottery_cost is skipped, so the price stays 100.
        Assert.Equal(15, WorkSceneDev.canvas.giftController.GiftShowCoins[0]);
        Assert.Equal(100, SaveManager.fuseDataSave.LotteryTicketPrice);
        Assert.Equal(35, CoreSaver.LoadBinaryData<FuseDataSave>("FuseData.dat").RewardConnectedFacebook);
        Assert.Contains("GameCanvas/ProposalPanel/Reward: +35\n", Commands.Screen());
        int coins = SaveManager.playersDataSave.CoinsCount;
        // Connecting Facebook pays the 35 coins given in the title data.
        Play.Do("click GameCanvas/ProposalPanel/FacebookConnect/Button", "wait 3");
        Assert.Equal(coins + 35, SaveManager.playersDataSave.CoinsCount);
    }
}
