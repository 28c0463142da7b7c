/*
 * Builds the shop side of the scene, starting with the store's product list taken from the save
 * hub's two catalogues. It then makes a shop canvas and two slider scenes, heroes and vehicles,
 * through Slider<T>. Last it makes the offers panel, with one child per ProposalMode and the
 * lottery prefab made by LuckyTicket. BuildTestController and BuildTestSaves assemble the smaller
 * set the test screens use, sharing AddStoreProducts. Everything is wired through the static game
 * and canvas fields, so those must be set first, and a SaveManager must already exist before
 * AddStoreProducts runs.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The hero and vehicle shop over its slider scenes, the offers panel with the lottery prefab, and the store's products.
public static partial class WorkSceneDev
{
    static partial void BuildShops()
    {
        // Depends on BuildSaves having placed the SaveManager; Build calls BuildSaves before
        // BuildShops.
        AddStoreProducts();

        // A null parent puts the shop canvas at scene root, outside the game canvas, so it gets a
        // Canvas of its own.
        CanvasItemsShop shop = UI<CanvasItemsShop>("ShopCanvas", null, false);
        shop.gameObject.AddComponent<Canvas>();
        shop.itemNameText = Tmp("ItemName", shop.transform);
        shop.playButton = Btn("PlayButton", shop.transform, shop, "PlayButtonPressed");
        Tmp("Text", shop.playButton.transform, "Play");
        shop.buyButton = Btn("BuyButton", shop.transform, shop, "BuyButtonPressed");
        shop.priceText = Tmp("Price", shop.buyButton.transform);
        Btn("BackButton", shop.transform, shop, "BackButtonPressed");
        game.itemsShop = shop;

        HeroesSliderController heroes = Slider<HeroesSliderController>("HeroesScene", 2.5f);
        // renderTexture is the target texture that Slider gave the slider camera with its 512 by
        // 512 size.
        heroes.renderTexture = heroes.sliderCamera.targetTexture;
        heroes.sliderNode = heroes.gameObject;
        // Slider adds the slider under its scene object, so the parent is the HeroesScene root
        // that game.heroesScene must point at.
        game.heroesScene = heroes.transform.parent.gameObject;
        game.heroSliderController = heroes;
        // Vehicles get an itemsDist of 4 against 2.5 for heroes.
        VehiclesSliderController vehicles = Slider<VehiclesSliderController>("VehiclesScene", 4f);
        vehicles.renderTexture = vehicles.sliderCamera.targetTexture;
        vehicles.sliderNode = vehicles.gameObject;
        // The vehicle idle clip reuses the slider's vanDammIdle freeze clip.
        vehicles.vehicleIdleClip = vehicles.idleFreezeClip;
        game.vehiclesScene = vehicles.transform.parent.gameObject;
        game.vehicleSliderController = vehicles;

        // One child per offer after Empty, in ProposalMode order, each with its caption and the shared action.
        CGProposalPanel offers = UI<CGProposalPanel>("ProposalPanel", canvasRoot, false);
        AnimatorOf(offers.gameObject, Clip("ProposalPanelShow", 0.5f), Clip("ProposalPanelHide", 0.5f));
        string[] captions = { "Watch a video for a gold run", "Try your luck", "Connect Facebook", "Share on Facebook", "Share on Twitter", "Record your runs", "Rate the game" };
        offers.modePanels = new List<GameObject>();
        for (int i = 0; i < captions.Length; i++)
        {
            // Child i is named after ProposalMode i+1, so i = 0 gives the first mode after Empty
            // and the seventh caption gives mode 7; modePanels[i] therefore matches mode value
            // i+1. An enum value with no member would turn into its number as the name.
            GameObject mode = UI(((ProposalMode)(i + 1)).ToString(), offers.transform, false);
            Tmp("Caption", mode.transform, captions[i]);
            // Every mode's button calls the same ActionButtonPressed with no argument.
            Btn("Button", mode.transform, offers, "ActionButtonPressed");
            offers.modePanels.Add(mode);
        }
        offers.rewardText = Tmp("Reward", offers.transform);
        offers.luckyTicketPrefab = LuckyTicket();
        canvas.adsCoinsScreen = offers;
        // The lottery plays its sounds on the game canvas.
        canvas.gameObject.AddComponent<AudioSource>();
    }

    // The store sells every product of both catalogues, as its console lists them.
    static void AddStoreProducts()
    {
        // FindObjectOfType returns null when no SaveManager is in the scene, and the catalogue
        // access below would then throw.
        SaveManager saves = UnityEngine.Object.FindObjectOfType<SaveManager>();
        foreach (ItemsShop catalogue in new[] { saves.HeroItemsShop, saves.VehicleItemsShop })
            foreach (GMProductInfo product in catalogue.products)
                Billing.Store.AddProduct(product.serverProductID, product.price);
    }

    // What the test screens' scenes hold of the game: a controller that does not launch, with the model node, and the models.
    public static void BuildTestController()
    {
        game = Add<GameController>("SceneController");
        // Disabled, so its Start and Update do not run while the test scenes use it.
        game.enabled = false;
        game.vandDammeNode = Add<VanDammeNodeController>("Node", null, false);
        RegisterModels();
    }

    // The save hub with its catalogues and the store; the saves read the gift lists on a first start.
    public static void BuildTestSaves()
    {
        canvas = UI<CanvasGame>("GameCanvas", null, false);
        // Writes into game, so BuildTestController must have run first or this throws.
        game.canvasGame = canvas;
        canvas.giftController = UI<CGGiftController>("Gift", canvas.transform);
        // Four gift intervals and four coin amounts, one list each.
        canvas.giftController.GiftShowMinutes = new List<int> { 5, 30, 60, 120 };
        canvas.giftController.GiftShowCoins = new List<int> { 20, 40, 60, 100 };
        // BuildSaves comes before AddStoreProducts, which looks up the SaveManager that BuildSaves
        // places.
        BuildSaves();
        AddStoreProducts();
    }

    // A slider scene, inactive until the shop opens it: the slider with its clips, its camera and the drag collider.
    static T Slider<T>(string name, float itemsDist) where T : SliderController
    {
        GameObject scene = Obj(name, null, false);
        T slider = Add<T>("Slider", scene.transform);
        // The 512 by 512 size gives the camera the target texture that the shop copies into
        // renderTexture.
        slider.sliderCamera = Cam("SliderCamera", scene.transform, 512, 512);
        slider.idleFreezeClip = Clip("vanDammIdle", 1f);
        slider.idleClips = new List<AnimationClip> { Clip("idle1", 2f), Clip("idle2", 2f), Clip("idle3", 2f) };
        slider.rotateClip = Loop("rotate", 4f);
        slider.scaleInClip = Clip("scaleIn", 0.3f);
        slider.scaleOutClip = Clip("scaleOut", 0.3f);
        slider.itemsDist = itemsDist;
        // The badge canvas is built at root and turned into the slider's canvasPrefab.
        Canvas badge = UI<Canvas>("ItemCanvas", null);
        Tmp("New", badge.transform, "NEW");
        slider.canvasPrefab = Engine.Prefab(badge);
        SliderMenuItemsMove move = Add<SliderMenuItemsMove>("SliderMove", scene.transform);
        move.sliderController = slider;
        // A 20 by 10 by 1 box centred on the move object gives SliderMenuItemsMove the collider
        // for the drag.
        Box(move.gameObject, Vector3.zero, new Vector3(20, 10, 1));
        return slider;
    }

    // The lottery screen, instantiated by the offers panel; its 3D stage sits apart from the road.
    static CGLuckyTicket LuckyTicket()
    {
        // Built at root rather than under the game canvas, then returned as a prefab at the end.
        CGLuckyTicket t = UI<CGLuckyTicket>("LuckyTicket", null);
        Anim(t.gameObject, "ShowLuckyTicket", "ShowUIWin", "HideUIWin");
        t.backImage = UI<Image>("Back", t.transform);
        t.backImageAnimator = AnimatorOf(t.backImage.gameObject);
        t.rays = UI("Rays", t.transform).GetComponent<RectTransform>();
        t.raysAnimator = AnimatorOf(t.rays.gameObject, Clip("RayAppear", 0.5f), Clip("RayHide", 0.3f));
        Transform stage = Obj("Stage", t.transform).transform;
        // The stage is lifted 100 units on local Y, and every 3D part of the lottery is parented
        // to it.
        stage.localPosition = new Vector3(0, 100, 0);
        t.LuckyTicketGO = Obj("Box", stage);
        // The box animator holds a looping idle and the fly, return and hide clips.
        AnimatorOf(t.LuckyTicketGO, Loop("BoxIdle", 1f), Clip("TicketFly", 1f), Clip("TicketReturn", 0.5f), Clip("Ticket hide", 0.5f));
        t.captionPanel = UI("CaptionPanel", t.transform).GetComponent<RectTransform>();
        Anim(t.captionPanel.gameObject, "HideStartPlaying");
        t.boxButton = Btn("BoxButton", t.captionPanel, t, "TakeTicketButtonPressed");
        t.coinsText = Tmp("Coins", t.transform);
        GameObject start = UI("StartPanel", t.transform);
        t.buttonsPanelAnimation = Anim(start, "HideStartPlaying", "ShowStartPlaying");
        // The play button and the box button both call TakeTicketButtonPressed.
        t.playButton = Btn("PlayButton", start.transform, t, "TakeTicketButtonPressed");
        t.playLotteryCoinsText = Tmp("Price", t.playButton.transform);
        t.shareButton = Btn("ShareButton", start.transform, t, "ShareButtonPressed");
        t.backButton = Btn("BackButton", t.transform, t, "BackButtonPressed");
        t.backButtonAnimation = Anim(t.backButton.gameObject, "HideBack", "ShowBack");
        t.buttonsPanel = UI("ButtonsPanel", t.transform).GetComponent<RectTransform>();
        t.namesPanel = UI("NamesPanel", t.transform).GetComponent<RectTransform>();
        t.screenShotFocus = Obj("ScreenShotFocus", stage);
        t.buyParticles = Add<ParticleSystem>("BuyParticles", stage);
        t.takeCoins = Sound("take_coins");
        t.winCommon = Sound("win_common");
        t.winRare = Sound("win_rare");
        t.winEpic = Sound("win_epic");
        t.buyTicket = Sound("buy_ticket");

        t.luckySlots = new List<CGLuckyTicketSlot>();
        t.heroMarkers = new List<GameObject>();
        t.heroMarkersPos = new List<GameObject>();
        t.raysMarkers = new List<RectTransform>();
        t.vanDammNodesList = new List<LuckyTicketHero>();
        t.bonusActionList = new List<LTActionButton>();
        t.bonusNamesList = new List<TextMeshProUGUI>();
        t.bonusCategoriesList = new List<TextMeshProUGUI>();
        t.bonusCategoriesBackList = new List<Image>();
        // Three slots; index i lines up across luckySlots, the markers, vanDammNodesList,
        // bonusActionList, bonusNamesList and both category lists.
        for (int i = 0; i < 3; i++)
        {
            // Slots sit at x = (i - 1) * 2, giving -2, 0 and 2 for i = 0, 1 and 2, centred on the
            // stage.
            Vector3 x = new Vector3((i - 1) * 2f, 0, 0);
            CGLuckyTicketSlot slot = Add<CGLuckyTicketSlot>("Slot" + i, stage);
            slot.transform.localPosition = x;
            slot.N = i;
            slot.HideCurtainAnimation = Anim(slot.gameObject, "SlotClose");
            Box(slot.gameObject, Vector3.zero, new Vector3(1.5f, 2, 0.2f));
            t.luckySlots.Add(slot);
            t.heroMarkers.Add(Obj("HeroMarker" + i, stage));
            // Each hero marker takes its slot's x; the HeroMarkerPos objects are left at the stage
            // origin.
            t.heroMarkers[i].transform.localPosition = x;
            t.heroMarkersPos.Add(Obj("HeroMarkerPos" + i, stage));
            t.raysMarkers.Add(UI("RaysMarker" + i, t.transform).GetComponent<RectTransform>());
            LuckyTicketHero node = Add<LuckyTicketHero>("Node" + i, stage);
            // The three idle clips call idleAnimFinished; the other clips show or hide the node's
            // selection and content.
            Anim(node.gameObject, Clip("idle1", 2f, 2f, "idleAnimFinished"), Clip("idle3", 2f, 2f, "idleAnimFinished"), Clip("idle4", 2f, 2f, "idleAnimFinished"),
                Clip("ShowNotSelected", 0.5f), Clip("ShowSelected", 0.5f), Clip("HideItemContent", 0.3f));
            t.vanDammNodesList.Add(node);

            // Each action button passes its index i to ticketActionButtonPressed and gains an
            // LTActionButton with a play state and a buy state holding price and discount text.
            LTActionButton action = Btn("Action" + i, t.buttonsPanel, t, "ticketActionButtonPressed", i).gameObject.AddComponent<LTActionButton>();
            action.playStatePanel = UI("PlayState", action.transform, false).GetComponent<RectTransform>();
            Tmp("Text", action.playStatePanel, "Play");
            action.buyStatePanel = UI("BuyState", action.transform, false).GetComponent<RectTransform>();
            action.actionText = Tmp("Text", action.buyStatePanel);
            action.discountTransform = UI("Discount", action.buyStatePanel).transform;
            action.discountText = Tmp("Text", action.discountTransform);
            t.bonusActionList.Add(action);
            t.bonusNamesList.Add(Tmp("Name" + i, t.namesPanel));
            t.bonusCategoriesBackList.Add(UI<Image>("Category" + i, t.namesPanel));
            // The category text is placed on category image i, so bonusCategoriesList[i] and
            // bonusCategoriesBackList[i] belong together.
            t.bonusCategoriesList.Add(Tmp("Text", t.bonusCategoriesBackList[i].transform));
        }
        // Engine.Prefab turns the built screen into the prefab that the offers panel stores as
        // luckyTicketPrefab.
        return Engine.Prefab(t);
    }
}
