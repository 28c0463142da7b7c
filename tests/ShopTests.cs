/*
 * Drives the game through its scene with text commands (click, drag, wait, touch) via Play.Do,
 * then checks the save, the store's console log and the screen text. Most tests begin with
 * Returning, which boots in a fresh save folder, edits the save, writes it and boots again in that
 * folder, so the game starts from the edited data. The store is reset on each Returning or
 * shop-screen boot, so paid flags and sale products from one test don't carry into the next. Most
 * tests end with Play.NoErrors, which fails on any logged error except the launch's memory line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The hero and vehicle shop, purchases, the lottery and the offers panel, played through the game's scene.
public class ShopTests
{
    const string HeroSlider = "HeroesScene/SliderMove";

    // A returning player, past the tutorial and the first gift, whose save (or store) the setup changes before the game starts again.
    static void Returning(Action setup = null)
    {
        // Cleared before the boot; a setup callback may then add products or mark ids as paid for
        // this test only.
        Billing.Store.Reset();
        // Boot returns the new save folder, kept so the second boot reads what this one wrote.
        string data = Play.Boot("WorkSceneDev");
        Play.Do("wait 0.1");
        SaveManager.playersDataSave.genTutorial = false;
        SaveManager.playersDataSave.giftPeriods = 1;
        // With giftPeriods at 1, a timestamp of now puts the player past the first gift.
        SaveManager.playersDataSave.lastIntervalTimestamp = GameTimer.getTimeStamp();
        // Runs after the defaults above, so it can override them, and before the save is written.
        if (setup != null)
            setup();
        // Only the player data and the hero shop are written here; a setup that changes vehicles
        // must save VehicleItemsShop itself.
        SaveManager.Instance.playersData.SaveData();
        SaveManager.Instance.HeroItemsShop.SaveData();
        // Passing the same folder makes this launch load the edited save instead of a new one.
        Play.Boot("WorkSceneDev", data);
        Play.Do("wait 5");
    }

    // The hero shop, its carousel moved on from the first hero to the pirate.
    static void OpenHeroShopAtPirate()
    {
        // A drag of -50 moves the carousel on by one item, from the first hero to the pirate.
        Play.Do("click GameCanvas/BottomPanel/HeroesButton", "wait 0.5", "drag " + HeroSlider + " -50", "wait 1");
    }

    static GMProductInfo Hero(heroType hero)
    {
        return SaveManager.Instance.HeroItemsShop.getPInfo((int)hero);
    }

    static int Owned()
    {
        // Enabled products across both shops; the lottery tests compare this count before and
        // after a win.
        return SaveManager.Instance.HeroItemsShop.products.Concat(SaveManager.Instance.VehicleItemsShop.products).Count(p => p.enabled);
    }

    [Fact]
    public void ChoosingAnOwnedHeroMakesTheNextRunUseIt()
    {
        // Owning the pirate makes the shop show Play rather than Buy for it.
        Returning(() => Hero(heroType.pirate).enabled = true);
        // A recognisable clip on the pirate prefab lets the check on the AudioController clip name
        // show the run really uses this hero.
        Resources.Load<GameObject>("pirate/character_control001").GetComponent<PureVanDammeController>().backgroundMusic = Kit.Sound("pirate_theme");

        OpenHeroShopAtPirate();
        Assert.Contains("ShopCanvas/ItemName: Pirate\n", Commands.Screen());
        // Play leaves the shop; the touch and release then start the run from tap-to-play.
        Play.Do("click ShopCanvas/PlayButton", "wait 4", "touch", "wait 0.5", "release");

        Assert.Equal(heroType.pirate, SaveManager.playersDataSave.currentHero);
        Assert.Equal(gameState.gameStarted, GameController.Instance.getCurrentGameState());
        Assert.Equal("pirate_theme", GameObject.Find("AudioController").GetComponent<AudioSource>().clip.name);
        Assert.False(GameController.Instance.heroesScene.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void TheVehicleShopMakesAnOwnedVehicleTheCurrentOne()
    {
        Returning(() =>
        {
            SaveManager.Instance.VehicleItemsShop.getPInfo(1).enabled = true;
            SaveManager.Instance.VehicleItemsShop.SaveData();
        });
        // A drag of -80 moves the vehicle carousel on by one, onto the vehicle enabled above.
        Play.Do("click GameCanvas/BottomPanel/VehiclesButton", "wait 0.5", "drag VehiclesScene/SliderMove -80", "wait 1", "click ShopCanvas/PlayButton", "wait 4");
        Assert.Equal((vehicleType)1, SaveManager.playersDataSave.currentVehicle);
        Assert.False(GameController.Instance.vehiclesScene.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void TheVehicleShopLeavesOutALockedVehicleAndStillShowsTheOnesAfterIt()
    {
        Returning();
        // Locked in the live shop after the boot, not saved; the same -80 drag that reaches this
        // vehicle in the test above now lands on Ships, the one after it.
        SaveManager.Instance.VehicleItemsShop.getPInfo(1).locked = true;
        Play.Do("click GameCanvas/BottomPanel/VehiclesButton", "wait 0.5", "drag VehiclesScene/SliderMove -80", "wait 1");
        Assert.Contains("ShopCanvas/ItemName: Ships\n", Commands.Screen());
        Play.NoErrors();
    }

    // A carousel laid out by the test, to ask it for the item closest to the camera.
    class LaidOutSlider : SliderController
    {
        public SliderItemController Closest(float posX, params float[] itemsX)
        {
            // Replaces any nodes with fresh items placed only along x.
            itemNodes = new List<SliderItemController>();
            foreach (float x in itemsX)
            {
                SliderItemController item = new GameObject().AddComponent<SliderItemController>();
                item.RotateGO = new GameObject();
                item.transform.localPosition = new Vector3(x, 0, 0);
                itemNodes.Add(item);
            }
            // With posX 4 and items at 0 and 5, the distances are 4 and 1, so the item at 5 is
            // returned.
            return getClothestCenterObject(posX);
        }
    }

    [Fact]
    public void TheCarouselFindsTheClosestItemToACameraRightOfTheFirstAndGraysAModelWithoutColours()
    {
        GameObject slider = new GameObject("Slider");
        // Inactive before AddComponent, so Unity holds back the component's Awake and Start on a
        // slider with no scene around it.
        slider.SetActive(false);
        Assert.Equal(5f, slider.AddComponent<LaidOutSlider>().Closest(4f, 0f, 5f).transform.localPosition.x);

        // The model has no renderers; the check is only that SetGray finishes without throwing.
        new GameObject("Model").AddComponent<GameObjectShopController>().SetGray();
    }

    [Fact]
    public void BuyingIsRefusedUnpaidAndUnlocksNothing()
    {
        Returning();
        OpenHeroShopAtPirate();
        Assert.Contains("ShopCanvas/BuyButton/Price: 0.99", Commands.Screen());

        // Output captures what the store writes to the console during the click.
        string log = Play.Output(() => Play.Do("click ShopCanvas/BuyButton", "wait 1"));

        // After Reset nothing is paid, so the store reports the purchase as not paid.
        Assert.Contains("Store: purchase not paid - characterpirate", log);
        Assert.False(Hero(heroType.pirate).enabled);
        // A refused purchase must leave no purchase in progress, keep Buy, show no Play and hide
        // the waiting panel.
        Assert.False(IAPManager.inProcess);
        Assert.NotNull(Commands.Find("ShopCanvas/BuyButton"));
        Assert.Null(Commands.Find("ShopCanvas/PlayButton"));
        Assert.False(GameController.Instance.canvasGame.waitingPanel.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ASaleIsFoundByItsSuffixAndBuyingItUnlocksTheBaseProduct()
    {
        Returning(() =>
        {
            // The sale id is the base id plus the suffix; the literal in the next line also pins
            // that suffix to "_sale".
            Billing.Store.AddProduct("characterpirate" + IAPManager.discountSuffix, 0.49f);
            Billing.Store.SetPaid("characterpirate_sale");
        });
        float price;
        Assert.Equal("characterpirate_sale", IAPManager.FindProductSaleByID("characterpirate", out price));
        Assert.Equal(0.49f, price);
        // With no sale product the search returns null and sets the price to 0.
        Assert.Null(IAPManager.FindProductSaleByID("characteryokozuna", out price));
        Assert.Equal(0f, price);

        OpenHeroShopAtPirate();
        Assert.Contains("ShopCanvas/BuyButton/Price: 0.49", Commands.Screen());
        string log = Play.Output(() => Play.Do("click ShopCanvas/BuyButton", "wait 1"));

        // The store is paid for the sale id, yet the unlock lands on the base hero.
        Assert.Contains("Store: purchase paid - characterpirate_sale", log);
        Assert.True(Hero(heroType.pirate).enabled);
        Assert.NotNull(Commands.Find("ShopCanvas/PlayButton"));
        Play.NoErrors();
    }

    [Fact]
    public void TheLotteryTakesTheTicketPriceAndUnlocksAndSavesThePickedItem()
    {
        // 150 coins leave 50 after a ticket, so a ticket costs 100 here.
        Returning(() => SaveManager.playersDataSave.CoinsCount = 150);
        int owned = Owned();
        Assert.Contains("GameCanvas/ProposalPanel/LoteryPlay/Caption", Commands.Screen());

        // Opens the lottery, starts it and picks the second slot.
        Play.Do("click GameCanvas/ProposalPanel/LoteryPlay/Button", "wait 1.2",
            "click GameCanvas/LuckyTicket(Clone)/StartPanel/PlayButton", "wait 3",
            "click GameCanvas/LuckyTicket(Clone)/Stage/Slot1", "wait 1");

        Assert.Equal(50, SaveManager.playersDataSave.CoinsCount);
        Assert.Equal(owned + 1, Owned());
        Assert.Null(Commands.Find("GameCanvas/LuckyTicket(Clone)/StartPanel/PlayButton"));
        Play.Do("click GameCanvas/LuckyTicket(Clone)/BackButton", "wait 3");
        Assert.Null(GameObject.Find("LuckyTicket(Clone)"));
        Play.NoErrors();

        // Reloading both shops from disk shows the win was saved, not only held in memory.
        SaveManager.Instance.HeroItemsShop.LoadData();
        SaveManager.Instance.VehicleItemsShop.LoadData();
        Assert.Equal(owned + 1, Owned());
    }

    [Fact]
    public void BuyingALotteryVehicleUnlocksItAndNotTheHeroOfTheSameIndexInAnEarlierSlot()
    {
        Returning(() =>
        {
            SaveManager.playersDataSave.CoinsCount = 150;
            // Leaves hero index 2 and vehicle indices 2 and 3 locked, so the lottery has those
            // left to offer.
            foreach (GMProductInfo p in SaveManager.Instance.HeroItemsShop.products)
                p.enabled = p.localIDIndex != 2;
            foreach (GMProductInfo p in SaveManager.Instance.VehicleItemsShop.products)
                p.enabled = p.localIDIndex != 2 && p.localIDIndex != 3;
            SaveManager.Instance.VehicleItemsShop.SaveData();
            // Only this vehicle id is paid, so only buying it can succeed.
            Billing.Store.SetPaid("vehicledoubledeckers");
        });
        Play.Do("click GameCanvas/ProposalPanel/LoteryPlay/Button", "wait 1.2",
            "click GameCanvas/LuckyTicket(Clone)/StartPanel/PlayButton", "wait 3",
            "click GameCanvas/LuckyTicket(Clone)/Stage/Slot0", "wait 1");
        Assert.Contains("NamesPanel/Name0: Pirate\n", Commands.Screen());
        Assert.Contains("NamesPanel/Name1: English Buses\n", Commands.Screen());

        // The second action button buys the second offered name, English Buses.
        Play.Do("click GameCanvas/LuckyTicket(Clone)/ButtonsPanel/Action1", "wait 1");

        Assert.True(SaveManager.Instance.VehicleItemsShop.getPInfo(1).enabled);
        Assert.Contains("ButtonsPanel/Action1/PlayState/Text: Play\n", Commands.Screen());
        Play.NoErrors();
    }

    [Fact]
    public void TheLotteryRefusesWithoutEnoughCoins()
    {
        // One coin under the 100 a ticket costs; the panel offers FacebookConnect instead of the
        // lottery.
        Returning(() => SaveManager.playersDataSave.CoinsCount = 99);
        Assert.Contains("GameCanvas/ProposalPanel/FacebookConnect/Caption", Commands.Screen());

        // Forces the lottery button onto the panel, so the click can test the coin check itself.
        GameController.Instance.canvasGame.adsCoinsScreen.ChangeToLotteryMode();
        Play.Do("click GameCanvas/ProposalPanel/LoteryPlay/Button", "wait 1");

        Assert.Null(GameObject.Find("LuckyTicket(Clone)"));
        Assert.Equal(99, SaveManager.playersDataSave.CoinsCount);
        Assert.Contains("GameCanvas/ProposalPanel/FacebookConnect/Caption", Commands.Screen());
        Play.NoErrors();
    }

    [Fact]
    public void ARewardedVideoPaysItsRewardOnce()
    {
        // Ten games played makes the panel offer the rewarded video.
        Returning(() => SaveManager.playersDataSave.gamesPlayed = 10);
        Assert.Contains("GameCanvas/ProposalPanel/WatchAds/Caption", Commands.Screen());

        // Clicks the video button twice to check the second click pays nothing more.
        string log = Play.Output(() => Play.Do("click GameCanvas/ProposalPanel/WatchAds/Button", "wait 1", "click GameCanvas/ProposalPanel/WatchAds/Button", "wait 1"));

        Assert.Single(log.Split('\n'), l => l.Contains("Rewarded video shown"));
        // The reward switches on gold mode, records when it was watched and moves the panel on.
        Assert.True(SaveManager.playersDataSave.isGoldMode);
        Assert.NotEqual(0, SaveManager.playersDataSave.ProposalWatchedAdsTimestamp);
        Assert.Contains("GameCanvas/ProposalPanel/FacebookConnect/Caption", Commands.Screen());
        Play.NoErrors();
    }

    [Fact]
    public void TheTestShopScreenListsProductsAndReportsAnUnpaidPurchase()
    {
        Billing.Store.Reset();
        // A shop screen booted on its own, without Returning; Next moves to the pirate and Buy
        // tries an unpaid purchase.
        Play.Boot("TestShopController");
        Play.Do("wait 0.1", "click Canvas/NextButton", "click Canvas/BuyButton", "wait 0.5");

        string screen = Commands.Screen();
        Assert.Contains("Canvas/productName: pirate", screen);
        Assert.Contains("Canvas/price: 0.99", screen);
        // A dash stands where no sale product exists for the item.
        Assert.Contains("Canvas/discountPurchaseID: -", screen);
        Assert.Contains("Canvas/statusText: purchase failed", screen);
        Play.NoErrors();
    }

    [Fact]
    public void TheModelStageSwitchesHeroAndVehicle()
    {
        // Each click moves the model stage one step, from its first hero and vehicle to the next.
        Play.Boot("StageVehicleController");
        Play.Do("wait 0.1", "click Canvas/NextHeroButton", "click Canvas/NextVehicleButton");

        VanDammShopController stage = UnityEngine.Object.FindObjectOfType<VanDammShopController>();
        Assert.Equal(heroType.pirate, stage.HeroType);
        Assert.Equal(vehicleType.englishBuses, stage.VehicleType);
        Assert.Equal(3, stage.transform.childCount);
        Play.NoErrors();
    }
}
