/*
 * Plays runs in the game scene and checks score, coins, crashes, obstacles, banner and camera. Its
 * static helpers also serve the other test classes. Launch boots WorkSceneDev on a save string and
 * seeds Unity's random generator, and the second Launch edits the save, writes it and relaunches
 * on it. DriveUntil drives in short steps until a condition holds. Save and State read the live
 * save and game state, and Ahead and NodeZ compare the nearest obstacle's z with the hero node's.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    internal static PlayersDataSave Save { get { return SaveManager.playersDataSave; } }
    internal static gameState State { get { return GameController.Instance.getCurrentGameState(); } }
    static float NodeZ { get { return GameController.Instance.vandDammeNode.transform.position.z; } }

    // Launches on the save in `data` as a player restarting the app would, or on a fresh one; the road's draws repeat.
    internal static string Launch(string data = null)
    {
        // Passing saved data back in means relaunching, so the running game is quit first.
        if (data != null)
            Game.Quit();
        data = Play.Boot("WorkSceneDev", data);
        UnityEngine.Random.InitState(1);
        return data;
    }

    // Launches on a save an earlier session left as `change` makes it.
    internal static string Launch(Action<PlayersDataSave> change, string data = null)
    {
        // The first launch gives a live save to edit. SaveData writes the change to disk, and the
        // second launch restarts on that data, so the change is read back like a save from an
        // earlier session.
        data = Launch(data);
        change(Save);
        SaveManager.Instance.playersData.SaveData();
        return Launch(data);
    }

    // A returning player's menu, past the tutorial, once tap-to-play is up.
    static string Menu()
    {
        string data = Launch(s => s.genTutorial = false);
        Play.Do("wait 6");
        return data;
    }

    internal static void DriveUntil(Func<bool> until, bool crash = false)
    {
        // At most 900 steps of Play.Drive(0.1f). A condition that never comes true then fails the
        // assert below instead of looping on.
        for (int i = 0; i < 900 && !until(); i++)
            Play.Drive(0.1f, crash);
        Assert.True(until());
    }

    // The next obstacle on the road, as the player sees it coming.
    static RoadObstacle Ahead()
    {
        return GameController.Instance.roadGenerator.getClothestObstacle();
    }

    [Fact]
    public void ATapStartsARunPassesScoreAndACrashSavesTheBestScoreAndEndsInTheMenu()
    {
        string data = Menu();
        Play.Do("touch");
        Assert.Equal(gameState.gameStarted, State);
        // The first obstacle starts more than 10 units ahead of the hero node on z.
        Assert.True(Ahead().transform.position.z > NodeZ + 10);
        // LevelPoints reaching 3 shows as Distance: 3 on the top panel, while the road music
        // plays.
        DriveUntil(() => Save.LevelPoints == 3);
        Assert.Contains("GameCanvas/TopPanel/Distance: 3", Commands.Screen());
        AudioSource roadMusic = GameController.Instance.audioController.roadAudioSource;
        Assert.True(roadMusic.isPlaying && roadMusic.clip.name.EndsWith("_music"));
        // Crashing ends the run, and 3.5 seconds later the game is back in prestartGame with 3
        // shown as the best score.
        DriveUntil(() => State != gameState.gameStarted, true);
        Play.Do("wait 3.5");
        Assert.Equal(gameState.prestartGame, State);
        Assert.Contains("GameCanvas/TopPanel/BestScore: 3", Commands.Screen());
        Play.NoErrors();
        // The relaunch reads back BestPoints 3 from the save.
        Launch(data);
        Assert.Equal(3, Save.BestPoints);
    }

    [Fact]
    public void DoingTheSplitsBesideACarPushesItOverForACoinCountedByThePushMissionAndTheRunGoesOn()
    {
        // currentTask 1 makes the push task current for this run.
        Launch(s => { s.genTutorial = false; s.currentTask = 1; });
        Play.Do("wait 6", "touch");
        // Stops once a car is ahead and the node is within 1.5 units short of its z. For example,
        // with a car at z 20, driving stops once the node passes 18.5.
        DriveUntil(() => Ahead() is RoadObstacle o && o.name.EndsWith("_car") && NodeZ > o.transform.position.z - 1.5f);
        RoadObstacle car = Ahead();
        // Releasing there does the splits beside the car. It is pushed over, not crashed, paying
        // one coin and counting one push, and the run goes on past it for 1 point.
        Play.Do("release", "wait 0.3");
        Assert.Equal(1, Save.CoinsCount);
        Assert.False(car.isCrashed());
        Assert.Equal(taskType.push, GameController.Instance.achievmentsManager.tasksManager.GetCurrentTask().type);
        Assert.Equal(1, GameController.Instance.achievmentsManager.tasksManager.GetCurrentTask().currentValue);
        DriveUntil(() => car.isPassed());
        Assert.Equal(gameState.gameStarted, State);
        Assert.Equal(1, Save.LevelPoints);
        Play.NoErrors();
    }

    [Fact]
    public void ACoinGeneratedAheadAndPickedUpIsAddedToTheSavedCoins()
    {
        string data = Menu();
        Play.Do("touch");
        // The coins on the road are the CoinController children of the pool's in-use object.
        Func<CoinController[]> onRoad = () => GameController.Instance.coinsPool.getUsingGameObject().GetComponentsInChildren<CoinController>();
        // First waits for a coin placed more than 5 units ahead of the node, then drives until a
        // coin is picked up.
        DriveUntil(() => onRoad().Any(c => c.transform.position.z > NodeZ + 5));
        DriveUntil(() => Save.CoinsCount > 0);
        int coins = Save.CoinsCount;
        Assert.Contains("GameCanvas/TopPanel/Coins: " + coins, Commands.Screen());
        Play.NoErrors();
        // The relaunch reads back the same coin count.
        Launch(data);
        Assert.Equal(coins, Save.CoinsCount);
    }

    [Fact]
    public void ABridgeHitsTheStandingHerosHeadAndTheRigRollsToAStopBeforeTheRunEnds()
    {
        Menu();
        Play.Do("touch");
        // Stops within 5 units short of a bridge. Touching there stands the hero up into it.
        DriveUntil(() => Ahead() is RoadObstacle o && o.name == "bridge" && NodeZ > o.transform.position.z - 5);
        Play.Do("touch", "wait 0.8");
        Assert.Equal(gameState.endingGame, State);
        // After the hit the state is endingGame and the rig still moves. It stops within another
        // second, and the menu returns 2.5 seconds after that.
        Assert.True(GameController.Instance.vandDammeNode.CurrentSpeedMove > 0);
        Play.Do("wait 1");
        Assert.Equal(0f, GameController.Instance.vandDammeNode.CurrentSpeedMove);
        Play.Do("wait 2.5");
        Assert.Equal(gameState.prestartGame, State);
        Play.NoErrors();
    }

    [Fact]
    public void ARunNearingTheBestScoreShowsItsBannerAtTheObstacleThatBeatsIt()
    {
        // With a best of 5, the result banner appears on the road showing 6, the first score above
        // the best.
        Launch(s => { s.genTutorial = false; s.BestPoints = 5; });
        Play.Do("wait 6", "touch");
        ResultBannerController banner = GameController.Instance.roadGenerator.resultBanner;
        DriveUntil(() => banner.gameObject.activeSelf);
        Assert.Equal("6", banner.bestResultText.text);
        Play.NoErrors();
    }

    [Fact]
    public void OnceARunStartsTheCameraZoomSettlesOnTheNodesZoom()
    {
        Menu();
        Camera camera = GameController.Instance.vanDammeCamera.GetComponent<Camera>();
        float prestartSize = camera.orthographicSize;
        Play.Do("touch");
        Play.Drive(2);
        // Expected size is the prestart size divided by 1.4 × 1.2 and multiplied by the node's
        // zoom factor, to 3 decimals. For example, 10 with a factor of 1 gives about 5.952.
        Assert.Equal(prestartSize / (1.4f * 1.2f) * GameController.Instance.vandDammeNode.getCameraZoomKoef(), camera.orthographicSize, 3);
    }

    [Fact]
    public void AnObstacleInitialisedBeforeItsStartCapturesItsRigidbodiesOnce()
    {
        Menu();
        // A pooled obstacle's first collider gets a part with one Rigidbody in its parent list
        // before Init. After 0.1 seconds of play the collider still lists exactly one Rigidbody.
        RoadObstacle obstacle = RoadObstacle.getFromPool(RoadObstaclesPool.instance.objectPrefabs[0]);
        RoadObstacleCollider collider = obstacle.obstacleColliders[0];
        GameObject part = new GameObject("part");
        part.AddComponent<Rigidbody>();
        collider.rigidBodyParentslist.Add(part);
        obstacle.Init();
        Play.Do("wait 0.1");
        Assert.Single(collider.rigidBodiesList);
    }

    [Fact]
    public void ObstacleTagsMapToTheirTypesAndAnyOtherTagIsUntagged()
    {
        // Tags match case-sensitively: lower-case headobstacle and unrelated tags such as
        // MainCamera map to Untagged.
        Assert.Equal(obstacleType.headObstacle, RoadObstacleCollider.getObstacleType("headObstacle"));
        Assert.Equal(obstacleType.Untagged, RoadObstacleCollider.getObstacleType("headobstacle"));
        Assert.Equal(obstacleType.Untagged, RoadObstacleCollider.getObstacleType("MainCamera"));
    }
}
