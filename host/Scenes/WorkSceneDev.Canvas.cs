using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The game canvas: splash, top and bottom panels, pause, gift, mission panel, notices, the flying coins, and the
// Resources screens (tutorial, rate-us, settings).
public static partial class WorkSceneDev
{
    static void BuildCanvas()
    {
        UI<CGSplashJalnotia>("SplashJalnotia", canvasRoot);

        CGTopPanel top = UI<CGTopPanel>("TopPanel", canvasRoot);
        top.scoreText = Tmp("Score", top.transform);
        top.distanceTextDigit = Tmp("Distance", top.transform);
        Anim(top.distanceTextDigit.gameObject, "ScoreUp");
        top.coinsDigitText = Tmp("Coins", top.transform);
        top.coinImage = UI<Image>("CoinImage", top.transform);
        Anim(top.coinImage.gameObject, "CoinPickUp");
        top.coinGoldModePanel = UI("GoldMode", top.transform).transform;
        Anim(top.coinGoldModePanel.gameObject, "GoldModeSet");
        top.pauseButton = Btn("PauseButton", top.transform, top, "PauseButtonPressed");
        top.settingsButton = Btn("SettingsButton", top.transform, top, "SettingsButtonPressed");
        Btn("CoinsAddButton", top.transform, top, "CoinsAddButtonPressed");
        top.versionText = Tmp("Version", top.transform);
        top.betstScoreDigit = Tmp("BestScore", top.transform);
        top.scoreDigit = Tmp("LevelScore", top.transform);
        top.recImage = UI<Image>("Rec", top.transform);
        canvas.topPanel = top;

        canvas.bottomPanel = UI<CGBottomPanel>("BottomPanel", canvasRoot);
        Btn("HeroesButton", canvas.bottomPanel.transform, canvas.bottomPanel, "ShopHeroesButtonPressed");
        Btn("VehiclesButton", canvas.bottomPanel.transform, canvas.bottomPanel, "ShopVehiclesButtonPressed");
        Btn("MoreAppsButton", canvas.bottomPanel.transform, GameObject.Find("AdManager").GetComponent<AdManager>(), "ShowMoreApps");

        CGPauseScreen pause = UI<CGPauseScreen>("PauseScreen", canvasRoot, false);
        pause.resumeCounter = Tmp("Counter", pause.transform);
        pause.resumeButton = Btn("ResumeButton", pause.transform, pause, "ResumeButtonPressed");
        pause.missionTitle = Tmp("Mission", pause.transform);
        pause.completedValue = Tmp("Completed", pause.transform);
        pause.totalValue = Tmp("Total", pause.transform);
        pause.rewardValue = Tmp("Reward", pause.transform);
        pause.resumeSound = Sound("resume");
        canvas.pauseScreen = pause;

        canvas.splashScreen = UI<CGSplashScreen>("SplashScreen", canvasRoot);
        canvas.splashScreen.contentGO = UI("Content", canvas.splashScreen.transform, false);

        CGGiftController gift = UI<CGGiftController>("Gift", canvasRoot, false);
        AnimatorOf(gift.gameObject, Clip("ShowGift", 0.5f), Clip("HideGift", 0.5f, 0.5f, "HideGO"));
        gift.giftIdle = Anim(UI("Box", gift.transform), "BoxIdle", "BoxOpen");
        gift.backShine = Anim(UI("Shine", gift.transform), "SunBackIdle", "SunBackHide");
        gift.openParticles = UI<ParticleSystem>("OpenParticles", gift.transform);
        gift.ribonParticles = UI<ParticleSystem>("RibbonParticles", gift.transform);
        gift.GiftShowMinutes = new List<int> { 5, 30, 60, 120 };
        gift.GiftShowCoins = new List<int> { 20, 40, 60, 100 };
        gift.giftGetButton = Btn("GetButton", gift.transform, gift, "OnGetGift");
        gift.giftBigButton = Btn("BoxButton", gift.transform, gift, "OnGetGift");
        gift.showGift = Sound("gift");
        gift.showCoinsAmount = AnimatorOf(UI("CoinsAmount", gift.transform), Clip("ShowCoinsReward", 0.5f));
        gift.coinsAmount = Tmp("Text", gift.showCoinsAmount.transform);
        canvas.giftController = gift;

        CGInfoPanelController info = UI<CGInfoPanelController>("MissionPanel", canvasRoot, false);
        AnimatorOf(info.gameObject, Clip("TasksPanelShow", 0.5f), Clip("TasksPanelShowNotWarn", 0.5f), Clip("TasksPanelHide", 0.5f, 0.5f, "FinishHideAnimation"));
        info.taskString = Tmp("Task", info.transform);
        info.currentValueString = Tmp("Current", info.transform);
        info.totalValueString = Tmp("Total", info.transform);
        info.rewardAmountString = Tmp("Reward", info.transform);
        info.rewardButton = AnimatorOf(Btn("RewardButton", info.transform, info, "buttonActionPressed").gameObject);
        info.backButton = Btn("BackButton", info.transform, null, null);
        info.flashPanel = UI("Flash", info.transform).GetComponent<RectTransform>();
        info.flashButtonAnimator = AnimatorOf(info.flashPanel.gameObject);
        info.topFlash = AnimatorOf(UI("TopFlash", info.transform));
        info.bottomFlash = AnimatorOf(UI("BottomFlash", info.transform));
        canvas.infoPanelController = info;

        CGDaylyAchievmentNotify notify = UI<CGDaylyAchievmentNotify>("AchievmentNotify", canvasRoot, false);
        notify.theAnimation = Anim(notify.gameObject, Clip("showAchievmentsNotify", 1f, 1f, "showAnimationFinished"), Clip("hideAchievmentsNotify", 0.5f));
        notify.descriptionText = Tmp("Description", notify.transform);
        notify.descriptionText2 = Tmp("Description2", notify.transform);
        canvas.daylyAchievmentsCompleteScreen = notify;

        ModalController modal = UI<ModalController>("Modal", canvasRoot, false);
        Set(modal, "caption", Tmp("Caption", modal.transform));
        Button left = Btn("LeftButton", modal.transform, modal, "ButtonLeftPressed");
        Button right = Btn("RightButton", modal.transform, modal, "ButtonRightPressed");
        Set(modal, "buttonLeft", left);
        Set(modal, "buttonRight", right);
        Set(modal, "buttonLeftText", Tmp("Text", left.transform));
        Set(modal, "buttonRightText", Tmp("Text", right.transform));
        Set(modal, "contentImage", UI<Image>("Content", modal.transform));
        Set(modal, "backImage", UI<Image>("Back", modal.transform));
        canvas.modalWindow = modal;

        canvas.tapToPlayGO = Tmp("TapToPlay", canvasRoot, "Tap to play").gameObject;
        AnimatorOf(canvas.tapToPlayGO);
        canvas.tapToPlayGO.SetActive(false);
        canvas.bestScoreAnimation = AnimatorOf(UI("BestScoreBadge", canvasRoot));
        Tmp("Text", canvas.bestScoreAnimation.transform);
        canvas.levelScoreAnimation = AnimatorOf(UI("LevelScoreBadge", canvasRoot));

        CoinGenerator coins = UI<CoinGenerator>("CoinGenerator", canvasRoot);
        AnimatorOf(coins.gameObject, Clip("CoinsFlash", 0.3f, 0.3f, "StartMove"));
        coins.CoinsTransform = new List<Transform>();
        for (int i = 0; i < 10; i++)
            coins.CoinsTransform.Add(UI<Image>("Coin", coins.transform).transform);
        coins.CoinsText = Tmp("CoinsText", coins.transform);
        coins.CoinsTarget = UI("CoinsTarget", top.transform);
        coins.CoinsTarget.transform.position = new Vector3(5, 10, 0);
        coins.CoinsNode = UI("CoinsNode", coins.transform);
        coins.addCoinsVFX = UI<ParticleSystem>("AddCoinsVFX", coins.transform);
        coins.CoinsSound = Sound("coin");

        BuildScreens();
    }

