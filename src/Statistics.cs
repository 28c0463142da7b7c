/*
 * Starts a Google Analytics session and logs into PlayFab with the device identifier as a custom
 * ID. Once login succeeds, it loads title data into the fuse settings. SendEvent stores one event
 * in static fields and sends it on a new thread. The event goes to Google Analytics if that
 * component is active, and to PlayFab as a title event if the client is logged in. Init must run
 * before any events reach PlayFab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using System.Threading;
using PlayFab.ClientModels;
using PlayFab.Json;

public class Statistics : MonoBehaviour
{

	private static string eventName;
	private static string parameterName;
	private static string parameterValue;
	private static int parameterAdditionalValue;
	/// <summary>
	/// Set by SendEvent and cleared at the end of LogEventAsync; while it is true, further
	/// SendEvent calls are dropped, not queued.
	/// </summary>
	private static bool sendInProgress = false;
	private static ErrorCallback playFabEventError;

	private static Statistics _instance;
	public static Statistics Instance
	{
		get{
			if (_instance == null)
			{
				// Found once by object name and cached; if no object named StatisticsController
				// exists, GetComponent is called on null and throws.
				_instance = GameObject.Find("StatisticsController").GetComponent<Statistics>();
			}
			return _instance;
		}
	}

	public string PlayFabTitleID;
	private string PlayFabId;
	private string PlayerID;

	public GoogleAnalyticsV4 googleAnalytics;

	public void Init()
	{
		
		sendInProgress = false;

		googleAnalytics.StartSession();

		PlayFabSettings.TitleId = PlayFabTitleID;
		LoginPlayFab (PlayFabTitleID);

	}

	private void GetPlayFabTitleSettings()
	{
		GetTitleDataRequest request = new GetTitleDataRequest();
		PlayFab.PlayFabClientAPI.GetTitleData (request, (result) => {
			SaveManager.Instance.fuseData.SetFuseValues(result.Data);
		}, (error) => {
			Debug.Log ("Got error getting titleData:");
			Debug.Log (error.ErrorMessage);
		}, null);


	}

	/// <param name="titleId">Title identifier.</param>
	private void LoginPlayFab (string titleId)
	{
		LoginWithCustomIDRequest registerRequest = new LoginWithCustomIDRequest ();
		registerRequest.TitleId = titleId;
		registerRequest.CreateAccount = true;
		// CreateAccount makes the first login from a device register a new account tied to its
		// identifier.
		registerRequest.CustomId = SystemInfo.deviceUniqueIdentifier;



		PlayFabClientAPI.LoginWithCustomID(registerRequest, (result) => {
			PlayFabId = result.PlayFabId;
			Debug.Log ("Got PlayFabID: " + PlayFabId);

			// Only a newly created account gets its fuse save data marked random and saved.
			if (result.NewlyCreated)
			{
				SaveManager.fuseDataSave.isRandom = true;
				SaveManager.Instance.fuseData.SaveData();
			}

			// Title data is fetched inside the success callback, so a failed login never requests
			// it.
			GetPlayFabTitleSettings();
		}, (error) => {
			Debug.Log ("Error logging in player with custom ID:");
			Debug.Log (error.ErrorMessage);
			
		}, null);
	}


	void OnEnable()
	{


	}


	void OnDisable()
	{


	}

	#region blackBox

	public static void SendEvent(string eventName, string parameterName, string parameterValue, int parameterAdditionalValue = 0)
	{
		if (sendInProgress) {
			return;
		}

		sendInProgress = true;

		// Null or empty names and values are replaced with Unknown before they are stored.
		if (string.IsNullOrEmpty (parameterName)) {
			parameterName = "Unknown";
		}
		
		if (string.IsNullOrEmpty (parameterValue)) {
			parameterValue = "Unknown";
		}
		
		Statistics.eventName = eventName;
		Statistics.parameterName = parameterName;
		Statistics.parameterValue = parameterValue;
		Statistics.parameterAdditionalValue = parameterAdditionalValue;
		
		// LogEventAsync reads the static fields set above, which is how this one event reaches the
		// new thread.
		Thread requestThread = new Thread (LogEventAsync);
		requestThread.Start ();
	}

	private static void LogEventAsync()
	{


		if(Instance.googleAnalytics.isActiveAndEnabled)
		{
			Instance.googleAnalytics.LogEvent(
				eventName,
				parameterName,
				parameterValue,
				parameterAdditionalValue
			);
		}
		
		
		if (PlayFabClientAPI.IsClientLoggedIn()) {

			
			LogEventRequest request = new LogEventRequest ();
			request.EventName = eventName;

			Dictionary<string, object> bodyDict = new Dictionary<string, object> ();

			// Only the text parameter goes into the PlayFab body; parameterAdditionalValue reaches
			// Google Analytics alone.
			bodyDict.Add(parameterName, parameterValue);
			request.Body = bodyDict;

			WriteTitleEventRequest titleEventRequest = new PlayFab.ClientModels.WriteTitleEventRequest
				{	EventName = eventName,
					Body = bodyDict
				};
			
			PlayFabClientAPI.WriteTitleEvent(titleEventRequest, LogEventCallBack, null, null);
		}
		
		// Cleared right after the calls are issued, without waiting for LogEventCallBack.
		sendInProgress = false;
	}

	private static void LogEventCallBack(PlayFab.ClientModels.WriteEventResponse logResult)
	{
		Debug.Log ("PlayFab log event - " + logResult.CustomData.ToString());
	}

	/// <summary>
	/// Collects player progress from save data, plus the missions passed count, into a hashtable
	/// keyed by display names.
	/// </summary>
	private static Hashtable GetFuseBoxxHash ()
	{
		Hashtable ht = new Hashtable ();
		
		ht.Add ("Best Score", SaveManager.playersDataSave.BestPoints);
		ht.Add ("Coins", SaveManager.playersDataSave.CoinsCount);
		ht.Add ("Games Played", SaveManager.playersDataSave.gamesPlayed);
		ht.Add ("Missions Passed", GameController.Instance.achievmentsManager.tasksManager.missionsPassed);
		ht.Add ("Vehicles Unlocked", SaveManager.playersDataSave.vehiclesUnlocked);
		ht.Add ("Characters Unlocked", SaveManager.playersDataSave.charactersUnlocked);
		
		ht.Add ("Obstacles Level Passed", SaveManager.playersDataSave.ObstaclesLevelPassed);
		ht.Add ("Crash Obstacles Count", SaveManager.playersDataSave.CrashObstaclesCount);

		ht.Add ("Best Obstacles Level Passed", SaveManager.playersDataSave.BestObstaclesLevelPassed);
		
		return ht;
	}


	#endregion

	private void OnDestroy()
	{
		// Ends the Google Analytics session started in Init.
		googleAnalytics.StopSession();
	}

}
