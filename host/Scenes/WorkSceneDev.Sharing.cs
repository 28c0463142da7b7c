/*
 * Builds the sharing side of the scene on the shared game, canvas and canvasRoot fields, so it
 * runs after those are set. It creates a recording controller with its own death-screenshot camera
 * and score canvas, plus an Everyplay panel that its buttons call into. It then adds a capture
 * camera riding on the game camera, a screenshot camera and the Giphy, Facebook and Social
 * objects. Last come the death-photo panel, with its animator, loading panel and banner, and the
 * waiting panel.
 */
using GiphyDotNet.Manager;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// Recording, the death photo with its frame capture, GIF upload and share, the waiting panel and the social controllers.
public static partial class WorkSceneDev
{
    static partial void BuildSharing()
    {
        // Everyplay recording and the crash-moment camera with its own score canvas.
        RecordingController recording = Add<RecordingController>("RecordingController");
        recording.DeathScreenShotCamera = Cam("DeathScreenShotCamera", recording.transform);
        recording.UICanvas = UI<Canvas>("DeathScreenShotCanvas", recording.transform);
        // Score sits under the death-screenshot canvas and ScoreText under Score, so the score is
        // drawn on that separate canvas.
        recording.ScoreTransform = UI("Score", recording.UICanvas.transform).transform;
        recording.scoreText = Tmp("ScoreText", recording.ScoreTransform);
        game.Recording = recording;

        CGEveryplayScreen everyplay = UI<CGEveryplayScreen>("EveryplayScreen", canvasRoot, false);
        everyplay.startRecordImage = UI<Image>("StartRecordImage", everyplay.transform);
        everyplay.stopRecordImage = UI<Image>("StopRecordImage", everyplay.transform);
        Btn("CloseButton", everyplay.transform, everyplay, "onCloseButtonPressed");
        Btn("LastVideoButton", everyplay.transform, everyplay, "onShowLastVideoButtonPressed");
        Btn("EveryplayButton", everyplay.transform, everyplay, "onShowEveryplayScreenButtonPressed");
        // The button that shows the Everyplay panel lives on the game canvas rather than inside
        // the panel, which is built with false; its animator goes to the recording controller.
        recording.EveryPlayButton = AnimatorOf(Btn("EveryPlayButton", canvasRoot, everyplay, "Show").gameObject);

        // The last frames before death, read from a camera riding with the game camera.
        Camera captureCamera = Cam("ScreenCaptureCamera", game.vanDammeCamera.transform);
        game.screenCapture = captureCamera.gameObject.AddComponent<ScreenCapture>();
        // The capture component is pointed at the capture camera's own target texture, so both
        // refer to the same texture.
        game.screenCapture.targetTexture = captureCamera.targetTexture;
        game.screenCapture.EveryScreenRender = 4;
        game.screenCapture.ScreenShotsBufferCount = 15;
        game.screenCapture.recordBeginning = true;

        Camera shotCamera = Cam("ScreenShotCamera");
        game.screenShotCamera = shotCamera.gameObject.AddComponent<ScreenShotCamera>();
        game.screenShotCamera.theCamera = shotCamera;
        // The screenshot camera object starts inactive and is reached through
        // game.screenShotCamera.theCamera.
        shotCamera.gameObject.SetActive(false);

        game.giphy = Add<Giphy>("Giphy");
        Add<FacebookInGame>("FacebookInGame");
        Social();

        // The death photo: a flipbook of the captured frames that enlarges on tap and shares them as a GIF.
        CGDeathPhoto photo = UI<CGDeathPhoto>("DeathPhotoPanel", canvasRoot, false);
        photo.gameObject.AddComponent<AudioSource>();
        // The best-score show clip carries the stamp sound and particle calls next to PlaySFX;
        // both show clips lead into HideDeathPhoto through the transitions below.
        Animator photoAnimator = AnimatorOf(photo.gameObject,
            Clip("ShowDeathPhoto", 0.5f, 0.1f, "PlaySFX"),
            Clip("ShowDeathPhotoBestScore", 1f, 0.1f, "PlaySFX", 0.6f, "PlayStampAudio", 0.6f, "PlayStampParticles"),
            Clip("HideDeathPhoto", 0.3f), Clip("ShowDeathPhotoTap", 0.3f), Clip("HideDeathPhotoTap", 0.3f));
        photoAnimator.AddTransition("ShowDeathPhoto", "HideDeathPhoto");
        photoAnimator.AddTransition("ShowDeathPhotoBestScore", "HideDeathPhoto");
        photo.splashGO = UI<Image>("Splash", photo.transform).gameObject;
        photo.deathPhoto = (RectTransform)UI("Photo", photo.transform).transform;
        Button image = Btn("PhotoImage", photo.deathPhoto, photo, "PhotoImagePressed");
        // The photo button also carries the RawImage beside the ImageAnimator, so tapping the
        // flipbook calls PhotoImagePressed.
        image.gameObject.AddComponent<RawImage>();
        photo.imageAnimator = image.gameObject.AddComponent<ImageAnimator>();
        photo.stampGO = UI<Image>("Stamp", photo.deathPhoto).gameObject;
        photo.stampParticles = Add<ParticleSystem>("StampParticles", photo.deathPhoto);
        photo.takePhoto = Sound("take_photo");
        photo.stamp = Sound("stamp");
        // shareButton and minimiseButton are set by name through Set, as are the loading panel's
        // slider and the photo's LoadingPanel below.
        Set(photo, "shareButton", Btn("ShareButton", photo.transform, photo, "ShareButtonPressed"));
        Set(photo, "minimiseButton", Btn("MinimiseButton", photo.transform, photo, "MinimiseButtonPressed"));
        CGLoadingPanel loading = UI<CGLoadingPanel>("LoadingPanel", photo.transform, false);
        Set(loading, "LoadingSlider", UI<Slider>("Slider", loading.transform));
        Set(photo, "LoadingPanel", loading);
        // A 64 by 16 texture filled with opaque white, 1024 pixels in all; Sprite.Create with
        // pivot Vector2.zero anchors the banner at its bottom-left corner.
        Texture2D banner = new Texture2D(64, 16);
        Color32[] white = new Color32[64 * 16];
        for (int i = 0; i < white.Length; i++)
            white[i] = new Color32(255, 255, 255, 255);
        banner.SetPixels32(white);
        photo.bramevoBanner = Sprite.Create(banner, new Rect(0, 0, 64, 16), Vector2.zero);
        canvas.deathPhotoPanel = photo;

        canvas.waitingPanel = UI<CGWaitinPanel>("WaitingPanel", canvasRoot, false);
    }

    // The sharing facade over the Facebook and Twitter controllers, as the Social object holds them.
    internal static SocialController Social()
    {
        GameObject go = Obj("Social");
        SocialController social = go.AddComponent<SocialController>();
        social.fbSocialController = go.AddComponent<FBSocialController>();
        social.twSocialController = go.AddComponent<TWSocialController>();
        return social;
    }
}