    // The screens the canvas loads from Resources.
    static void BuildScreens()
    {
        GameObject tutorial = Engine.Prefab(UI("TutorialScreen", null));
        CGTutorialHintsScreen hints = tutorial.AddComponent<CGTutorialHintsScreen>();
        hints.introHint = Tmp("Intro", tutorial.transform, "Tap and hold to stand up").gameObject;
        hints.holdHint = Tmp("Hold", tutorial.transform, "Hold to stand up").gameObject;
        hints.releaseHint = Tmp("Release", tutorial.transform, "Release to do the splits").gameObject;
        hints.crashHint = Tmp("Crash", tutorial.transform, "Try again").gameObject;
        hints.finishHint = Tmp("Finish", tutorial.transform, "Well done!").gameObject;
        foreach (GameObject hint in new[] { hints.introHint, hints.holdHint, hints.releaseHint, hints.crashHint, hints.finishHint })
            hint.SetActive(false);
        hints.tutorialObstacles = new List<RoadObstacle>();
        foreach (GameObject o in game.roadObstaclesPool.objectPrefabs)
            if (o.name == "barrier" || o.name == "left_car")
                hints.tutorialObstacles.Add(o.GetComponent<RoadObstacle>());
        Engine.RegisterResource("TutorialScreen", tutorial);

        GameObject rate = Engine.Prefab(UI("RatePanel", null));
        CGRatePanel panel = rate.AddComponent<CGRatePanel>();
        panel.stars = new List<CGStarRate>();
        for (int i = 0; i < 5; i++)
        {
            CGStarRate star = UI<CGStarRate>("Star" + (i + 1), rate.transform);
            Box(star.gameObject, Vector3.zero, Vector3.one);
            star.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertexCount = 4, colors = new Color[4] };
            Set(star, "starInd", i);
            Set(star, "starColor", star.gameObject.AddComponent<SetVertexColor>());
            panel.stars.Add(star);
        }
        panel.cloud = UI<CGRateCloud>("Cloud", rate.transform);
        AnimatorOf(panel.cloud.gameObject);
        Btn("RateButton", rate.transform, panel, "RateButtonPressed");
        Btn("CloseButton", rate.transform, panel, "CloseButtonPressed");
        Engine.RegisterResource("RatePanel", rate);

