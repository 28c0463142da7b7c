/*
 * Checks run recording, the death photo and its GIF, sharing through Facebook, GIPHY and Twitter,
 * and the sharing and ads test scenes, mostly through the log lines each service call writes.
 * Sharing holds the steps the classes share. DeathGifShare is an xUnit class fixture that plays
 * one run into a crash with two taps on the death photo. DeathGifTests checks its logs, its
 * captured frames and the GIF written to its data folder. The other classes each boot their own
 * session.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Recording a run, the death photo's GIF shared through GIPHY, and the sharing and ads test screens.
public static class Sharing
{
    /// <summary>
    /// Turns on auto record in settings, then either closes settings or, when thenTutorial is set,
    /// presses the tutorial button there.
    /// </summary>
    public static void TurnOnAutoRecord(bool thenTutorial = false)
    {
        Play.Do("click GameCanvas/TopPanel/SettingsButton", "click GameCanvas/SettingsScreen(Clone)/AutoRecordButton",
            thenTutorial ? "click GameCanvas/SettingsScreen(Clone)/TutorialButton" : "click GameCanvas/SettingsScreen(Clone)/CloseButton", "wait 1");
    }

    // Plays a run into its crash, takes the gift that follows the first one and waits for the menu with the death photo.
    public static void DieAndReturnToMenu()
    {
        Play.Do("touch", "wait 0.3", "release", "wait 30", "click GameCanvas/Gift/GetButton", "wait 6");
    }
}

public class RecordingTests
{
    [Fact]
    public void RunIsRecordedWhenAutoRecordIsOnOutsideTheTutorialPausedWithItStoppedAtItsEndAndPlayedBack()
    {
        Play.Returning();
        Sharing.TurnOnAutoRecord();
        // Before any run, opening the last video calls the recorder's Show.
        string log = Play.Output(() => Play.Do("click GameCanvas/EveryPlayButton", "click GameCanvas/EveryplayScreen/LastVideoButton"));
        Assert.Contains("[Everyplay] Show", log);
        log = Play.Output(() =>
        {
            // With auto record on, the run starts recording and shows the Rec marker. Pausing and
            // resuming pause and resume the recording, in that order in the log.
            Play.Do("click GameCanvas/EveryplayScreen/CloseButton", "touch", "release", "wait 1.2");
            Assert.NotNull(Commands.Find("GameCanvas/TopPanel/Rec"));
            Play.Do("click GameCanvas/TopPanel/PauseButton", "click GameCanvas/PauseScreen/ResumeButton");
            Play.Drive(10);
            // The crash stops the recording and tags it with the saved best score, which must be
            // above 0. The last video button then plays it back.
            Play.Drive(5, crash: true);
            Play.Do("click GameCanvas/EveryPlayButton", "click GameCanvas/EveryplayScreen/LastVideoButton");
        });
        Assert.Matches("StartRecording\\s+\\[Everyplay\\] PauseRecording\\s+\\[Everyplay\\] ResumeRecording", log);
        Assert.Matches("StopRecording\\s+\\[Everyplay\\] SetMetadata Points = " + SaveManager.playersDataSave.BestPoints + "\\s", log);
        Assert.True(SaveManager.playersDataSave.BestPoints > 0);
        Assert.Contains("[Everyplay] PlayLastRecording", log);
        // The recorded flag is kept in PlayerPrefs as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("EveryPlayRecorded"));
        Play.NoErrors();
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void RunIsNotRecordedWithAutoRecordOffOrInTheTutorial(bool autoRecord, bool tutorial)
    {
        string log = Play.Output(() =>
        {
            Play.Returning();
            // With auto record off nothing is changed. With both set, the tutorial is started from
            // settings, and in neither case does the run start a recording.
            if (autoRecord)
                Sharing.TurnOnAutoRecord(tutorial);
            Play.Do("touch", "wait 2");
        });
        Assert.Equal(gameState.gameStarted, GameController.Instance.getCurrentGameState());
        Assert.DoesNotContain("[Everyplay] StartRecording", log);
        Play.NoErrors();
    }
}

// One run into a crash and a tap on the death photo, shared by the facts below.
public class DeathGifShare
{
    /// <summary>
    /// Data folder returned by Play.Returning, where dGiff.gif is written.
    /// </summary>
    public readonly string DataPath;
    /// <summary>
    /// Log of the second tap, the one that shares.
    /// </summary>
    public readonly string Log;
    /// <summary>
    /// Frames captured for the GIF, counted after the second tap.
    /// </summary>
    public readonly int Frames;
    /// <summary>
    /// Log and death photo animator state after the first tap only.
    /// </summary>
    public readonly string FirstTapLog, FirstTapState;
    public readonly bool FirstTapShowsShareAndMinimise;

    /// <summary>
    /// xUnit builds this fixture once for DeathGifTests, so every test there reads the same
    /// session.
    /// </summary>
    public DeathGifShare()
    {
        string data = null;
        FirstTapLog = Play.Output(() =>
        {
            data = Play.Returning();
            Sharing.DieAndReturnToMenu();
            Play.Do("click GameCanvas/DeathPhotoPanel/Photo/PhotoImage", "wait 1");
        });
        // Read before the second tap changes the animator state.
        FirstTapState = WorkSceneDev.canvas.deathPhotoPanel.GetComponent<Animator>().CurrentState;
        FirstTapShowsShareAndMinimise = Commands.Find("GameCanvas/DeathPhotoPanel/ShareButton") != null && Commands.Find("GameCanvas/DeathPhotoPanel/MinimiseButton") != null;
        Log = Play.Output(() => Play.Do("click GameCanvas/DeathPhotoPanel/Photo/PhotoImage", "wait 1"));
        DataPath = data;
        Frames = WorkSceneDev.game.screenCapture.TexturesCount();
    }

    public string SharedUrl
    {
        // Takes the last space-separated token before the newline of a FacebookShare log line. It
        // is empty when no line matches.
        get { return Regex.Match(Log, @"\[SPShareUtility\] FacebookShare .* (\S+)\n").Groups[1].Value; }
    }
}

public class DeathGifTests : IClassFixture<DeathGifShare>
{
    readonly DeathGifShare share;

    public DeathGifTests(DeathGifShare share)
    {
        this.share = share;
    }

    [Fact]
    public void TheFirstTapEnlargesTheRestingPhotoAndTheSecondShares()
    {
        // The first tap only enlarges the photo: ShowDeathPhotoTap, with share and minimise
        // buttons and nothing shared. The second tap shares.
        Assert.Equal("ShowDeathPhotoTap", share.FirstTapState);
        Assert.True(share.FirstTapShowsShareAndMinimise);
        Assert.DoesNotContain("[SPShareUtility]", share.FirstTapLog);
        Assert.Contains("[SPShareUtility] FacebookShare ", share.Log);
    }

    [Fact]
    public void GifIsWrittenFromTheCapturedFramesWithTheBanner()
    {
        using (Image<Rgba32> gif = SixLabors.ImageSharp.Image.Load<Rgba32>(Path.Combine(share.DataPath, "dGiff.gif")))
        {
            // 15 frames were captured, and each became a GIF frame 64 pixels wide.
            Assert.Equal(15, share.Frames);
            Assert.Equal(share.Frames, gif.Frames.Count);
            Assert.Equal(64, gif.Width);
            // The banner is stamped 40 rows below the top edge of every frame.
            Assert.Equal(255, gif.Frames[share.Frames - 1][10, 45].R);
            // Pixel (10, 20), above the banner, has no red, while (10, 45), within it, has full
            // red.
            Assert.Equal(0, gif.Frames[share.Frames - 1][10, 20].R);
        }
        Play.NoErrors();
    }

    [Fact]
    public void GifIsSharedWithItsGiphyAddress()
    {
        Assert.Contains("[SPShareUtility] UploadCompleted " + share.SharedUrl, share.Log);
        // The shared address resolves to a local path whose bytes equal dGiff.gif.
        Assert.Equal(File.ReadAllBytes(Path.Combine(share.DataPath, "dGiff.gif")), File.ReadAllBytes(new Uri(share.SharedUrl).LocalPath));
        // After sharing, the panel has hidden and the waiting panel is no longer active.
        Assert.Equal("HideDeathPhotoTap", WorkSceneDev.canvas.deathPhotoPanel.GetComponent<Animator>().CurrentState);
        Assert.False(WorkSceneDev.canvas.waitingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void SharedGifIsFoundOnGiphyByItsUploadId()
    {
        // The upload ID comes from the Up completed log line. Looking it up by ID must give back
        // the same shared address.
        string id = Regex.Match(share.Log, @"Up completed - (\S+)").Groups[1].Value;
        string url = null;
        WorkSceneDev.game.giphy.GetGifById(id, r => url = r.data.bitly_gif_url);
        Assert.Equal(share.SharedUrl, url);
    }
}

public class DeathStillTests
{
    [Fact]
    public void LowMemoryDeviceSharesTheSingleFrameWithoutGiphy()
    {
        // At 512 the device counts as low on memory, so one frame is captured and shared without
        // GIPHY. The finally block sets 3072 back for later tests.
        SystemInfo.systemMemorySize = 512;
        try
        {
            string log = Play.Output(() =>
            {
                Play.Returning();
                Sharing.DieAndReturnToMenu();
                Play.Do("click GameCanvas/DeathPhotoPanel/Photo/PhotoImage", "click GameCanvas/DeathPhotoPanel/ShareButton", "wait 1");
            });
            Assert.Contains("[SPShareUtility] FacebookShare ", log);
            Assert.DoesNotContain("[Giphy]", log);
            Assert.Equal(1, WorkSceneDev.game.screenCapture.TexturesCount());
            Play.NoErrors();
        }
        finally
        {
            SystemInfo.systemMemorySize = 3072;
        }
    }
}

public class DeathCaptureTests
{
    [Fact]
    public void DeathPhotoIsTakenAtOnceWhenTheRandomOffsetGoesBelowTheWait()
    {
        Play.Returning();
        RecordingController recording = GameController.Instance.Recording;
        recording.StartMakeDeathPhotoScreenShot();
        // The private ScreenShotsDistortion offset is set to -2 through reflection, which puts it
        // below the wait, so the photo exists within a tenth of a second.
        typeof(RecordingController).GetField("ScreenShotsDistortion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(recording, -2);
        Play.Do("wait 0.1");
        Assert.NotNull(recording.GetScreenShot());
        Play.NoErrors();
    }

    [Fact]
    public void FramesAreCapturedAtTheEnginesDefaultFrameRate()
    {
        Play.Returning();
        // A target frame rate of -1 leaves the engine's default. Two seconds of recording at it
        // capture 15 frames.
        Application.targetFrameRate = -1;
        WorkSceneDev.game.screenCapture.StartRecording(0);
        Play.Do("wait 2");
        Assert.Equal(15, WorkSceneDev.game.screenCapture.TexturesCount());
    }
}

public class FacebookInGameTests
{
    [Fact]
    public void ShareGoesOnAfterALoginAnsweredWithAnEmptyError()
    {
        Play.Boot("WorkSceneDev");
        FacebookInGame facebook = FacebookInGame.Instance;
        facebook.ShareDialog();
        // The private LoginCallback is invoked by reflection with a logged-in result, after
        // ShareDialog began the share. The feed call must follow.
        MethodInfo loginCallback = typeof(FacebookInGame).GetMethod("LoginCallback", BindingFlags.NonPublic | BindingFlags.Instance);
        string log = Play.Output(() => loginCallback.Invoke(facebook, new object[] { new FBResult("{\"is_logged_in\":true}", "") }));
        Assert.Contains("[Facebook] Feed ", log);
    }
}

public class SharingTestScreenTests
{
    [Fact]
    public void SocialTestScreenPostsToFacebookAndTwitter()
    {
        string log = Play.Output(() =>
        {
            Play.Boot("SocialTestController");
            Play.Do("wait 0.1", "click Canvas/SocialTestController/FBPostButton");
        });
        // The social screen captures a 64 by 64 screen texture, posts it to Facebook with the game
        // URL, then posts to Twitter with the game name. It reports each result in its debug text.
        Assert.Contains("Screen texture - 64x64", log);
        Assert.Contains("[SPFacebook] PostImage Bramevo \n" + SaveManager.gameUrl, log);
        Assert.Contains("Canvas/SocialTestController/DebugText: Operation complete. Result - True\n", Commands.Screen());

        log = Play.Output(() => Play.Do("click Canvas/SocialTestController/TWPostButton"));
        Assert.Contains("[SPTwitter] Post " + SaveManager.gameName, log);
        Assert.Contains("Canvas/SocialTestController/DebugText: Operation complete. Result - True\n", Commands.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdmobTestScreenShowsTheLaunchAdAVideoAndARewardedVideo()
    {
        string log = Play.Output(() =>
        {
            Play.Boot("AdmobTest");
            // The launch ad opens, closes and completes.
            Play.Do("wait 0.1", "click Canvas/AdmobTest/ShowLaunchButton");
        });
        Assert.Contains("[Opened]", log);
        Assert.Contains("[Closed]", log);
        Assert.Contains("AdManager: Interstitial Ads Completed Sucessfully", log);

        // The video ad is not loaded before its first request, so the first press only loads it.
        log = Play.Output(() => Play.Do("click Canvas/AdmobTest/ShowVideoButton", "click Canvas/AdmobTest/ShowVideoButton"));
        Assert.Contains("AdManager: Video Ads Failed", log);
        Assert.Contains("AdManager: Video Ads Completed Sucessfully", log);
        Assert.Equal("Show video ad", Commands.Find("Canvas/AdmobTest/DebugText").GetComponent<Text>().text);

        // The rewarded video ends with the debug text reporting the reward taken.
        Play.Do("click Canvas/AdmobTest/ShowRewardedButton");
        Assert.Equal("Reward video TAKE", Commands.Find("Canvas/AdmobTest/DebugText").GetComponent<Text>().text);
        Assert.Empty(Engine.Errors);
    }
}
