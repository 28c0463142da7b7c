/*
 * Runs one pooled road obstacle. Awake snapshots the prefab's own transform, type and collider
 * values into a default settings object. Init then applies either a random entry of
 * obstacleSettings or that default, and resets pose, animations, coins, shadows and flags. Each
 * RoadObstacleCollider is bound through SetSettings and reports impacts back through
 * obstacleCrashCallBack and obstaclePushCallBack, which notify observers and the save system.
 * Update sends the obstacle back to RoadObstaclesPool once the player node is more than 18 units
 * past its tail. Awake must run before Init, because Init relies on defaultSetting and the cached
 * transform and animation.
 */
using System.Collections.Generic;
using UnityEngine;

//контроллер дорожных препятствий
public class RoadObstacle : MonoBehaviour,IPool
{
	/// <summary>
	/// Key for localization ("obstacle_" + name) and statistics; this field hides the inherited
	/// Object.name, which is why gameObject.name is used where the scene object's name is wanted.
	/// </summary>
	public string                          name;
	/// <summary>
	/// Alternative configurations: Init picks one at random, and falls back to defaultSetting when
	/// the list is null or empty.
	/// </summary>
	public List<RoadObstacleSettings>      obstacleSettings;
	[HideInInspector]
	public RoadObstacleSettings            currentSetting;
	/// <summary>
	/// Built in Awake from the prefab's own layout; also supplies per-collider values when the
	/// chosen settings carry no collider list.
	/// </summary>
	private RoadObstacleSettings           defaultSetting;
	public bool                            hideShadowsAfterCrash;
	public bool                            hideShadowsAfterPush;
	public List<GameObject>     shadowsList;

	/// <summary>
	/// Stopped on the first crash or push, and restarted by Init only if not already playing; the
	/// non-stop list is played again on every Init and never stopped here.
	/// </summary>
	public List< Animation >               idleStopAnimations;
	public List< Animation >                   idleNonStopAnimations;
	/// <summary>
	/// Played at time 0 with speed 0, which freezes the obstacle on the clip's first frame as its
	/// start pose.
	/// </summary>
	public AnimationClip                     startPosAnimationClip;

	/// <summary>
	/// SetDown sets isDown only when this is true and impactOnAllColliders is false; once down,
	/// every collider ignores further push and crash until Init clears it.
	/// </summary>
	public bool                            stopColidersAfterImpact = true;
	public bool                            impactOnAllColliders;
	private bool                           isDown =false;

	/// <summary>
	/// Edge marks whose z positions give the head and tail offsets from the obstacle's origin.
	/// </summary>
	public RoadObstacleEdgeMark            headObstacle;
	public RoadObstacleEdgeMark            tailObstacle;  
	/// <summary>
	/// Update compares the tail mark's z with the player node to decide when to pool the obstacle.
	/// </summary>
	public GameObject             headRenderMark;
	public GameObject             tailRenderMark;

	private Bounds                         roadBounds;

	/// <summary>
	/// Paired by index with colliderSettings entries in SetSettings.
	/// </summary>
	public List<RoadObstacleCollider>      obstacleColliders;
	
	public int                             genWeight=1;
	public int                             points=1;
	
	/// <summary>
	/// Created in Awake and never cleared here, so an observer added twice is notified twice.
	/// </summary>
	private List<ICrashObserver>           crashObservers;
	private List<IPushObserver>            pushObservers;

	private Vector3                        startPos;
	
	private bool _isPooled;
	
	
	private string animationBackName;
	
	public Animation Animation
	{
		get{ return animationCached; }
	}

	void Awake()

	{
		tailRMTransform = tailRenderMark.transform;
		transformCached=GetComponent<Transform>();
		crashObservers     = new List<ICrashObserver>();
		pushObservers      = new List<IPushObserver>();
		roadGenerator=GameController.Instance.roadGenerator;
		// Fetched before setDefaultSettings so the default can copy its animationTrigger.
		animController = GetComponent<ObstacleAnimController>();
		if (startPosAnimationClip)
		{
			// Registers the start-pose clip under its own name so it can later be played by name.
			GetComponent<Animation>().AddClip(startPosAnimationClip,startPosAnimationClip.name);
		}
		if (shadowsList==null)
		{
			shadowsList=new List<GameObject>();
		}

		setDefaultSettings();
		if (CoinNode != null)
		{
			coinsInfo = CoinNode.GetComponentsInChildren<CoinMarkInfo>();
		}
        animationCached = GetComponent<Animation>();
    }
    
