using UnityEngine;

/// <summary>
/// The scene's save hub. playersDataSave and fuseDataSave are the fields of the PlayersData and
/// FuseData components, so both names reach one object. Awake loads everything before
/// GameController.Start reads it; FuseData.Init reads the gift controller through
/// GameController.Instance.
/// </summary>
public class SaveManager : MonoBehaviour
{
	public static SaveManager Instance;

	public static string gameName = "Game";
	public static string gameUrl = "https://example.com/game";
	public static string[] hashTags = { "game" };

	public PlayersData playersData;
	public FuseData fuseData;
	public ObstaclesSaver obstaclesSaver;
	public ItemsShop HeroItemsShop;
	public ItemsShop VehicleItemsShop;

	public static PlayersDataSave playersDataSave
	{
		get { return Instance.playersData.playersDataSave; }
		set { Instance.playersData.playersDataSave = value; }
	}

	public static FuseDataSave fuseDataSave
	{
		get { return Instance.fuseData.fuseDataSave; }
		set { Instance.fuseData.fuseDataSave = value; }
	}

	void Awake()
	{
		Instance = this;
		playersData.Init();
		fuseData.Init();
		HeroItemsShop.LoadData();
		VehicleItemsShop.LoadData();
	}
}
