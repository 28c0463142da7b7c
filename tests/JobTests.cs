/*
 * Drives the game with Play's scripted steps and checks it through objects found by Commands, the
 * saved player data, PlayerPrefs and captured log output. Each test starts from Play.Returning,
 * some with altered save values, and most end by checking Play.NoErrors.
 */
using I2.Loc;
using UnityEngine;
using Xunit;

// The jobs the other files do not reach: pause and resume, the timed gift, notifications, the hero's quotes, the
// Everyplay screen, more apps and the language.
public class JobTests
{
    /// <summary>
    /// The z of vandDammeNode serves as the run's progress: it stays still while paused and grows
    /// while the run goes on.
    /// </summary>
    static float NodeZ { get { return GameController.Instance.vandDammeNode.transform.position.z; } }

    [Fact]
    public void ThePauseButtonOrLeavingTheAppHoldsTheRunUntilTheCountdownResumesIt()
    {
        Play.Returning();
        // The run goes on for a second before the pause button is clicked.
        Play.Do("touch", "release", "wait 1", "click GameCanvas/TopPanel/PauseButton");
        float z = NodeZ;
        Play.Do("wait 2");
        Assert.Equal(z, NodeZ);
        Assert.Equal("Pass obstacles", Commands.Find("GameCanvas/PauseScreen/Mission").GetComponent<TMPro.TextMeshProUGUI>().text);
        Play.Do("click GameCanvas/PauseScreen/ResumeButton");
        Play.Drive(3);
        Assert.Null(Commands.Find("GameCanvas/PauseScreen"));
        Assert.True(NodeZ > z);

        // pause and resume stand for leaving the app and coming back; the run must stay held on
        // the pause screen afterwards.
        Play.Do("pause", "resume", "wait 2");
        z = NodeZ;
        Play.Do("wait 1");
        Assert.Equal(z, NodeZ);
        Assert.NotNull(Commands.Find("GameCanvas/PauseScreen/ResumeButton"));
        Play.Do("click GameCanvas/PauseScreen/ResumeButton");
        Play.Drive(3);
        Assert.Equal(gameState.gameStarted, GameController.Instance.getCurrentGameState());
        Assert.True(NodeZ > z);
        Play.NoErrors();
    }

    [Fact]
    public void TheGiftAfterTheFirstGamePaysItsCoinsOnceThenTheMenuComes()
    {
        Play.Returning();
        Play.Do("touch");
        // The run ends in a crash, after which the gift appears.
        Play.Drive(10, crash: true);
        Play.Do("wait 4");
        Assert.NotNull(Commands.Find("GameCanvas/Gift"));
        int coins = SaveManager.playersDataSave.CoinsCount;
        // Opening the gift adds 20 coins and counts one gift period.
        Play.Do("click GameCanvas/Gift/GetButton", "click GameCanvas/Gift/BoxButton", "wait 8");
        Assert.Equal(coins + 20, SaveManager.playersDataSave.CoinsCount);
        Assert.Equal(1, SaveManager.playersDataSave.giftPeriods);
        Assert.Null(Commands.Find("GameCanvas/Gift"));
        Play.Do("touch");
        Assert.Equal(gameState.gameStarted, GameController.Instance.getCurrentGameState());
        Play.NoErrors();
    }

    [Fact]
    public void AfterTenGamesTheGiftAsksForNotificationsWhichAreScheduledWhenTheAppLeaves()
    {
        // Save values are preset for a player with ten games and a gift ready, so the gift is on
        // screen at the start.
        Play.Returning(s => { s.gamesPlayed = 10; s.giftPeriods = 1; s.GMGiftReward = 1; });
        // The modal's right button accepts notifications; pause then schedules the gift
        // notification, which shows in the log.
        string log = Play.Output(() => Play.Do("click GameCanvas/Gift/GetButton", "wait 5", "click GameCanvas/Modal/RightButton", "pause"));
        Assert.Equal(1, PlayerPrefs.GetInt("register_notifications"));
        Assert.Contains("[LocalNotification] Send 1 in ", log);
        Assert.Contains("Your gift is ready!", log);
    }

    [Fact]
    public void PassingTheFirstObstacleOfARunShowsAQuoteOfTheHero()
    {
        Play.Returning(s => { s.giftPeriods = 1; s.lastIntervalTimestamp = GameTimer.getTimeStamp(); });
        // Two runs are driven to a crash first; the quote is checked on the third run, 6 s in.
        for (int run = 0; run < 2; run++)
        {
            Play.Do("touch");
            Play.Drive(6);
            Play.Drive(10, crash: true);
            Play.Do("wait 7");
        }
        Play.Do("touch");
        Play.Drive(6);
        Assert.Matches("Node/Quotes/Text: (Splits are my cardio.|Never look down.|Legs of steel!)", Commands.Screen());
        Play.NoErrors();
    }

    [Fact]
    public void TheEveryplayScreenShowsWhetherRunsAreRecorded()
    {
        Play.Returning();
        // With auto record on, the screen shows the stop image and hides the start one.
        Sharing.TurnOnAutoRecord();
        Play.Do("click GameCanvas/EveryPlayButton");
        CGEveryplayScreen screen = Commands.Find("GameCanvas/EveryplayScreen").GetComponent<CGEveryplayScreen>();
        Assert.True(screen.stopRecordImage.enabled);
        Assert.False(screen.startRecordImage.enabled);
        Play.Do("click GameCanvas/EveryplayScreen/CloseButton");
        Assert.Null(Commands.Find("GameCanvas/EveryplayScreen"));
    }

    [Fact]
    public void TheMenuOffersMoreAppsAndTheSettingsTheLanguageKeptAcrossARestart()
    {
        // The returned save text boots the game a second time below, standing for a restart in
        // which the chosen language must persist.
        string data = Play.Returning();
        string log = Play.Output(() => Play.Do("click GameCanvas/BottomPanel/MoreAppsButton", "click GameCanvas/TopPanel/SettingsButton", "click GameCanvas/SettingsScreen(Clone)/English"));
        Assert.Contains("[Chartboost] showMoreApps", log);
        Play.Boot("WorkSceneDev", data);
        Play.Do("wait 6");
        Assert.Equal("English", SaveManager.playersDataSave.Language);
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Play.NoErrors();
    }
}
