/*
 * Checks how the players save and the fuse values are written, read back and recovered. Play.Boot
 * returns the data folder, and booting again on it reads the files back. Fuse values go in through
 * FuseData.SetFuseValues and come back through LoadData(true) or CoreSaver.LoadBinaryData, and the
 * item shops write their products with SaveData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void FirstLaunchWritesZeroedDataThatTheNextLaunchReadsBack()
    {
        string path = Play.Boot("WorkSceneDev");
        PlayersDataSave first = SaveManager.playersDataSave;
        Assert.True(File.Exists(Path.Combine(path, "PlayersData.dat")));
        // A first launch writes the players file with every listed counter at zero. The gift
        // rewards the gift controller shows match the saved fuse data.
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { first.CoinsCount, first.TotalObstaclesPassed, first.BestObstaclesLevelPassed, first.BestPoints, first.LevelPoints });
        Assert.Equal(WorkSceneDev.canvas.giftController.GiftShowCoins, SaveManager.fuseDataSave.GiftRewards);
        Play.Do("wait 4");
        // Menu(0) turns off the tutorial and the due gift, so the touch starts a run at once.
        ServiceTests.Menu(0);
        Play.Do("touch");
        Play.Drive(8);
        Play.Drive(10, crash: true);
        Assert.True(first.CoinsCount > 0 && first.BestPoints > 0);

        // Booting on the same path gives a new save object read from disk. It holds one game
        // played, the earned coins and best score, and the tutorial off.
        Play.Boot("WorkSceneDev", path);
        PlayersDataSave next = SaveManager.playersDataSave;
        Assert.NotSame(first, next);
        Assert.Equal(new object[] { 1, first.CoinsCount, first.BestPoints, first.TotalObstaclesPassed, false },
            new object[] { next.gamesPlayed, next.CoinsCount, next.BestPoints, next.TotalObstaclesPassed, next.genTutorial });
        Assert.Equal(new List<int> { 20, 40, 60, 100 }, SaveManager.fuseDataSave.GiftRewards);
    }

    [Fact]
    public void DamagedOrMissingFilesFallBackToFreshDataAndTheGiftDefaults()
    {
        string path = Play.NewDataPath();
        // Unreadable contents in both files fall back to a fresh save with the tutorial on and the
        // default gift rewards and intervals.
        File.WriteAllText(Path.Combine(path, "PlayersData.dat"), "damaged");
        File.WriteAllText(Path.Combine(path, "FuseData.dat"), "damaged");
        Play.Boot("WorkSceneDev", path);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { SaveManager.playersDataSave.CoinsCount, SaveManager.playersDataSave.BestPoints, SaveManager.playersDataSave.gamesPlayed });
        Assert.True(SaveManager.playersDataSave.genTutorial);
        Assert.Equal(new List<int> { 20, 40, 60, 100 }, SaveManager.fuseDataSave.GiftRewards);
        Assert.Equal(new List<int> { 5, 30, 60, 120 }, SaveManager.fuseDataSave.GiftIntervals);

        SaveManager.playersDataSave.CoinsCount = 50;
        SaveManager.fuseDataSave.GiftRewards[0] = 1;
        // With both files deleted, LoadData(true) drops in-memory changes such as 50 coins and a
        // gift reward of 1 and returns to the defaults.
        File.Delete(Path.Combine(path, "PlayersData.dat"));
        File.Delete(Path.Combine(path, "FuseData.dat"));
        SaveManager.Instance.playersData.LoadData(true);
        SaveManager.Instance.fuseData.LoadData(true);
        Assert.Equal(0, SaveManager.playersDataSave.CoinsCount);
        Assert.Equal(20, SaveManager.fuseDataSave.GiftRewards[0]);
    }

    [Fact]
    public void FuseValuesApplyTheKeysTheyKnowAndAreSavedOnlyWhenAllApplied()
    {
        Play.Boot("WorkSceneDev");
        FuseData fuse = SaveManager.Instance.fuseData;
        // Only lottery_cost 250 and gift_interval_1 9 apply. gift_reward_12 lies past the four
        // rewards, three is not a number and unknown_key is not known, so those leave the
        // defaults.
        fuse.SetFuseValues(new Dictionary<string, string>
        {
            { "lottery_cost", "250" }, { "gift_reward_12", "77" }, { "gift_interval_1", "9" },
            { "ads_games_show_first_ad", "three" }, { "unknown_key", "5" }
        });
        fuse.LoadData(true);
        FuseDataSave saved = SaveManager.fuseDataSave;
        Assert.Equal(250, saved.LotteryTicketPrice);
        Assert.Equal(new List<int> { 20, 40, 60, 100 }, saved.GiftRewards);
        Assert.Equal(new List<int> { 5, 9, 60, 120 }, saved.GiftIntervals);
        Assert.Equal(1, saved.AdsGamesToShowFirst);
        // The applied interval also reaches the gift controller's minutes.
        Assert.Equal(9, WorkSceneDev.canvas.giftController.GiftShowMinutes[1]);

        saved.LotteryTicketPrice = 1;
        // A null dictionary logs an error and writes nothing, so reloading restores 250 over the
        // unsaved price of 1.
        fuse.SetFuseValues(null);
        Assert.Contains("Fuse config dictionary is null!", Engine.Errors);
        fuse.LoadData(true);
        Assert.Equal(250, SaveManager.fuseDataSave.LotteryTicketPrice);
        // Even with an out-of-range gift key in the same set, lottery_cost 300 is written to the
        // file.
        fuse.SetFuseValues(new Dictionary<string, string> { { "gift_reward_7", "1" }, { "lottery_cost", "300" } });
        Assert.Equal(300, CoreSaver.LoadBinaryData<FuseDataSave>("FuseData.dat").LotteryTicketPrice);
    }

    [Fact]
    public void AnUnlockedProductStaysUnlockedAcrossASaveAndALoad()
    {
        string path = Play.Boot("WorkSceneDev");
        ItemsShop shop = SaveManager.Instance.HeroItemsShop;
        // Hero products 2 and 3 are unlocked, product 2 is put in use, and SaveData writes them.
        shop.getPInfo(2).enabled = shop.getPInfo(2).isUsed = shop.getPInfo(3).enabled = true;
        shop.SaveData();

        Play.Boot("WorkSceneDev", path);
        ItemsShop heroes = SaveManager.Instance.HeroItemsShop;
        // After a reboot, hero product 0 reads enabled and in use along with the changes made
        // above. The vehicle shop's product 2 stays locked.
        Assert.Equal(new[] { true, false, true, true }, heroes.products.GetRange(0, 4).ConvertAll(p => p.enabled));
        Assert.Equal(new[] { true, false, true, false }, heroes.products.GetRange(0, 4).ConvertAll(p => p.isUsed));
        Assert.False(SaveManager.Instance.VehicleItemsShop.getPInfo(2).enabled);
    }
}
