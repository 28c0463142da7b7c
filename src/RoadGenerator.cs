/*
 * Keeps a chain of pooled road segments ahead of the camera, places obstacles one after another
 * along it, and scatters pooled coins around each obstacle. PreStartGame resets the run counters,
 * picks the starting road world and builds the first roads. checkRoadGen then releases the oldest
 * segment once it falls behind and tops the chain up to the camera's generation bound, while
 * checkObstacleGen places the next obstacle once the mark passes the previous obstacle's tail.
 * roadQueue, obstaclesGenList and coinsGenList hold everything spawned in the run, and EndGame
 * empties all three. Saved player data switches tutorial, sequence and gold modes, and the
 * LastRoad setter writes the current road type back into it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RoadGenerator : MonoBehaviour
{
    /// <summary>
    /// Obstacles placed in the current run; PreStartGame resets it to 0, and checkObstacleGen
    /// compares it with the saved best points to decide when to show the result banner.
    /// </summary>
    public int levelObstaclesGenerated;
    public GameObject coinRoadPrefab;
    public GameObject coinVanDammPrefab;
    public enum coinGenType
    {
        leftLine, 
        rightLine,
        middleLine,
        headPosition,
        definedPosition
    }

    // For tutorial
    RoadObstacle tutorialObstacle = null;

    /// <summary>
    /// Range for the random gap between neighbouring coins in a row and for the offset of a single
    /// coin past an obstacle's tail; gold start rows begin twice such a gap after their start
    /// position.
    /// </summary>
    public float coinMinGenDist = 1.0f, coinMaxGenDist = 2.0f;
    /// <summary>
    /// Every coin spawned in the run, kept so RemoveCoins can hand each one back to coinsPool.
    /// </summary>
    private List<GameObject> coinsGenList;
    public float startMarkPosZ;
    public float startObstacleGenPosZ;

    /// <summary>
    /// Candidate X positions for coins: gold start rows use indices 0–1 for one row and 4–5 for the
    /// other, and obstacle coins pick from the whole array.
    /// </summary>
    float[] coinsGenPosesX = new float[] {-1.38f,  -1.89f, -3.7f,  -4.2f,-5.97f,-6.42f };

    public bool isTestMode;
    public StartMarkController startMark;
    public ResultBannerController resultBanner;

    public List<RoadController> roadsList;

    public List<VehicleHeroRoad> vehicleHeroRoad;

    public RoadController testRoad;

    public RoadController tutorialRoad;

    /// <summary>
    /// Index passed to RoadController.GetGenObstacle: -1 when sequence generation is off; otherwise
    /// it starts at 0 and grows by one per obstacle.
    /// </summary>
    int sequencGenIndex = -1;

    public  bool randStartRoad = true;

    /// <summary>
    /// Obstacles to place before the road world advances; Awake raises zero or negative values to
    /// 1.
    /// </summary>
    public int roadChangeCount;

    /// <summary>
    /// Obstacles placed since the last world switch; getNewRoad resets it when it advances
    /// currentRoadWorld.
    /// </summary>
    int currentRoadChangeObstaclesCount = 0;
    int currentRoadWorld;
    public int easeModeGamesPlay = 10;

    /// <summary>
    /// Live road segments, oldest first, because each new one is appended further along +Z; getRoad
    /// searches it and checkRoadGen releases from its front.
    /// </summary>
    Queue<RoadController> roadQueue;
    RoadController lastRoad;

    public RoadController LastRoad
    {
        get { return lastRoad; }
        // Each assignment is mirrored into the saved current road type, with null stored as
        // roadType.notDefined.
        set
        {
            lastRoad = value;
            if (lastRoad != null)
            {
                SaveManager.playersDataSave.currentRoad = lastRoad.RoadType;
            }
            else
            {
                SaveManager.playersDataSave.currentRoad = roadType.notDefined;  
            }
        }
    }
    RoadCameraGenBounds cameraGenBounds;

    /// <summary>
    /// Gate for checkRoadGen: true from PreStartGame until EndGame.
    /// </summary>
    bool shouldGenRoads;

    /// <summary>
    /// Result of the previous GenerateRoadElements call, handed to the next one so each new segment
    /// continues from what the last one produced.
    /// </summary>
    RoadObstacle lastObstacle;

	Vector3 startVanDammPos;
	VanDammeController vanDamm;

    void Start()
    {
    }

    /// <summary>
    /// Only obstacles that carry an ObstacleAnimController are paused; Resume below undoes it the
    /// same way.
    /// </summary>
    public void Pause()
    {
        foreach (var obstacle in obstaclesGenList)
        {
            ObstacleAnimController ctrl = obstacle.GO.GetComponent<ObstacleAnimController>();
            if (ctrl != null)
                ctrl.Pause();
        }
    }
    public void Resume()
    {
        foreach (var obstacle in obstaclesGenList)
        {
            ObstacleAnimController ctrl = obstacle.GO.GetComponent<ObstacleAnimController>();
            if (ctrl != null)
                ctrl.Resume();
        }
    }

    // Use this for initialization
    void Awake()
    {
        // GameController.Instance must already exist when this runs, because the camera's
        // RoadCameraGenBounds and the vanDamme reference are read from it here.
        coinsGenList = new List<GameObject>();
        obstaclesGenList = new List<RoadObstacle>();
        if (roadChangeCount <= 0)
            roadChangeCount = 1;

        cameraGenBounds = GameController.Instance.vanDammeCamera.gameObject.GetComponent<RoadCameraGenBounds>();
        shouldGenRoads = false;
        roadQueue = new Queue<RoadController>();
        vanDamm = GameController.Instance.vanDamme;
    }

    RoadObstacle getObstacle(GameObject obstacleGO)
    {
        if(obstacleGO == null)
            return null;

        RoadObstacle obstacle = obstacleGO.GetComponent<RoadObstacle>();

        return obstacle;
    }
    /// <summary>
    /// Takes a pooled copy of whatever obstacle the tutorial hints screen offers and initialises
    /// it; returns null when the screen offers none.
    /// </summary>
    public RoadObstacle getTutorialObstacle()
    {
        RoadObstacle to = GameController.Instance.canvasGame.tutorialHintsScreen.getRoadObstacle();
        if (to != null)
        {
            RoadObstacle newObstacle = RoadObstacle.getFromPool(to.GO);
            newObstacle.Init();
            return newObstacle;
        }
        return null;
    }

    //---------------------------------------------------
    List<RoadObstacle> obstaclesGenList;
    /// <summary>
    /// Stops tracking an obstacle without pooling it; an obstacle that is not in the list leaves it
    /// unchanged.
    /// </summary>
    public void putObstacleCallBack(RoadObstacle obstacle)
    {
        obstaclesGenList.Remove(obstacle);
    }
    void RemoveObstacles()
    {
        while (obstaclesGenList.Count > 0)
        {
            // The entry is taken off the list before it is pooled, so the list shrinks on every
            // pass and the loop ends even if pooling calls back into putObstacleCallBack.
            RoadObstacle c = obstaclesGenList[obstaclesGenList.Count - 1];
            obstaclesGenList.RemoveAt(obstaclesGenList.Count - 1);
            c.putToPool(true);
        }
    }

    /// <summary>
    /// Returns the first obstacle in spawn order that is not yet passed, or null when the list is
    /// empty or all are passed.
    /// </summary>
    public RoadObstacle getClothestObstacle()
    {
        for (int i = 0; i < obstaclesGenList.Count; i++)
        {
            if (obstaclesGenList[i].isPassed())
                continue;
            else
                return obstaclesGenList[i];
        }
        return null;
    }
    public List<ObstacleAnimController> getObstaclesAnimControllers()
    {
        List<ObstacleAnimController> obst = new List<ObstacleAnimController>();
        foreach (var r in obstaclesGenList)
        {
            ObstacleAnimController ctrl = r.GO.GetComponent<ObstacleAnimController>();
            if (ctrl != null)
                obst.Add(ctrl);
        }
        return obst;
    }

    /// <summary>
    /// Exit type and tail position of the last placed obstacle, written by genObstacle; the next
    /// placement starts from this tail and compares exits with it.
    /// </summary>
    obstacleExit PrevObstacleExit;
    Vector3 PrevObstacleTailMarkPos;

    /// <summary>
    /// Coin budget: genCoins adds 1 per obstacle, spawns no coins while it is negative, and
    /// subtracts a scaled share of the coins it spawns. PreStartGame starts it at -2 or -3, so
    /// starting at -2 the first obstacle makes it -1 and gets no coins, and the second makes it 0
    /// and gets coins.
    /// </summary>
    float coinsGlobalCount = 0;

    public void checkObstacleGen(Vector3 markPos, float genDist)
    {
        RoadObstacle nextObstacle;

        // Some magic: In order to dynamicly change background music

        RoadController c = getRoad(markPos);
        if (c != null)
        {
            // The music follows the road under the mark even before the game state is gameStarted;
            // only obstacle placement waits for that state.
            GameController.Instance.audioController.PlayBackRoadMusic(c.backRoadMusic);
        }

        if (GameController.Instance.getCurrentGameState() != gameState.gameStarted)
            return;

        // With nothing placed yet, the previous tail is taken as 10 units behind the mark (exactly
        // at the mark in tutorial) with an undefined exit.
        if (obstaclesGenList.Count == 0)
        {
            float addPos = -10.0F;
            if (genTutorial())
                addPos = 0;

            nextObstacle = genObstacle(markPos, obstacleExit.notDefined, markPos.z+addPos);
        }
        else
        {
            // A new obstacle is placed only after the mark has moved past the previous obstacle's
            // tail; until then the call does nothing.
            if (PrevObstacleTailMarkPos.z < markPos.z)
            {
                nextObstacle = genObstacle(markPos, PrevObstacleExit, PrevObstacleTailMarkPos.z);
            }
            else
            {
                return;
            }
        }

        // genObstacle gives null in tutorial mode while an earlier tutorial obstacle is still
        // pending or when the hints screen offers none; nothing is counted then.
        if (nextObstacle == null)
        {
            return;
        }

        obstaclesGenList.Add(nextObstacle);
        levelObstaclesGenerated++;
        currentRoadChangeObstaclesCount++;

        // Check on show banner

        int bp = SaveManager.playersDataSave.BestPoints; 
        // The banner appears only once the best score is at least 5, on the obstacle that beats
        // it: with best 7 it shows on the 8th obstacle, 2.5 units past that obstacle's tail, with
        // the value 8.
        if(bp >=5)
        {
            if(levelObstaclesGenerated == bp + 1)
            {
                resultBanner.ShowBanner(nextObstacle.getTailMark().Transform.position.z + 2.5f,bp+1);
            }
            
            
        }
    }

    public void ShowTutorial()
    {
        // The flag is set first because SwitchTutorial reads it back through genTutorial().
        SaveManager.playersDataSave.genTutorial = true;
        GameController.Instance.canvasGame.SwitchTutorial(genTutorial());
    }
    
    public bool genTutorial()
    {
        return SaveManager.playersDataSave.genTutorial;
    }


    public void ObstaclePassed(string obstacleName)
    {
        // Passed obstacles are reported to the tutorial hints screen only in tutorial mode.
        if(genTutorial())
        {
            if(GameController.Instance.canvasGame.tutorialHintsScreen != null)
                GameController.Instance.canvasGame.tutorialHintsScreen.obstaclePassed();
            else
                Debug.LogError("Tutorial screen is null!");
        }
    }

    public void TutorialFinished()
    {
        GameController.Instance.canvasGame.splashScreen.Show(null, null);
        // The tutorial flag is cleared and saved before the restart, so the restarted run does not
        // generate tutorial obstacles.
        SaveManager.playersDataSave.genTutorial = false;
        SaveManager.Instance.playersData.SaveData();

        // Runs EndGame and Restart 0.05 s later, after the splash screen is shown; the method is
        // found by its name string, so renaming TutorialFinishedDelayed breaks this call.
        Invoke("TutorialFinishedDelayed", 0.05f);
    }

    void TutorialFinishedDelayed()
    {
        GameController.Instance.EndGame(false);
        GameController.Instance.Restart(false);
    }

    RoadObstacle genObstacle(Vector3 markPos, 
                             obstacleExit prevObstacleExit,
                             float prevObstacleTailPosZ)
    {
        RoadController roadController = getRoad(markPos);
        if (roadController != null)
            GameController.Instance.audioController.PlayBackRoadMusic(roadController.backRoadMusic);

        // Without a live segment under the mark, the RoadController on the chosen prefab supplies
        // the obstacle settings and generator.
        if (roadController == null)
        {
            roadController = getRoadPrefab().GetComponent<RoadController>();
        }


		RoadObstacle obstacle = null;

        if (genTutorial())
        {
            // Tutorial mode keeps one obstacle at a time: a new one is fetched only when none is
            // tracked or the single tracked one is passed or crashed.
            if ( (obstaclesGenList.Count < 1) ||
                     (obstaclesGenList.Count < 2 && (obstaclesGenList[0].isPassed() || obstaclesGenList[0].isCrashed())))
            {
					obstacle = getTutorialObstacle();
					if(obstacle == null)
						return null;
            }
            else
            {
                return null;
            }
        }

        if (obstacle == null)
        {
            obstacle = roadController.GetGenObstacle(sequencGenIndex);
            // The sequence index moves on only in sequence mode; otherwise it stays -1.
            if (SaveManager.playersDataSave.SequenceGen)
                sequencGenIndex++;
        }

        obstacleExit headExit;
        headExit = obstacle.getHeadMark().obstacle_exit;

        // Random extra spacing between 0 and the road's distDipertion_death.
        float distRand = UnityEngine.Random.Range(0.0F, roadController.obstaclesController.distDipertion_death);

        // Length of the obstacle from its head mark to its tail mark.
        float obDist = Mathf.Abs(obstacle.getHeadMark().Transform.position.z - 
            obstacle.getTailMark().Transform.position.z);

        float newtailposZ;

        // Spacing uses a different minimum depending on whether the new head exit matches the
        // previous tail exit. Example: previous tail 50, differentMinDistance_death 4, length 6
        // and random 1.5 give a tail target of 61.5.
        if (headExit != prevObstacleExit)
        {
            newtailposZ = prevObstacleTailPosZ + roadController.obstaclesController.differentMinDistance_death + 
                obDist + distRand;
        }
        else
        {
            newtailposZ = prevObstacleTailPosZ + roadController.obstaclesController.evenMinDistance_death +
                obDist + distRand;
        }

        // The first obstacle of a run, with no previous exit, is pulled 1 unit closer; tutorial
        // obstacles are pushed 8 units further.
        if (prevObstacleExit == obstacleExit.notDefined)
        {
            newtailposZ -= 1;
        }

        if(genTutorial())
            newtailposZ += 8;

        // setPos gets the tail target plus the offset of the obstacle's pivot from the midpoint of
        // its head and tail marks.
        obstacle.setPos(newtailposZ +
                        getCorrectionPosZ(obstacle));

        // Read after setPos, so the next placement starts from this obstacle's new tail.
        PrevObstacleExit = obstacle.getTailMark().obstacle_exit;
        PrevObstacleTailMarkPos = obstacle.getTailMark().Transform.position;

        if(!genTutorial())
            genCoins(obstacle);

        return obstacle;
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so this always asks for 6 coins per row;
    /// getCoins spawns nothing when posZ is 0.
    /// </summary>
    void genStartCoins(float posZ)
    {
        getCoins(null, UnityEngine.Random.Range(6, 7),true, posZ);
    }
    void genCoins(RoadObstacle obstacle)
    {
        coinsGlobalCount++;

        if (coinsGlobalCount < 0)
            return;

        // Integer ranges give 1 or 2 coins normally and 3 or 4 in gold mode.
        int coinsCount = UnityEngine.Random.Range(1, 3);
        if(SaveManager.playersDataSave.isGoldMode)
        {
            coinsCount = UnityEngine.Random.Range(3, 5);
        }

        int gen = getCoins(obstacle, coinsCount, SaveManager.playersDataSave.isGoldMode);

        // The coins actually spawned are divided by CoinsGenNormalKoef, and in gold mode also by
        // CoinsGenGoldModeMoreKoef, before they are taken from the budget.
        if (SaveManager.playersDataSave.isGoldMode)
        {
            coinsGlobalCount -= gen / SaveManager.fuseDataSave.CoinsGenNormalKoef / SaveManager.fuseDataSave.CoinsGenGoldModeMoreKoef;
        }
        else
        {
            coinsGlobalCount -= gen / SaveManager.fuseDataSave.CoinsGenNormalKoef;
        }
    }


    /// <summary>
    /// Spawns coins and returns how many it placed. With no obstacle it builds two gold start rows,
    /// and only when isGoldMode is set and startPos is non-zero. With an obstacle it places one
    /// coin, a gold row, or coins on the obstacle's own coin marks.
    /// </summary>
    public int getCoins(RoadObstacle obstacle, int coinsN, bool isGoldMode, float startPos = 00)
    {
        if(obstacle == null)
        {
            if(isGoldMode && startPos != 0)
            { 
                int number = coinsN;
                // First row: X from index 0 or 1, Z starting two gaps past startPos, each coin
                // jittered up to 0.3 in X at height 0.05, and Z growing by one random gap per
                // coin.
                float x = coinsGenPosesX[UnityEngine.Random.Range(0, 2)];
                float z = startPos + 2 * UnityEngine.Random.Range(coinMinGenDist, coinMaxGenDist);

                for (int j = 0; j < number; j++)
                {
                    CoinController coin = GameController.Instance.coinsPool.GetObjectFromPool(coinRoadPrefab);

                    Transform ctr = coin.transform;
                    coin.transform.position = new Vector3(
                        x + UnityEngine.Random.Range(-0.3f, 0.3f),
                        0.05f,
                        z);
                    coin.Init();
                    coinsGenList.Add(coin.gameObject);
                    z += UnityEngine.Random.Range(coinMinGenDist, coinMaxGenDist);
                }
                // The second row restarts Z on its own and takes X from index 4 or 5.
                z = startPos + 2 * UnityEngine.Random.Range(coinMinGenDist, coinMaxGenDist);
                x = coinsGenPosesX[UnityEngine.Random.Range(4,6)];
                
                for (int j = 0; j < number; j++)
                {
                    CoinController coin = GameController.Instance.coinsPool.GetObjectFromPool(coinRoadPrefab);
                    
                    Transform ctr = coin.transform;
                    coin.transform.position = new Vector3(
                        x + UnityEngine.Random.Range(-0.3f, 0.3f),
                        0.05f,
                        z);
                    coin.Init();
                    coinsGenList.Add(coin.gameObject);
                    z += UnityEngine.Random.Range(coinMinGenDist, coinMaxGenDist);
                }
                // Two rows of number coins each.
                return number * 2;
            }
            return 0;
        }
        // Coins never exceed the obstacle's coin-mark count or coinsN: 5 marks and coinsN 2 give
        // 2.
        int mi = obstacle.getCoinsCount();
        if (mi > coinsN)
            mi = coinsN;
        // Gold mode ignores the coin marks; outside gold mode this branch is reached only for an
        // obstacle without marks.
        if (mi == 0 || isGoldMode)
        {
            if (!isGoldMode)
            {
                // A single coin at a random X, one random gap past the tail.
                mi = 1;

                CoinController coin = GameController.Instance.coinsPool.GetObjectFromPool(coinRoadPrefab);

                Transform ctr =coin.transform;
                float coinZ = obstacle.getTailMark().transform.position.z;
                coinZ += UnityEngine.Random.Range(coinMinGenDist, coinMaxGenDist);
                
                coin.transform.position = new Vector3(
                    coinsGenPosesX[UnityEngine.Random.Range(0,coinsGenPosesX.Length)],
                    0.05f,
                    coinZ);
                coin.Init();
                coinsGenList.Add(coin.gameObject);
            }
            else
            {
                // A full row of coinsN coins starting at the tail's Z.
                mi = coinsN;
                float x = coinsGenPosesX[UnityEngine.Random.Range(0, coinsGenPosesX.Length)];
                float z = obstacle.getTailMark().transform.position.z;

                for (int j = 0; j < mi; j++)
                {
                    CoinController coin = GameController.Instance.coinsPool.GetObjectFromPool(coinRoadPrefab);

                    Transform ctr = coin.transform;
                   
                    coin.transform.position = new Vector3(
                        x + UnityEngine.Random.Range(-0.3f, 0.3f),
                        0.05f,
                        z);
                    coin.Init();
                    coinsGenList.Add(coin.gameObject);
                    z += UnityEngine.Random.Range(coinMinGenDist, coinMaxGenDist);
                }
            }
        }   
        else
        {
            List<CoinMarkInfo> posesInfo = obstacle.getCoinPoses();
            for (int j = 0; mi - j > 0; j++)
            {
                CoinController coin = GameController.Instance.coinsPool.GetObjectFromPool(coinRoadPrefab);
                int ctr = UnityEngine.Random.Range(0, posesInfo.Count);
                // Each chosen mark is removed from posesInfo, so no two coins share a mark.
                CoinMarkInfo cps = posesInfo[ctr];
                
                GameObject ic = coin.gameObject;
                Transform ctrc = ic.transform;
                
                ctrc.position = cps.GetPos();
                
                // The mark supplies X and Z, but the height is forced to 0.05 like every other
                // coin.
                ctrc.position = new Vector3(ctrc.position.x, 0.05F, ctrc.position.z);

                posesInfo.RemoveAt(ctr);
                
                coin.Init();
                coinsGenList.Add(coin.gameObject);
            }
        }
        return mi;
    }

    

    /// <summary>
    /// Pivot Z minus the midpoint of the head and tail marks: head 10, tail 4 and pivot 8 give 8 -
    /// 7 = 1.
    /// </summary>
    float getCorrectionPosZ(RoadObstacle obstacle)
    {
        Vector3 obstacleHeadPos = obstacle.getHeadMark().Transform.position;
        Vector3 obstacleTailPos = obstacle.getTailMark().Transform.position;

        float zHead = obstacleHeadPos.z;
        float zTail = obstacleTailPos.z;

        float zMiddle = (zTail + zHead) / 2;

        float roz = obstacle.GO.transform.position.z - zMiddle;

        return roz;
    }

    /// <summary>
    /// Returns the first queued segment whose Z span (centre plus or minus extents.z, both ends
    /// inclusive) holds the mark, so on a shared edge the older segment wins; null when none does.
    /// </summary>
    RoadController getRoad(Vector3 markPosition)
    {
        foreach (RoadController rc in roadQueue)
        {
            float maxZ = rc.transform.position.z + rc.
                getRoadBounds().extents.z;
            float minZ = rc.transform.position.z - rc.
                getRoadBounds().extents.z;
            if (maxZ >= markPosition.z && minZ <= markPosition.z)
            {
                return rc;
            }
        }
        return null;
    }



    public void checkRoadGen(float minZ, 
		                             float maxZ)
    {
		if (!shouldGenRoads)
			return;

        if (roadQueue.Count > 0)
        {
            RoadController c = roadQueue.Peek();
            // At most one segment is released per call, and only the oldest, once its centre Z
            // falls below minZ.
            if (c.transform.position.z < minZ)
            {
                RoadController rc = roadQueue.Dequeue();
                rc.Destroy(false);
            }
        }
        GenerateRoads(0.0f);
    }


    public void PreStartGame()
    {
        GameController.Instance.canvasGame.topPanel.distanceTextDigit.color = Color.white;
        resultBanner.HideBanner();
        // Standart road obstacles gen

        levelObstaclesGenerated = 0;
        if (SaveManager.playersDataSave.SequenceGen)
        {
            sequencGenIndex = 0;
        }
        else
        {
            sequencGenIndex = -1;
        }

        // Integer Random.Range(2, 4) gives 2 or 3, so the coin budget starts at -2 or -3.
        coinsGlobalCount = UnityEngine.Random.Range(2, 4) * -1;


        GameController.Instance.canvasGame.SwitchTutorial(genTutorial());
        currentRoadChangeObstaclesCount = 0;

        if (!randStartRoad)
            currentRoadWorld = 0;
        else
        {
            // A random start world is pushed to an even index and wraps to 0: with 5 roads a pick
            // of 3 becomes 4, and with 4 roads it becomes 4 and then 0.
            currentRoadWorld = UnityEngine.Random.Range(0, roadsList.Count);
            if (currentRoadWorld % 2 != 0)
                currentRoadWorld++;
            if (currentRoadWorld >= roadsList.Count)
                currentRoadWorld = 0;
        }
        shouldGenRoads = true;
        lastObstacle = null;
        startVanDammPos = GameController.Instance.vanDamme.transform.position;
        cameraGenBounds.PrestartGame();
        // Runs after the camera bounds helper is prestarted and fills roads up to its
        // genBounds.max.z, with startObstacleGenPosZ passed to each new segment.
        GenerateRoads(startObstacleGenPosZ);
    }

    public void StartingGame()
    {
        if (!genTutorial())
        {
            // Outside tutorial the start mark is placed, and in gold mode the start coin rows
            // begin at the position it returns.
            float mpz = startMark.StartGame(startMarkPosZ);

            if (SaveManager.playersDataSave.isGoldMode)
                genStartCoins(mpz);
        }
    }
    public void StartGame()
    {
        cameraGenBounds.StartGame();
    }

    public void EndGame()
    {
        // Generation stops first; LastRoad becomes null and roadQueue empties, which together make
        // the next GenerateRoads build a fresh first segment.
        shouldGenRoads = false;
        LastRoad = null;
        lastObstacle = null;
        RemoveRoads();
        RemoveCoins();
        RemoveObstacles();
        startMark.EndGame();
        cameraGenBounds.EndGame();
    }
    private void RemoveCoins()
    {
        while (coinsGenList.Count > 0)
        {
            GameObject c = coinsGenList[coinsGenList.Count - 1];
            coinsGenList.RemoveAt(coinsGenList.Count - 1);
            GameController.Instance.coinsPool.PoolObject(c);
        }
    }
    void RemoveRoads()
    {
        while (roadQueue.Count > 0)
        {
            RoadController rc = roadQueue.Dequeue();
            // Segments are released here with Destroy(true), while checkRoadGen uses
            // Destroy(false).
            rc.Destroy(true);
        }
    }
    void GenerateRoads(float startGenPos)
    {
        // The first segment stays at the local position taken from its prefab in getNewRoad.
        if(LastRoad == null && roadQueue.Count == 0)
        {
            RoadController road = getNewRoad();
            LastRoad = road;
            roadQueue.Enqueue(road);
            lastObstacle = road.GenerateRoadElements(lastObstacle, startGenPos);
        }

        // Adds segments while the far edge of the last one (centre plus half its length) is short
        // of the camera's generation bound. Each new centre sits half of each length past the
        // last: centre 100, length 40 and a new length of 30 give 135.
        while (LastRoad.Transform.position.z + LastRoad.getRoadBounds().size.z / 2 <
            cameraGenBounds.genBounds.max.z)
        {
            RoadController road = getNewRoad();
            Bounds b1 = LastRoad.getRoadBounds();
            Bounds b2 = road.getRoadBounds();
            road.SetPosition(new Vector3(LastRoad.Transform.position.x, 
                LastRoad.Transform.position.y, 
                LastRoad.Transform.position.z + b1.size.z / 2 + b2.size.z / 2));

            roadQueue.Enqueue(road);

            lastObstacle = road.GenerateRoadElements(lastObstacle, startGenPos);
            LastRoad = road;
        }
    }

    /// <summary>
    /// Returns the road of the first VehicleHeroRoad entry matching the saved hero and vehicle, or
    /// null.
    /// </summary>
    GameObject getComplect()
    {
        foreach(VehicleHeroRoad vhr in vehicleHeroRoad)
        {
            if(vhr.hero == SaveManager.playersDataSave.currentHero && vhr.vehicle == SaveManager.playersDataSave.currentVehicle)
            {
                return vhr.road.gameObject;
            }
        }
        return null;
    }
    GameObject getRoadPrefab()
    {
        // Precedence: the tutorial road in tutorial mode, then the test road in sequence mode,
        // then the hero and vehicle road, then roadsList[currentRoadWorld]; a null tutorialRoad or
        // testRoad skips its step.
        if (tutorialRoad == null || !genTutorial())
        {
            if (testRoad == null || !SaveManager.playersDataSave.SequenceGen)
            {
                GameObject resultPrefab;
                GameObject complect = getComplect();
                if (complect == null)
                {
                    resultPrefab = roadsList[currentRoadWorld].gameObject;
                }
                else
                {
                    resultPrefab = complect;
                }
                return resultPrefab;
            }
            else
                return testRoad.gameObject;
        }
        else
            return tutorialRoad.gameObject;
    }
    public RoadController getNewRoad()
    {
        GameObject prefab = getRoadPrefab();
        IPool pool = RoadsPool.instance.GetObjectForType<RoadController>(prefab);

        if (pool == null)
        {
            Debug.Log("Cant get the road from pool");
            return null;
        }

        GameObject road = pool.GO;
        road.transform.localPosition = prefab.transform.localPosition;

        RoadController rc = road.GetComponent<RoadController>();

        // The world advance happens after the prefab is chosen, so it changes the road picked on
        // the next call. It runs only in gameStarted outside test mode, when enough obstacles have
        // been placed or the fetched road is a transition, and wraps to 0 at the end of roadsList.
        if (isTestMode == false && GameController.Instance.getCurrentGameState() == gameState.gameStarted)
        {
			if(currentRoadChangeObstaclesCount >= roadChangeCount || rc.isTransition)
			{
                currentRoadChangeObstaclesCount = 0;
				currentRoadWorld++; 
				if(currentRoadWorld == roadsList.Count)
				{
					currentRoadWorld = 0;
				}
			} 
        }
        return rc;
    }
}
