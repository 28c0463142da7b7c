/*
 * Stores player progress and settings (PlayersDataSave) and tunable game values (FuseDataSave),
 * and reads and writes any serializable object as a BinaryFormatter file in the app's persistent
 * data folder (CoreSaver). BinaryFormatter writes every field of a [Serializable] class, private
 * ones included, and skips fields marked [NonSerialized]. It does not run field initializers when
 * it loads, so skipped fields come back as 0 or false. ScoresBeatPassed is the one value kept in
 * PlayerPrefs instead of the binary file.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System;
using System.IO;

#pragma warning disable
/// <summary>
/// Serialized in full through CoreSaver. The [SerializeField] attributes only affect Unity's own
/// serializer and have no effect on what BinaryFormatter writes.
/// </summary>
[System.Serializable]
public class PlayersDataSave
{
	public bool genTutorial = true;
	public vehicleType currentVehicle;
	public heroType currentHero;
	public roadType currentRoad;

	public vehicleType currentVehicleSlot;
	public heroType currentHeroSlot;


	[UnityEngine.SerializeField]
	private int coinsCount = 555;
    [UnityEngine.SerializeField]
    private int totalObstaclesPassed = 666;
    [UnityEngine.SerializeField]
    private int bestObstaclesLevelPassed = 666;
    [UnityEngine.SerializeField]
    private int bestPoints = 666;

	public bool SoundOn = true;
    public bool MusicOn = true;
    public bool CastShadows = true;
    public bool AutoRecord = true;
    public bool ShowAds = true;


    public int CrashObstaclesCount = 0;
    public int PassTutorialCount = 0;


    /// <summary>
    /// Not written to the file. After LoadBinaryData it is false, whatever the initializer says,
    /// because BinaryFormatter does not run initializers.
    /// </summary>
    [NonSerialized]
    public bool isHighScore = false;

	 public bool DeathCaptureVideo;

    [UnityEngine.SerializeField]
    private int levelPoints = 666;
    /// <summary>
    /// Also skipped by the binary file, so it reads 0 after a load rather than its initializer
    /// value.
    /// </summary>
    [NonSerialized]
    private int obstaclesLevelPassed = 666;

    public bool SequenceGen;

    public bool FreeGiftTaken;

    public string Language;

    [NonSerialized]
    public vehicleType shopVehicle;
    [NonSerialized]
    public heroType shopHero;

    public long startGiftTime = 0;
    public int giftPeriods;

    //tasks block
    public int currentTask = 0;
    [NonSerialized]
    public int PrevCoinsCount = 0;
    public int charactersUnlocked;
    public int vehiclesUnlocked;
    public int rareUnlocked;
    public int missionsPassed;
    public int gamesPlayed;
    public int GamesPlayedAfterLottery = -1;

    //tasks block end

    public int lastIntervalTimestamp = 0;
    public int lastRewardVideoTimestamp = 0;

	public bool alreadyRated;

    public bool isProposalConnectedFacebook = false;
    public bool isProposalFacebookShared = false;
    public bool isProposalTwitterShared = false;
    public bool isProposalRecorded = false;
    public int ProposalWatchedAdsTimestamp = 0;

    public bool isGoldMode = false;
    public int GMGiftReward = -1;

    // notifications
    public int NotificationRegisterGamesCount = 15;
    public int NotificationMaxHour;
    public int NotificationMinHour;


    public int CoinsCount
    {
        get { return coinsCount; }
        set { coinsCount = value; }
    }

    public int TotalObstaclesPassed
    {
        get { return totalObstaclesPassed; }
        set { totalObstaclesPassed = value; }
    }

    public int BestObstaclesLevelPassed
    {
        get { return bestObstaclesLevelPassed; }
        set { bestObstaclesLevelPassed = value; }
    }

    public int BestPoints
    {
        get { return bestPoints; }
        set { bestPoints = value; }
    }

    public int LevelPoints
    {
        get { return levelPoints; }
        set { levelPoints = value; }
    }

    public int ObstaclesLevelPassed
    {
        get { return obstaclesLevelPassed; }
        set { obstaclesLevelPassed = value; }
    }

    public int notificationGiftModalInterval;
    public int notificationGoldModeModalInterval;
    public int notificationGiftModalLeftCounts;
    public int notificationGoldModeModalLeftCounts;

    public int LotteryTicketsTaken;

    /// <summary>
    /// Backed by the PlayerPrefs key "ScoresTaskBeat" rather than this object. The getter returns 0
    /// when the key has never been set. Each assignment calls PlayerPrefs.Save at once, so `++`
    /// costs one read and one disk save.
    /// </summary>
    public int ScoresBeatPassed
    {
        get
        {
            return PlayerPrefs.GetInt("ScoresTaskBeat");
        }
        set
        {
            PlayerPrefs.SetInt("ScoresTaskBeat", value);
            PlayerPrefs.Save();
        }
    }
}
#pragma warning restore

/// <summary>
/// Configuration values with defaults. GiftRewards and GiftIntervals have no initializer and stay
/// null until something assigns them.
/// </summary>
[System.Serializable]
public class FuseDataSave
{
    public List<int> GiftRewards;
    public List<int> GiftIntervals;
    public bool isRandom;

    public int NotificationRegisterGamesCount = 20;
    public int NotificationMaxHour = 23;
    public int NotificationMinHour = 7;
    public int NotificationFireBtwMinutes = 5;
    public int NotificationFireMinSeconds = 900;

    public int AdsInterstitialFrequency = 10;
    public int AdsVideoFrequency = 30;

    public int AdMobTimeMinutesInterstitialInterval = 5;
    public int AdMobTimeMinutesVideoInterval = 20;
	public int AdsRewardedVideoMinutesFrequency = 5;


	public int AdsGamesToShowFirst = 1;

    public int LotteryTicketPrice = 100;

    public float CoinsGenNormalKoef = 0.5f;
    public int CoinsGenGoldModeMoreKoef = 4;

    // proposal coin consts
    public int RewardConnectedFacebook = 20;
    public int RewardFacebookShared = 20;
    public int RewardTwitterShared = 20;
}

/// <summary>
/// Writes and reads the save classes as BinaryFormatter files under Application.persistentDataPath.
/// </summary>
public static class CoreSaver
{
	/// <summary>
	/// fileName is relative. The same name always resolves to the same file under
	/// Application.persistentDataPath.
	/// </summary>
	static string getPath(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	public static bool checkFileExists(string fileName)
	{
		return File.Exists(getPath(fileName));
	}

	/// <summary>
	/// File.Create truncates any existing file before Serialize runs. Unlike LoadBinaryData, this
	/// method lets I/O and serialization exceptions reach the caller. `using` still closes the
	/// stream when one is thrown.
	/// </summary>
	public static void SaveBinaryData(string fileName, object data)
	{
		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.Create(getPath(fileName)))
		{
			bf.Serialize(file, data);
		}
	}

	/// <summary>
	/// Null when the file is missing or cannot be read as a T.
	/// </summary>
	public static T LoadBinaryData<T>(string fileName) where T : class
	{
		// Checking first means a missing file returns null quietly, while unreadable files log a
		// warning below.
		if (!checkFileExists(fileName))
		{
			return null;
		}
		try
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.OpenRead(getPath(fileName)))
			{
				// `as T` turns an object of another type into null without throwing. Callers
				// therefore get the same null for a missing, corrupt or mismatched file.
				return bf.Deserialize(file) as T;
			}
		}
		catch (Exception e)
		{
			// Any failure while opening or deserializing is logged and becomes null, so the caller
			// must supply its own fallback object.
			Debug.LogWarning("Can't load " + fileName + ": " + e.Message);
			return null;
		}
	}
}