        GameObject settings = Engine.Prefab(UI("SettingsScreen", null));
        CEGSettingsScreen screen = settings.AddComponent<CEGSettingsScreen>();
        screen.musicOnMark = UI("MusicOn", Btn("MusicButton", settings.transform, screen, "MusicButtonPressed").transform);
        screen.soundOnMark = UI("SoundOn", Btn("SoundButton", settings.transform, screen, "SoundButtonPressed").transform);
        screen.shadowsOnMark = UI("ShadowsOn", Btn("ShadowsButton", settings.transform, screen, "ShadowsButtonPressed").transform);
        screen.autoRecordOnMark = UI("AutoRecordOn", Btn("AutoRecordButton", settings.transform, screen, "AutoRecordButtonPressed").transform);
        Btn("AchievmentsButton", settings.transform, screen, "AchievmentsButtonPressed");
        Btn("LeaderboardButton", settings.transform, screen, "LeaderboardButtonPressed");
        Btn("TutorialButton", settings.transform, screen, "TutorialButtonPressed");
        Btn("CloseButton", settings.transform, screen, "CloseButtonPressed");
        foreach (string language in new[] { "English" })
        {
            Button b = Btn(language, settings.transform, null, null);
            b.gameObject.AddComponent<SetLanguage>()._Language = language;
            b.onClick.AddPersistentListener(screen, "LanguageButtonPressed", b.GetComponent<SetLanguage>());
        }
        Engine.RegisterResource("SettingsScreen", settings);
    }
}