    void setDefaultSettings()
    {
        
        // Settings objects are cloned from prefabs held by GameController and parented under this
        // obstacle, so Unity destroys them along with it.
        defaultSetting=Instantiate (GameController.Instance.rSettingsPrefab.gameObject).GetComponent<RoadObstacleSettings>();
        defaultSetting.transform.SetParent(gameObject.transform);
        // The current local scale, rotation and position become the morph values Init reapplies,
        // so the default reproduces the prefab's placement.
        defaultSetting.morphScale = gameObject.transform.localScale;
        defaultSetting.morphRotaion=gameObject.transform.localEulerAngles;
        defaultSetting.morphPos=gameObject.transform.localPosition;
        defaultSetting.oType=ObstacleType;
        defaultSetting.startPosAnimationClip=startPosAnimationClip;
        
     
        
        defaultSetting.colliderSettings= new List<RoadObstacleColliderSettings>();
        if (animController!=null)
        {
            defaultSetting.animationTrigger=animController.animationTrigger;
        }
        // One settings object per collider, in the same order, copying its inspector values; the
        // collider's tag becomes genType, and unknown tags map to Untagged.
        for (int i = 0; i < obstacleColliders.Count; i++)
        {
            RoadObstacleColliderSettings collSetting=Instantiate (GameController.Instance.rColliderSettingsPrefab.gameObject).GetComponent<RoadObstacleColliderSettings>();
            collSetting.transform.SetParent(defaultSetting.transform);
            collSetting.pushForce=obstacleColliders[i].pushForce;
            collSetting.crashForce=obstacleColliders[i].crashForce;
            collSetting.pushRotateForce=obstacleColliders[i].pushRotateForce;
            collSetting.crashRotateForce=obstacleColliders[i].crashRotateForce;
            collSetting.pushDispertionForce=obstacleColliders[i].pushDispertionForce;
            collSetting.crashDispertionForce=obstacleColliders[i].crashDispertionForce;
            collSetting.crashAnimation=obstacleColliders[i].crashAnimation;
            collSetting.pushAnimation=obstacleColliders[i].pushAnimation;
            collSetting.pushSound=obstacleColliders[i].pushSound;
            collSetting.crashSound=obstacleColliders[i].crashSound;
            collSetting.genType=RoadObstacleCollider.getObstacleType(obstacleColliders[i].tag);
            collSetting.hitFrontEdge=obstacleColliders[i].hitFrontEdge;
            defaultSetting.colliderSettings.Add(collSetting);
        }
    }
    
	void OnDrawGizmosSelected()
	{
		Gizmos.color=Color.green;
		Gizmos.DrawSphere (tailRenderMark.transform.position, 0.2f);
		Gizmos.DrawSphere            (headRenderMark.transform.position, 0.2f);	
	}
	public  void AddCrashObserver(ICrashObserver observer)
	{
		crashObservers.Add(observer);
	}
	
	public  void AddPushObserver(IPushObserver observer)
	{
		pushObservers.Add(observer);
	}
    
	/// <summary>
	/// Takes the clip from the current settings when there are any, replacing the field, then
	/// freezes it at time 0 so the obstacle snaps back to its start pose; does nothing when no clip
	/// is set.
	/// </summary>
	public void ResetAnimatin()
	{
		if (currentSetting!=null)
		{
			startPosAnimationClip = currentSetting.startPosAnimationClip;
		}
		
		if (startPosAnimationClip == null) return;
		

			 if (startPosAnimationClip!=null)
		     {
			     animationCached.enabled=true;
                 
			     animationCached[startPosAnimationClip.name].time = 0f;
			     animationCached[startPosAnimationClip.name].speed=0f;
			     animationCached.Play(startPosAnimationClip.name);
		     }
	}

