using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The test screens for sharing and ads, each a scene of its own with a debug text and one button per path.
public static partial class Scenes
{
    static partial void RegisterSocialTests()
    {
        Engine.RegisterScene("SocialTestController", SocialTestScene);
        Engine.RegisterScene("AdmobTest", AdmobTestScene);
    }

    static void SocialTestScene()
    {
        WorkSceneDev.Social();
        Camera shotCamera = Cam("ScreenShotCamera");
        ScreenShotCamera screenShot = shotCamera.gameObject.AddComponent<ScreenShotCamera>();
        screenShot.theCamera = shotCamera;
        shotCamera.gameObject.SetActive(false);

        SocialTestController test = UI<SocialTestController>("SocialTestController", UI<Canvas>("Canvas", null).transform);
        Set(test, "screenShotController", screenShot);
        Set(test, "DebugText", Txt("DebugText", test.transform));
        Set(test, "AppLink", SaveManager.gameUrl);
        foreach (string method in new[] { "FBConnectPressed", "FBPostPressed", "TWPostPressed", "SocialSharePressed", "EmailSharePressed" })
            Btn(method.Replace("Pressed", "Button"), test.transform, test, method);
    }

    static void AdmobTestScene()
    {
        WorkSceneDev.BuildTestController();
        WorkSceneDev.BuildTestSaves();
        AdManager ads = Add<AdManager>("AdManager");
        Add<AdMob>("AdMob", ads.transform);

        AdmobTest test = UI<AdmobTest>("AdmobTest", UI<Canvas>("Canvas", null).transform);
        test.adManager = ads;
        test.debugText = Txt("DebugText", test.transform);
        foreach (string method in new[] { "OnShowLaunchAds", "OnShowBannerAds", "OnShowVideoAds", "OnShowRewardedAds" })
            Btn(method.Substring(2).Replace("Ads", "Button"), test.transform, test, method);
    }
}
