/*
 * Checks daily missions and achievements for a returning player set up by Play.Returning. Progress
 * is read from the TasksManager, coins and missions passed from the save, and achievement calls
 * from the captured log.
 */
using MeltatoDriving;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void AMissionCountsItsOwnEventsTellsThePlayerPaysOnceAndMovesOn()
    {
        Play.Returning();
        TasksManager tasks = GameController.Instance.achievmentsManager.tasksManager;
        // Lowering the first task's target to 2 lets eight seconds of driving complete it, and the
        // notice shows its description.
        tasks.tasks[0].totalValue = 2;
        Play.Do("touch");
        Play.Drive(8);
        Assert.True(tasks.isTaskCompleted());
        Assert.Equal(2, tasks.GetCurrentTask().currentValue);
        CGDaylyAchievmentNotify notice = GameController.Instance.canvasGame.daylyAchievmentsCompleteScreen;
        Assert.Equal("Pass obstacles", notice.descriptionText.text);

        Play.Drive(10, crash: true);
        // Taking the gift after the crash brings back the menu with the task still at 2. Pressing
        // the reward button twice pays the reward once, counts one mission passed and makes the
        // push task current.
        Play.Do("wait 6", "click GameCanvas/Gift/GetButton", "wait 6");
        Assert.Equal(gameState.prestartGame, GameController.Instance.getCurrentGameState());
        Assert.Equal(2, tasks.tasks[0].currentValue);
        int coins = SaveManager.playersDataSave.CoinsCount;
        Play.Do("click GameCanvas/MissionPanel/RewardButton", "wait 3", "click GameCanvas/MissionPanel/RewardButton", "wait 3");
        Assert.Equal(coins + tasks.tasks[0].reward, SaveManager.playersDataSave.CoinsCount);
        Assert.NotNull(CoinGenerator.Instance.GetCoinFromPull());
        Assert.Equal(1, SaveManager.playersDataSave.missionsPassed);
        Assert.Equal(taskType.push, tasks.GetCurrentTask().type);
        Play.NoErrors();
    }

    [Fact]
    public void ACrashReportsItsAchievementAndTheSettingsShowThem()
    {
        Play.Returning();
        // The crash reports progress on its achievement, and the settings' achievements button
        // opens the achievements UI. Both calls show in the log.
        string log = Play.Output(() =>
        {
            Play.Do("touch");
            Play.Drive(10, crash: true);
            Play.Do("wait 6", "click GameCanvas/TopPanel/SettingsButton", "click GameCanvas/SettingsScreen(Clone)/AchievmentsButton");
        });
        Assert.Contains("[PlayGames] ReportProgress YOUR_ACHIEVEMENT_ID_STUNTMAN 1", log);
        Assert.Contains("[PlayGames] ShowAchievementsUI", log);
    }
}