	/// <summary>
	/// Lets a single impact disable the whole obstacle, since every collider checks getDown before
	/// reacting.
	/// </summary>
	public void SetDown()
	{
		if (stopColidersAfterImpact && !impactOnAllColliders)
		isDown = true;
	}

	public bool getDown()
	{
		return isDown;
	}
	
	
	public string getName()
	{
		return name;
	}
	/// <summary>
	/// Example: a name of "cone" looks up the key "obstacle_cone".
	/// </summary>
	public string getLocalizedName()
	{
		return I2.Loc.ScriptLocalization.Get("obstacle_"+name);
	}
    
	/// <summary>
	/// Each collider receives the entry at its own index, taken from _settings when its collider
	/// list is non-empty and from defaultSetting otherwise, so the chosen list must hold at least
	/// as many entries as obstacleColliders.
	/// </summary>
	public void SetSettings(RoadObstacleSettings _settings)
	{
		currentSetting=_settings;
		ObstacleType=_settings.oType;
		int i = 0;
		foreach (RoadObstacleCollider rc in obstacleColliders)
		{
			if (_settings.colliderSettings != null && _settings.colliderSettings.Count > 0)
            {
                rc.Init(this, currentSetting.colliderSettings[i]);
                i++;
            }
            else
            {
                rc.Init(this, defaultSetting.colliderSettings[i]);
                i++;
            }
		}		

	}

	public void Init()
	{
		
		if ( obstacleSettings!=null && obstacleSettings.Count>0) 
		{
		     // Random.Range with ints excludes the upper bound; with three settings, indices 0, 1
		     // and 2 are equally likely.
		     SetSettings(obstacleSettings[UnityEngine.Random.Range(0,obstacleSettings.Count)]);
		}
		else SetSettings(defaultSetting);
		
		// Applies the morph pose stored in the chosen settings.
		transformCached.localPosition=currentSetting.morphPos;
		transformCached.localEulerAngles=currentSetting.morphRotaion;
		transformCached.localScale = currentSetting.morphScale;
		// Uses the field as last set by the inspector or by ResetAnimatin; SetSettings does not
		// change it.
		if (startPosAnimationClip!=null)
		{
			animationCached.enabled=true;
			animationCached[startPosAnimationClip.name].time = 0f;
			animationCached[startPosAnimationClip.name].speed=0f;
			animationCached.Play(startPosAnimationClip.name);
		}
		// Clearing these flags lets colliders and callbacks react again after reuse.
		isDown=false;
		_isCrashed = false;
		_isPushed = false;
		
		if (obstacleColliders.Count==0)
		{
			Debug.LogWarning("OW. No colliders defined in road obstacle - "+this);
		}
		
		ObstacleAnimController morphController = GetComponent<ObstacleAnimController>();
		if (morphController!=null)
		{ var morphSettings = currentSetting.getMorphObstacle(); 
			
			morphController.Reset(morphSettings,currentSetting);
		}

		foreach (var idleNonStopAnimation in idleNonStopAnimations)
		{
			idleNonStopAnimation.Play();
		}
		foreach (var idleStopAnimation in idleStopAnimations)
		{
			if (!idleStopAnimation.isPlaying)
			{
				idleStopAnimation.Play();
			}
		}
		
		// Null when CoinNode was not assigned.
		if (coinsInfo != null)
		{
			foreach (CoinMarkInfo c in coinsInfo)
			{ c.Reset();
			}
		}
		
		// Shadow objects follow the player's saved preference.
		if (SaveManager.playersDataSave.CastShadows)
		{setShadows(true);}else setShadows(false);

		// Allows Update to pool this obstacle; putToPool clears it again.
		isSet = true;
		
		
	}

