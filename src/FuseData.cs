/*
 * Keeps one binary-saved settings record, SaveManager.fuseDataSave, holding notification, ad,
 * gift, lottery, coin-rate and share-reward values. Init seeds the gift lists from the gift
 * controller when no file exists yet, then loads the file, and LoadData rebuilds those lists from
 * the same defaults when loading returns null. SetFuseValues then overwrites fields from a
 * string-keyed config, refreshes the gift controller and saves again. LoadData must run before
 * SetFuseValues, because SetFuseValues reads the loaded record and its gift lists without a null
 * check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

[ExecuteInEditMode]
public class FuseData : MonoBehaviour
{
    /// <summary>
    /// Init fills the gift lists on this instance field, while SaveData and LoadData work only on
    /// the static SaveManager.fuseDataSave.
    /// </summary>
    public FuseDataSave fuseDataSave;
    /// <summary>
    /// The single file name used for the exists check, the save and the load.
    /// </summary>
    public string FuseDataName = "FuseData.dat";

    public FuseData()
    {
    }

    public void Init()
    {
        // Set for the whole process before the first exists check, save or load in Init.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // On first run the gift lists are built pairwise from the controller. The loop is bounded
        // by GiftShowCoins, so GiftShowMinutes needs at least as many entries or indexing throws.
        // For example, 3 coin entries and 3 minute entries give two lists of 3 whose slots match.
        if (!CoreSaver.checkFileExists(FuseDataName))
        {
            fuseDataSave.GiftRewards = new List<int>();
            fuseDataSave.GiftIntervals = new List<int>();

            for (int i = 0; i < GameController.Instance.canvasGame.giftController.GiftShowCoins.Count; i++)
            {
                fuseDataSave.GiftRewards.Add(GameController.Instance.canvasGame.giftController.GiftShowCoins[i]);
                fuseDataSave.GiftIntervals.Add(GameController.Instance.canvasGame.giftController.GiftShowMinutes[i]);
            }
            SaveData();
        }
        // The load runs whether or not the file already existed, so the record is always read back
        // after the first save.
        LoadData(true);
    }

    public void SaveData()
    {
        // Writes whatever the static record holds at call time, including any changes
        // SetFuseValues made.
        CoreSaver.SaveBinaryData(FuseDataName, SaveManager.fuseDataSave);
    }

    public void LoadData(bool replaceForce)
    {
        SaveManager.fuseDataSave = CoreSaver.LoadBinaryData<FuseDataSave>(FuseDataName);
        // A null load result produces a fresh record with only the gift lists filled from
        // controller defaults. The other fields keep FuseDataSave's initial values, and nothing is
        // written to disk here.
        if (SaveManager.fuseDataSave == null)
        {
            SaveManager.fuseDataSave = new FuseDataSave();

            SaveManager.fuseDataSave.GiftRewards = new List<int>();
            SaveManager.fuseDataSave.GiftIntervals = new List<int>();
            for (int i = 0; i < GameController.Instance.canvasGame.giftController.GiftShowCoins.Count;i++ )
            {
                SaveManager.fuseDataSave.GiftRewards.Add(GameController.Instance.canvasGame.giftController.GiftShowCoins[i]);
                SaveManager.fuseDataSave.GiftIntervals.Add(GameController.Instance.canvasGame.giftController.GiftShowMinutes[i]);
            }
        }
    }

    /// <summary>
    /// Unknown keys and values that fail to parse are ignored and leave the previous field value.
    /// Keys are compared case-sensitively, and only the first matching branch in the chain runs.
    /// </summary>
    public void SetFuseValues(Dictionary<string, string> fuseConfig)
    {
        Debug.Log("received fuse values");
        if (fuseConfig == null)
        {
            Debug.LogError("Fuse config dictionary is null!");
            return;
        }
        foreach (var pair in fuseConfig)
        {
            int val;
            double dblVal;

            if (pair.Key == "notification_register_games_count")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.NotificationRegisterGamesCount = val;
                }
            }
            else if (pair.Key == "notification_fire_min_hour")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.NotificationMinHour = val;
                }
            }
            else if (pair.Key == "notification_fire_max_hour")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.NotificationMaxHour = val;
                }
            }
            else if (pair.Key == "notification_fire_btw_interval_minutes")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.NotificationFireBtwMinutes = val;
                }
            }
            else if (pair.Key == "notification_fire_min_seconds")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.NotificationFireMinSeconds = val;
                }
            }
            else if (pair.Key == "ads_rewarded_video_interval_minutes")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.AdsRewardedVideoMinutesFrequency = val;
                }
            }
            else if (pair.Key == "ads_video_frequency_games_count")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.AdsVideoFrequency = val;
                }
            }
            else if (pair.Key == "ads_interstitial_frequency_games_count")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.AdsInterstitialFrequency = val;
                }
            }
            else if (pair.Key == "ads_games_show_first_ad")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.AdsGamesToShowFirst = val;
                }
            }
            else if (pair.Key.Contains("gift_reward_"))
            {
                int index;
                // The digits after the last underscore are the index, so "gift_reward_12" writes
                // slot 12. An index outside GiftRewards is skipped like an unreadable value.
                if (int.TryParse(pair.Key.Substring(pair.Key.LastIndexOf('_') + 1), out index) && index >= 0 && index < SaveManager.fuseDataSave.GiftRewards.Count)
                {
                    // The value is parsed only after the index has passed the range check, so a
                    // bad index never changes the list.
                    if (int.TryParse(pair.Value, out val))
                    {
                        SaveManager.fuseDataSave.GiftRewards[index] = val;
                    }
                }
            }
            else if (pair.Key.Contains("gift_interval_"))
            {
                int index;
                // Same index rule as for gift_reward_, inside GiftIntervals.
                if (int.TryParse(pair.Key.Substring(pair.Key.LastIndexOf('_') + 1), out index) && index >= 0 && index < SaveManager.fuseDataSave.GiftIntervals.Count)
                {
                    if (int.TryParse(pair.Value, out val))
                    {
                        SaveManager.fuseDataSave.GiftIntervals[index] = val;
                    }
                }
            }
            else if (pair.Key == "lottery_cost")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.LotteryTicketPrice = val;
                }
            }
            else if (pair.Key == "gold_mode_multyplyer")
            {
                // Parsed as an integer, so a value such as "1.5" fails and the field keeps its old
                // value.
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.CoinsGenGoldModeMoreKoef = val;
                }
            }
            else if (pair.Key == "normal_mode_koef")
            {
                // The server sends a dotted value, read the same whatever the device's culture.
                if (double.TryParse(pair.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out dblVal))
                {
                    // Narrowing to float can drop precision beyond float's range of digits.
                    SaveManager.fuseDataSave.CoinsGenNormalKoef = (float)dblVal;
                }
            }
            else if (pair.Key == "reward_twitter_shared")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.RewardTwitterShared = val;
                }
            }
            else if (pair.Key == "reward_facebook_shared")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.RewardFacebookShared = val;
                }
            }
            else if (pair.Key == "reward_connected_facebook")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.RewardConnectedFacebook = val;
                }
            }
            else if (pair.Key == "ads_iterstitial_frequency_time_minutes")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.AdMobTimeMinutesInterstitialInterval = val;
                }
            }
            else if (pair.Key == "ads_video_frequency_time_minutes")
            {
                if (int.TryParse(pair.Value, out val))
                {
                    SaveManager.fuseDataSave.AdMobTimeMinutesVideoInterval = val;
                }
            }
        }
        // The refresh and save run after every pair has been processed, even when no key matched.
        // The save goes through SaveManager.Instance.fuseData, which writes the static record.
        GameController.Instance.canvasGame.giftController.RefreshData();
        SaveManager.Instance.fuseData.SaveData();
    }
}
