/*
 * Chooses which road obstacle prefab to spawn next. The prefab list is turned into RoadObstacle
 * components once, on first use. getGenObstacle then returns a fixed test obstacle, an obstacle by
 * sequence index, or a weighted random pick. For a random pick, setGenObstaclesList rebuilds the
 * eligible list and its cumulative weight table on every call, and getObstacle(float) maps a
 * random value in that total onto the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesGenerator : MonoBehaviour
{
    public GameObject roadObstacleTestPrefab;

    public List<GameObject> RoadObstacleAssetsPrefab;

    List<RoadObstacle> AllOstaclesWithTutorial;
    List<RoadObstacle> AllObstaclesPrefab;

    List<RoadObstacle> ObstaclesPrefab;


    RoadObstacle testObstacle;

    RoadController roadDelegate;
    List<RoadObstacle> generatedDeathObstacles;

    /// <summary>
    /// Running weight totals aligned with ObstaclesPrefab; sized to every asset, so any eligible
    /// subset fits.
    /// </summary>
    float[] obstaclesGenWeights;
    float weightsSum;
    int obstaclesDiffLength = 4;

    public float evenMinDistance_death;
    public float differentMinDistance_death;
    public float distDipertion_death;

    void Start()
    {
        getAllObstacles();
    }

    RoadObstacle getObstacle(GameObject obstacleGO)
    {
        if (obstacleGO == null)
        {
            return null;
        }
        return obstacleGO.GetComponent<RoadObstacle>();
    }

    /// <summary>
    /// Replaces only the asset list; the cached lists are kept once getAllObstacles has built them.
    /// </summary>
    public void SetObstacles(ObstaclesGenerator oGenerator)
    {
        RoadObstacleAssetsPrefab.Clear();
        foreach(GameObject item in oGenerator.RoadObstacleAssetsPrefab)
        {
            RoadObstacleAssetsPrefab.Add(item);
        }
    }

    /// <summary>
    /// Builds the lists only while AllOstaclesWithTutorial is null; entries without a RoadObstacle
    /// component are skipped, so the lists can be shorter than the asset list.
    /// </summary>
    public List<RoadObstacle> getAllObstacles()
    {
        if (AllOstaclesWithTutorial == null)
        {
            AllObstaclesPrefab = new List<RoadObstacle>();
            ObstaclesPrefab = new List<RoadObstacle>();
            AllOstaclesWithTutorial = new List<RoadObstacle>();
            
            obstaclesGenWeights = new float[RoadObstacleAssetsPrefab.Count];

            testObstacle = getObstacle(roadObstacleTestPrefab);

            foreach (GameObject go in RoadObstacleAssetsPrefab)
            {
                RoadObstacle obstacle = getObstacle(go);
                if (obstacle == null)
                {
                    Debug.LogError("Wrong obstacle in obstacle generator");
                    continue;
                }
                AllObstaclesPrefab.Add(obstacle);
                AllOstaclesWithTutorial.Add(obstacle);
            }
        }
        return AllOstaclesWithTutorial;
    }

    void setGenObstaclesList()
    {
        ObstaclesPrefab.Clear();
        // The last entry of the pool's in-use list is treated as the previous obstacle.
        List<RoadObstacle> currentObstacles = RoadObstaclesPool.instance.currentUsingObjects;

        RoadObstacle lastUsingObstacle = null;
        if (currentObstacles.Count > 0)
        {
            lastUsingObstacle = currentObstacles[currentObstacles.Count - 1];
        }

        int genObstaclesIndex = 0;
        weightsSum = 0f;

        int levelObstaclesGenerated = GameController.Instance.roadGenerator.levelObstaclesGenerated;

        for (int i = 0; i < AllObstaclesPrefab.Count; i++)
        {
            RoadObstacle oObstacle = AllObstaclesPrefab[i];
                // Skips prefabs of the same type as the previous obstacle, so one type is not
                // chosen twice in a row.
                if(lastUsingObstacle == null || oObstacle.obstacleType() != lastUsingObstacle.obstacleType())
                {
                    int minPassedToSpawn = oObstacle.getSkipGen();
                    // An obstacle must pass two gates: enough obstacles generated this level and
                    // enough passed in the player's saved total.
                    if (minPassedToSpawn <= levelObstaclesGenerated)
                    {
                        if(oObstacle.totalGenSkip <= SaveManager.playersDataSave.TotalObstaclesPassed)
                        {
                            weightsSum += oObstacle.getGenWeight();
                            // For example, eligible weights 2, 1 and 3 give the table 2, 3, 6 and
                            // weightsSum 6.
                            obstaclesGenWeights[genObstaclesIndex] = weightsSum;

                            ObstaclesPrefab.Add(oObstacle);
                            genObstaclesIndex++;
                        }
                        
                    }
                }
        }

        if (ObstaclesPrefab.Count < 1)
        {
            // If nothing is eligible, the first prefab is the only choice, and getObstacle returns
            // it whatever value the table holds.
            ObstaclesPrefab.Add(AllObstaclesPrefab[0]);
        }
    }

    RoadObstacle getObstacle(float weightValue)
    {
        // Starts at the last index so that a value above every total still picks an obstacle.
        int selectedIndex = ObstaclesPrefab.Count - 1;
        for (int i = 0; i < ObstaclesPrefab.Count; i++)
        {
            // The first total at or above the value wins; with table 2, 3, 6 the value 2.5 picks
            // index 1.
            if (weightValue <= obstaclesGenWeights[i])
            {
                selectedIndex = i;
                break;
            }
        }
        return ObstaclesPrefab[selectedIndex];
    }

    RoadObstacle getRandObstacle()
    {
        setGenObstaclesList();
        float rand = Random.Range(0f, weightsSum);
        return getObstacle(rand);
    }

    RoadObstacle getSequenceObstacle(int index)
    {
        // Wraps around the list; index 7 with five obstacles gives 2.
        return AllObstaclesPrefab[index % AllObstaclesPrefab.Count];
    }

    public RoadObstacle getGenObstacle(int index)
    {
        // A test prefab set in the inspector overrides both the random and the sequence choice.
        if (roadObstacleTestPrefab == null)
        {
            if (index < 0)
            {
                return getRandObstacle();
            }
            else
            {
                return getSequenceObstacle(index);
            }
        }
        else
        {
            return testObstacle;
        }
    }
}