	/// <summary>
	/// setCrashed runs before the observers and before the optional loop over colliders. Each
	/// collider's obstacleCrash calls back here, and the isCrashed guard stops that nested call.
	/// </summary>
	public void obstacleCrashCallBack()
	{
		if (isCrashed()) return;
		if (hideShadowsAfterCrash)
		{
			setShadows(false);
		}
		foreach (var idleStopAnimation in idleStopAnimations)
		{
			idleStopAnimation.Stop();
		}
		setCrashed(true);
		foreach (ICrashObserver crashObserver in crashObservers)
		{
			crashObserver.ObstacleCrashed();
		}

		if (impactOnAllColliders)
		{
		foreach (RoadObstacleCollider oc in obstacleColliders)
		{
            oc.obstacleCrash();
        }
		}		
		
		// Records the crash for saving and sends a statistics event labelled "name
		// (gameObject.name)".
		SaveManager.Instance.obstaclesSaver.ObstacleCrashed(gameObject);
		Statistics.SendEvent("OBSTACLE","Crash",   name+" ("+gameObject.name+")");
	}
	
	/// <summary>
	/// Shadows are hidden even on a repeated push, because that check comes before the _isPushed
	/// guard. Colliders pushed in the loop may call back here, and their own isPushed flags end the
	/// nesting.
	/// </summary>
	public void obstaclePushCallBack()
	{
		if (hideShadowsAfterPush)
		{
			setShadows(false);
		}
		if (_isPushed) return;
		
		foreach (var idleStopAnimation in idleStopAnimations)
		{
			idleStopAnimation.Stop();
		}
		if (impactOnAllColliders)
		{
		foreach (RoadObstacleCollider oc in obstacleColliders)
		{
			oc.obstaclePush();
		}
		}
		SaveManager.Instance.obstaclesSaver.ObstaclePushed(gameObject);
		_isPushed = true;
		foreach (IPushObserver pushObserver in pushObservers)
		{
			pushObserver.ObstaclePushed();
		}


	}
	
	/// <summary>
	/// Example: obstacle at z = 10 and tail mark at z = 6 gives 4.
	/// </summary>
	public float  getTailShiftZ()
	{
		return transformCached.position.z - (tailObstacle.Transform.position.z);
	}
	
	/// <summary>
	/// Gives a negative value when the head mark lies ahead of the origin in z.
	/// </summary>
	public float  getHeadShiftZ()
	{
		return transformCached.position.z - (headObstacle.Transform.position.z);
	}

	public RoadObstacleEdgeMark  getTailMark()
	{
		return tailObstacle;
	}
	
	public RoadObstacleEdgeMark  getHeadMark()
	{
		return headObstacle;
	}
	
       public GameObject GO
       {
       	get { return gameObject; }
       }
       
       public bool isPooled
       {
       	get
       	{
		    return _isPooled;
       	}
       	
       	set { _isPooled = value; }
       }

       Transform tailRMTransform;
       /// <summary>
       /// Pooled obstacles do nothing. Otherwise the obstacle is pooled once the player node is
       /// more than 18 units past the tail mark: player at z = 30 and tail at z = 11 gives 19,
       /// which triggers pooling.
       /// </summary>
       void Update()
       {
	       
	       if (_isPooled) return;
	       if (tailRenderMark == null)
	       {
		       DebuggerController.DebugMissingObjectRef("tailRenderMark",gameObject);		       
	       }
	       // isSet keeps an obstacle that has not been initialised yet from being pooled, and
	       // keeps one that was already pooled from being pooled again.
	       if (GameController.Instance.vandDammeNode.Transform.position.z - tailRMTransform.position.z>18f && isSet)
	       {
		       
		       putToPool(false);
	       }
       }
       
       private RoadGenerator roadGenerator;
       
       private ObstacleAnimController animController;
       
       /// <summary>
       /// Order: rigidbodies go kinematic and back to their start poses, the generator is told, the
       /// start pose is replayed, and only then is the object handed to the pool.
       /// </summary>
       public void  putToPool(bool isCleared)
       {
       	foreach (RoadObstacleCollider collider in obstacleColliders)
       	{
       		collider.putToStartPosRigidbodies();
       	}
       	
       	if (roadGenerator != null)
       	{
       		roadGenerator.putObstacleCallBack(this);
       	}
       	
       	ResetAnimatin();

        RoadObstaclesPool.instance.PoolObject(gameObject);
		isSet = false;
	}
	
