/*
 * Init makes sure a save file exists, writing one first if needed, then loads it into the static
 * SaveManager.playersDataSave. If the load yields nothing, a fresh PlayersDataSave is created in
 * its place.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;


[ExecuteInEditMode]
public class PlayersData : MonoBehaviour
{
	public PlayersDataSave playersDataSave;

    public string PlayersDataName = "PlayersData.dat";


	public void Init() 
	{           
        // Set before the first CoreSaver call, so it is in place before BinaryFormatter is used.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        if (CoreSaver.checkFileExists(PlayersDataName) == false)
        {
            playersDataSave.CoinsCount = 0;
            playersDataSave.TotalObstaclesPassed = 0;
            playersDataSave.BestObstaclesLevelPassed = 0;
            playersDataSave.BestPoints = 0;
            playersDataSave.LevelPoints = 0;
            playersDataSave.ObstaclesLevelPassed = 0;
            SaveData();
   
		}

		LoadData (true);
	}

    public void BeatTaskScore()
    {
        // Strictly above 20: a level with 21 points raises the PlayerPrefs counter, but one with
        // 20 does not.
        if(SaveManager.playersDataSave.LevelPoints > 20)
           SaveManager.playersDataSave.ScoresBeatPassed++;
    }

	 public void SaveData()
	{
		CoreSaver.SaveBinaryData ( PlayersDataName, SaveManager.playersDataSave); 

	} 



	public void LoadData(bool replaceForce)
	{
		// Null from CoreSaver, whether the file is missing, unreadable or of the wrong type, is
		// replaced just below.
		SaveManager.playersDataSave = CoreSaver.LoadBinaryData<PlayersDataSave>( PlayersDataName);
		
		if( SaveManager.playersDataSave == null )
		{
			SaveManager.playersDataSave = new PlayersDataSave();


			playersDataSave.CoinsCount = 0;
			playersDataSave.TotalObstaclesPassed = 0;
			playersDataSave.BestObstaclesLevelPassed = 0;
			playersDataSave.BestPoints = 0;
			playersDataSave.LevelPoints = 0;
			playersDataSave.ObstaclesLevelPassed = 0;

		}

	}

}
