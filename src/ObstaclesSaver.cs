/*
 * Keeps per-obstacle statistics in ObstacleInfo records keyed by ID, which is the obstacle
 * GameObject's name. The records are held twice: as a list, and as a dictionary used for lookups.
 * Refresh builds the list from the road obstacle pool when none exists, then syncInfos rebuilds
 * both views. Game events call ObstaclePassed, ObstacleCrashed and ObstaclePushed, which update
 * counters and player data and then forward to the achievements manager. They change nothing while
 * the road generator reports tutorial mode. Refresh must run before the callbacks, getInfo or
 * getObstacleReadableNames, because each of them dereferences ObstacleInfos.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One obstacle's record. ID must equal the obstacle GameObject's name, because the callbacks look
/// records up by obstacle.name.
/// </summary>
public class ObstacleInfo
{
    public string ID;
    public string name;
    public string localizedName;
    public float  currentWeight;
    public int    passWeight;
    public int    skipCount;
    public int passCount;
    public int crashCount;
    public bool isAsset;

    public void Show()
    {
    }

}

public class ObstaclesSaver : MonoBehaviour
{
    public string fileName = "ObstaclesInfo.dat";


    public RoadObstacle lastCrashObstacle;

	/// <summary>
	/// Lookup view, rebuilt from ObstacleInfosSaveList by syncInfos. It is null until Refresh runs.
	/// </summary>
	[System.NonSerialized]
    public Dictionary<string, ObstacleInfo> ObstacleInfos;
    public List<ObstacleInfo> ObstacleInfosSaveList;

    GameObject interractGO = null;

    #region Public methods

    public void Refresh()
    {

        // Built only when the list is null. An existing list is kept as it is, so obstacles added
        // to the pool later get no entry, and ObstacleInfos[ID] in the callbacks would then throw
        // KeyNotFoundException.
        if( ObstacleInfosSaveList == null)
        {
            ObstacleInfosSaveList = new List<ObstacleInfo>();
            foreach (RoadObstacle roadObstacle in GameController.Instance.roadObstaclesPool.allAbstacles)
            {
                ObstacleInfo info = new ObstacleInfo();
                info.ID = roadObstacle.GO.name;
                info.skipCount = roadObstacle.getSkipGen();
                info.currentWeight = roadObstacle.getGenWeight();
                info.passWeight = roadObstacle.getPassPoints();
                
                info.name = roadObstacle.getName();
                info.localizedName = roadObstacle.getLocalizedName();

                ObstacleInfosSaveList.Add(info);
            }
        }
        
       
        syncInfos();
    }

    #endregion

    /// <summary>
    /// Clears the old dictionary instance and replaces it with a new one, then rebuilds the list
    /// from that dictionary. Duplicates are dropped in both views; for example, a list with IDs A,
    /// B, A becomes the dictionary {A, B} and then the list [A, B], keeping the first A.
    /// </summary>
    void syncInfos()
    {
        if(ObstacleInfos != null)
        {
           ObstacleInfos.Clear();
        }
        ObstacleInfos = convertInfos(ObstacleInfosSaveList);
        ObstacleInfosSaveList = convertInfos(ObstacleInfos);
    }

    /// <summary>
    /// Order follows the dictionary's enumeration, matching getObstacleNames for the same
    /// dictionary. Each name is also written to the log.
    /// </summary>
    public string[] getObstacleReadableNames()
    {
        int count = ObstacleInfos.Count;
        string[] names = new string[count];
        int i = 0;
        foreach (var kvp in ObstacleInfos)
        {
			Debug.Log( kvp.Value.localizedName );
            names[i] = kvp.Value.localizedName;
            i++;
        }

        return names;
    }

    public string[] getObstacleNames()
    {
        // Before Refresh, this falls back to the pool's prefab names. Afterwards it returns the
        // dictionary keys, which come from the pool objects' GameObject names.
        if (ObstacleInfos == null)
        {
            string[] names = new string[GameController.Instance.roadObstaclesPool.objectPrefabs.Length];
            for (int i = 0; i < GameController.Instance.roadObstaclesPool.objectPrefabs.Length; i++)
            {
                names[i] = GameController.Instance.roadObstaclesPool.objectPrefabs[i].name;
            }

            return names;
        }


        int count = ObstacleInfos.Count;
        string[] obstacleIDs = new string[count];
        int j = 0;
        foreach (var kvp in ObstacleInfos)
        {
            obstacleIDs[j] = kvp.Key;
            j++;
        }

        return obstacleIDs;
    }

    #region Private methods

    /// <summary>
    /// Writes each key back into its record's ID, so ID and key always agree in the rebuilt list.
    /// </summary>
    List<ObstacleInfo> convertInfos(Dictionary<string, ObstacleInfo> ObstacleInfosDict)
    {
        List<ObstacleInfo> obstacleInfosList = new List<ObstacleInfo>();
        foreach (KeyValuePair<string, ObstacleInfo > kvp in ObstacleInfosDict)
        {
            kvp.Value.ID = kvp.Key;
            obstacleInfosList.Add(kvp.Value);
        }

        return obstacleInfosList;
    }

    Dictionary<string, ObstacleInfo  > convertInfos(List<ObstacleInfo > ObstacleInfosList) 
    {
        Dictionary<string, ObstacleInfo> ObstacleInfosDict = new Dictionary<string, ObstacleInfo>();


        foreach (ObstacleInfo o in ObstacleInfosList)
        {
            // The first record with a given ID wins; without this check, Dictionary.Add would
            // throw on a duplicate.
            if (!ObstacleInfosDict.ContainsKey(o.ID))
            {
                ObstacleInfosDict.Add(o.ID, o);
            }
        }

        return ObstacleInfosDict;
    }

    #endregion

    /// <summary>
    /// Unknown names give null rather than an exception, but ObstacleInfos must already be built.
    /// </summary>
    public ObstacleInfo getInfo(string obstacleName)
    {
        if (ObstacleInfos.ContainsKey(obstacleName))
        {
            return ObstacleInfos[obstacleName];
        }
        return null;
    }

    #region Callbacks

    public void ObstaclePassed(GameObject obstacle)
    {
        string ID = obstacle.name;
        // The road generator is told about the pass before the tutorial check, so it is informed
        // even during the tutorial.
        GameController.Instance.roadGenerator.ObstaclePassed(ID);

        if (GameController.Instance.roadGenerator.genTutorial())
        {
            return;
        }

        ObstacleInfos[ID].passCount++;
        // Each pass adds 1 to LevelPoints, ObstaclesLevelPassed and TotalObstaclesPassed. The
        // on-screen points then show the new LevelPoints value.
        SaveManager.playersDataSave.LevelPoints++;
        SaveManager.playersDataSave.ObstaclesLevelPassed++;
        SaveManager.playersDataSave.TotalObstaclesPassed++;
        
        GameController.Instance.canvasGame.setPointsText(SaveManager.playersDataSave.LevelPoints);

        GameController.Instance.achievmentsManager.ObstaclePassed(obstacle);

    }


    public void ObstacleCrashed(GameObject obstacle)
    {
        if (GameController.Instance.roadGenerator.genTutorial())
        {
            return;
        }

        string ID = obstacle.name;

        RoadObstacle robstacle = obstacle.GetComponent<RoadObstacle>();

        // Objects without a RoadObstacle component leave the previous lastCrashObstacle in place.
        if(robstacle != null)
        {
            lastCrashObstacle = robstacle;
        }


        ObstacleInfos[ID].crashCount++;

        GameController.Instance.achievmentsManager.ObstacleCrashed(obstacle);
       
    }


    /// <summary>
    /// A push changes no counters here; it is only reported to the achievements manager.
    /// </summary>
    public void ObstaclePushed(GameObject obstacle)
    {
        if (GameController.Instance.roadGenerator.genTutorial())
        {
            return;
        }

        string ID = obstacle.name;
        GameController.Instance.achievmentsManager.ObstaclePushed(obstacle);

    }

    #endregion

}
