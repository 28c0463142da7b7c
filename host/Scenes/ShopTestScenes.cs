using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The shop's test screens, scenes of their own that the start opens by name.
public static partial class Scenes
{
    static partial void RegisterShopTests()
    {
        Engine.RegisterScene("TestShopController", TestShop);
        Engine.RegisterScene("StageVehicleController", StageVehicle);
    }

    // Every product of both catalogues, one at a time, with buttons that buy it or its sale version.
    static void TestShop()
    {
        WorkSceneDev.BuildTestController();
        WorkSceneDev.BuildTestSaves();
        Transform ui = UI<Canvas>("Canvas", null).transform;
        TestShopController test = ui.gameObject.AddComponent<TestShopController>();
        foreach (string field in new[] { "pCount", "purchaseID", "discountPurchaseID", "discountAmount", "price", "discountPrice", "productName", "productCategory", "isLocked", "statusText" })
            Set(test, field, Txt(field, ui));
        Set(test, "buyPurchase", Btn("BuyButton", ui, test, "OnBuy"));
        Set(test, "buyDiscount", Btn("BuyDiscountButton", ui, test, "OnDiscountBuy"));
        Btn("PreviousButton", ui, test, "PreviousPurchase");
        Btn("NextButton", ui, test, "NextPurchase");
        foreach (string button in new[] { "BuyButton", "BuyDiscountButton", "PreviousButton", "NextButton" })
            Txt("Text", ui.Find(button), button.Replace("Button", ""));
    }

    // The model stage: a hero between its two vehicles, switched by two buttons.
    static void StageVehicle()
    {
        WorkSceneDev.BuildTestController();
        StageVehicleController stage = Add<StageVehicleController>("Stage");
        VanDammShopController model = Add<VanDammShopController>("VanDamm", stage.transform);
        model.vanDammeNodeController = WorkSceneDev.game.vandDammeNode;
        model.vanDammIdleClips = new System.Collections.Generic.List<AnimationClip> { Clip("idle1", 2f, 2f, "idleAnimFinished"), Clip("idle2", 2f, 2f, "idleAnimFinished"), Clip("idle3", 2f, 2f, "idleAnimFinished") };
        Anim(model.gameObject, model.vanDammIdleClips.ToArray());
        Anim(model.gameObject, Loop("vanDammIdle", 1f));
        stage.vanDamm = model;
        Transform ui = UI<Canvas>("Canvas", null).transform;
        Txt("Text", Btn("NextHeroButton", ui, stage, "NextHero").transform, "Next hero");
        Txt("Text", Btn("NextVehicleButton", ui, stage, "NextVehicle").transform, "Next vehicle");
    }
}