	/// <summary>
	/// Pooled objects keep their old flags, so passed and crashed are cleared on the way out.
	/// </summary>
	public static RoadObstacle getFromPool(GameObject objPrototype)
	{
		var obstacle= RoadObstaclesPool.instance.GetObjectFromPool(objPrototype);
		obstacle.setPassed(false);
		obstacle.setCrashed(false);
		
		return obstacle;
       }
       
       public obstacleGenType obstacleType()
       {
       	return ObstacleType;
       }
       public float getGenWeight()
       {
       	return genWeight;
       }
       
       public int getPassPoints()
       {
       	return points;
       }
       public int genSkip=0;
       public int totalGenSkip = 0;

       public int getSkipGen()
       {
	       return genSkip;
       }
       private bool _isPassed = false;
       
       public bool isPassed()
       {
	       return _isPassed;
       }
       public void setPassed(bool passed)
       {
	       _isPassed = passed;
       }

       private bool _isCrashed = false;

       private bool _isPushed = false;

       private float targetMorphRotation;
       
       public bool isCrashed()
       {
	       return _isCrashed;
       }

       public void setCrashed(bool crashed)
       {
	       _isCrashed = crashed;
       }
       
       public obstacleGenType ObstacleType;

       private bool isSet = false;
       /// <summary>
       /// Null entries in shadowsList are skipped.
       /// </summary>
       public void setShadows(bool visibleState)
       {
       	
	    foreach (GameObject s in shadowsList)
	    {
	    	if (s != null)
	    	{
		    	s.SetActive(visibleState);
	    	}
	    }
       }
       
       
       /// <summary>
       /// Takes x and y from the current settings' morph position and z from the argument; Init
       /// must have run so that currentSetting is set.
       /// </summary>
       public void setPos(float posZ)
       {
       	gameObject.transform.position=new Vector3(currentSetting.morphPos.x,currentSetting.morphPos.y, posZ);
       }

        public CoinMarkInfo[] coinsInfo;

        private Animation animationCached;

        private Transform transformCached;

        public GameObject CoinNode;
        /// <summary>
        /// Easy mode holds while gamesPlayed is below the generator's threshold. Example with 2
        /// easy and 3 full marks: returns 2 in easy mode and 3 otherwise. Marks of other types are
        /// never counted.
        /// </summary>
        public int getCoinsCount()
        {
            bool isEasyMode = SaveManager.playersDataSave.gamesPlayed < roadGenerator.easeModeGamesPlay;
            int coinsCount = 0;
            foreach (var c in coinsInfo)
            {
                if (c.CoinGenType == coinGenType.easy && isEasyMode)
                {
                    coinsCount++;
                }
                else if (c.CoinGenType == coinGenType.full && !isEasyMode)
                {
                    coinsCount++;
                }

            }
            return coinsCount;    
        }
        
        
        /// <summary>
        /// In easy mode only easy marks are returned; outside it every mark is returned whatever
        /// its type, so 2 easy and 3 full marks give 5.
        /// </summary>
        public List<CoinMarkInfo> getCoinPoses()
        {
         bool isEasyMode = SaveManager.playersDataSave.gamesPlayed < roadGenerator.easeModeGamesPlay;
         List<CoinMarkInfo> ret = new List<CoinMarkInfo>();
         foreach (var c in coinsInfo)
         {
          if (c.CoinGenType == coinGenType.easy || !isEasyMode)
           {
            ret.Add(c);
           }
         }
         return ret;
        }

        /// <summary>
        /// Starts at a random index and walks the array circularly to the first unused mark; with
        /// length 4 and start 3 it checks 3, 0, 1, 2. If all marks are used, the mark at the random
        /// start is returned.
        /// </summary>
        CoinMarkInfo GetRandomCoin(CoinMarkInfo[] coinsList)
        {
            
            int r =Random.Range(0, coinsList.Length);
            
            for (int i = 0; i < coinsList.Length; i++)
            {
                int index = i + r;
                if (index >= coinsList.Length) index = index - coinsList.Length;
                if (coinsList[index].WasUsed())
                {
                    continue;
                }
                r = index;
                break;

            }
            return coinsList[r];
        }
}
