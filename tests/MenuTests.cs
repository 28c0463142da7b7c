/*
 * Drives the splash, menu, tutorial, rate panel, settings and back key end to end. RunTests.Launch
 * boots the game on a save and can edit it first. Play.Do sends waits, touches, releases, clicks
 * and key presses. Shown checks visibility under GameCanvas, and RunTests.State reads the game
 * state. Tests that relaunch pass in the save string an earlier launch returned, so the saved data
 * carries over as it would for a player restarting the app.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Counts an object as shown when Commands.Find locates it at the given path below GameCanvas.
    /// </summary>
    static bool Shown(string path)
    {
        return Commands.Find("GameCanvas/" + path) != null;
    }

    [Fact]
    public void TheLaunchShowsTheSplashThenTheMenuWhereATapStartsARun()
    {
        // Clearing genTutorial skips the tutorial, so the splash leads straight to the menu.
        RunTests.Launch(s => s.genTutorial = false);
        Play.Do("wait 1");
        Assert.True(Shown("SplashJalnotia"));
        Assert.False(Shown("TapToPlay"));
        // After six seconds in all, the splash is gone and tap-to-play, the heroes button and the
        // settings button are up together.
        Play.Do("wait 5");
        Assert.False(Shown("SplashJalnotia"));
        Assert.True(Shown("TapToPlay") && Shown("BottomPanel/HeroesButton") && Shown("TopPanel/SettingsButton"));
        Play.Do("touch");
        Assert.Equal(gameState.gameStarted, RunTests.State);
        Play.NoErrors();
    }

    [Fact]
    public void TheFirstLaunchPlaysTheTutorialAndEndingItMarksItDoneInTheSave()
    {
        // A fresh save has the tutorial on, so this launch opens it. The returned data is kept for
        // the relaunch below.
        string data = RunTests.Launch();
        Play.Do("wait 4");
        Assert.Contains("TutorialScreen(Clone)/Intro: Tap and hold to stand up", Commands.Screen());
        Play.Do("touch");
        // The touch is held, so the tutorial runs to its Finish step. No level points have been
        // scored by then.
        RunTests.DriveUntil(() => Shown("TutorialScreen(Clone)/Finish"));
        Assert.Equal(0, RunTests.Save.LevelPoints);
        // Releasing ends the tutorial in prestartGame rather than in a started run.
        Play.Do("release", "wait 2");
        Assert.False(Shown("TutorialScreen(Clone)"));
        Assert.Equal(gameState.prestartGame, RunTests.State);
        Play.NoErrors();
        // Relaunching on the same save shows the end of the tutorial was written: genTutorial is
        // false and the tutorial does not reappear.
        RunTests.Launch(data);
        Play.Do("wait 4");
        Assert.False(RunTests.Save.genTutorial);
        Assert.False(Shown("TutorialScreen(Clone)"));
    }

    [Fact]
    public void ACrashInTheTutorialShowsAHintAndTheSameObstacleComesAgain()
    {
        RunTests.Launch();
        Play.Do("wait 4", "touch");
        // Name of the nearest obstacle before the crash, kept to compare with the one the tutorial
        // brings back.
        string name = GameController.Instance.roadGenerator.getClothestObstacle().name;
        // Driving with crash set runs into that obstacle until the Crash hint appears.
        RunTests.DriveUntil(() => Shown("TutorialScreen(Clone)/Crash"), true);
        // Drives on until the nearest obstacle is one not yet crashed, which must carry the same
        // name as before.
        RunTests.DriveUntil(() => GameController.Instance.roadGenerator.getClothestObstacle() is RoadObstacle o && !o.isCrashed());
        Assert.Equal(gameState.gameStarted, RunTests.State);
        Assert.Equal(name, GameController.Instance.roadGenerator.getClothestObstacle().name);
        Play.NoErrors();
    }

    // A save whose last lottery win was `games` games ago.
    static string AfterLottery(int games, string data = null)
    {
        // The count is set relative to GamesToPlayAfterLottery: 0 puts it exactly at that value,
        // and 1 leaves it one game short. The tutorial is turned off as well.
        return RunTests.Launch(s => { s.genTutorial = false; s.GamesPlayedAfterLottery = GameController.Instance.GamesToPlayAfterLottery - games; }, data);
    }

    [Fact]
    public void TheRatePanelComesAfterEnoughGamesHoldsTheMenuBackAndNeverComesBackOnceRated()
    {
        // One game short, so the menu shows no rate panel until another run ends.
        string data = AfterLottery(1);
        Play.Do("wait 6");
        Assert.False(Shown("RatePanel(Clone)"));
        Play.Do("touch");
        // The crash ends the run. The tap after the wait then meets the rate panel instead of
        // starting a run, so the state stays prestartGame.
        Play.Drive(10, true);
        Play.Do("release", "wait 4", "touch");
        Assert.True(Shown("RatePanel(Clone)"));
        Assert.Equal(gameState.prestartGame, RunTests.State);
        // Five stars and Rate open the game's URL, which shows in the captured log.
        string log = Play.Output(() => Play.Do("click GameCanvas/RatePanel(Clone)/Star5", "click GameCanvas/RatePanel(Clone)/RateButton"));
        Assert.Contains("Application.OpenURL: " + SaveManager.gameUrl, log);
        Assert.False(Shown("RatePanel(Clone)"));
        // With the panel gone, the next tap starts a run.
        Play.Do("wait 6", "touch");
        Assert.Equal(gameState.gameStarted, RunTests.State);
        Play.NoErrors();
        // A relaunch that would be due for the panel shows none, because alreadyRated was saved.
        AfterLottery(0, data);
        Play.Do("wait 3");
        Assert.True(RunTests.Save.alreadyRated);
        Assert.False(Shown("RatePanel(Clone)"));
    }

    [Fact]
    public void TheRatePanelClosedUnratedComesAfterEachLotteryWinAtMostFourTimes()
    {
        string data = null;
        // Five launches in a row, each due for the panel, with the save carried from one to the
        // next. Closed unrated, the panel returns on the first four and not on the fifth.
        for (int i = 0; i < 5; i++)
        {
            data = AfterLottery(0, data);
            Play.Do("wait 3");
            Assert.Equal(i < 4, Shown("RatePanel(Clone)"));
            if (i < 4)
                Play.Do("click GameCanvas/RatePanel(Clone)/CloseButton");
        }
        Play.NoErrors();
    }

    [Fact]
    public void ASettingsChangeIsSavedAndSurvivesARestart()
    {
        string data = RunTests.Launch(s => s.genTutorial = false);
        // Each click toggles its setting. The assert below checks that music and shadows now read
        // off.
        Play.Do("wait 6", "click GameCanvas/TopPanel/SettingsButton", "click GameCanvas/SettingsScreen(Clone)/MusicButton",
            "click GameCanvas/SettingsScreen(Clone)/ShadowsButton", "click GameCanvas/SettingsScreen(Clone)/SoundButton");
        Assert.False(Shown("SettingsScreen(Clone)/MusicButton/MusicOn") || Shown("SettingsScreen(Clone)/ShadowsButton/ShadowsOn"));
        Play.Do("click GameCanvas/SettingsScreen(Clone)/CloseButton");
        Assert.False(Shown("SettingsScreen(Clone)"));
        Play.NoErrors();
        // The relaunch reads the settings back: music off and the game light without shadows.
        RunTests.Launch(data);
        Play.Do("wait 6");
        Assert.False(GameController.Instance.audioController.isMusicOn());
        Assert.Equal(LightShadows.None, GameController.Instance.gameLight.shadows);
        Play.Do("click GameCanvas/TopPanel/SettingsButton");
        Assert.False(Shown("SettingsScreen(Clone)/MusicButton/MusicOn"));
        // Turning music back on starts the controller's own AudioSource. The road source stays
        // silent until sound is also turned on, and then it loops a clip whose name ends in
        // _music.
        Play.Do("click GameCanvas/SettingsScreen(Clone)/MusicButton");
        Assert.True(GameController.Instance.audioController.GetComponent<AudioSource>().isPlaying);
        AudioSource roadMusic = GameController.Instance.audioController.roadAudioSource;
        Assert.False(roadMusic.isPlaying);
        Play.Do("click GameCanvas/SettingsScreen(Clone)/SoundButton");
        Assert.True(roadMusic.isPlaying && roadMusic.loop && roadMusic.clip.name.EndsWith("_music"));
        Play.NoErrors();
    }

    [Fact]
    public void TheBackKeyPausesARunClosesScreensAndQuitsOnlyFromTheBareMenu()
    {
        RunTests.Launch(s => s.genTutorial = false);
        // Escape during a run opens the pause screen without requesting quit.
        Play.Do("wait 6", "touch", "key escape");
        Assert.True(Shown("PauseScreen"));
        Assert.False(Engine.QuitRequested);

        AfterLottery(0);
        // An escape pressed one second in, before the panel is up, still leaves the rate panel
        // showing two seconds later.
        Play.Do("wait 1", "key escape", "wait 2");
        Assert.True(Shown("RatePanel(Clone)"));
        // With the panel up, escape closes it, and with settings open, escape closes settings.
        // Only an escape on the bare menu requests quit.
        Play.Do("key escape");
        Assert.False(Shown("RatePanel(Clone)"));
        Play.Do("wait 3", "click GameCanvas/TopPanel/SettingsButton", "key escape");
        Assert.False(Shown("SettingsScreen(Clone)"));
        Assert.False(Engine.QuitRequested);
        Play.Do("key escape");
        Assert.True(Engine.QuitRequested);
        Play.NoErrors();
    }
}
