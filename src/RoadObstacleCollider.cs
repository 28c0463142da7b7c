/*
 * Drives one collision volume of a road obstacle. RoadObstacle.SetSettings calls Init with
 * per-collider settings, which set the tag, forces, clips and sounds, and decide whether impacts
 * drive animation, physics or both. obstacleInteract compares z extents to decide between a crash
 * (front hit) and a push; in tutorial mode it always crashes but returns false. Push and crash
 * each fire at most once per Init, respect the parent's down flag, and call back into the parent
 * obstacle. putToStartPosRigidbodies zeroes the forces and restores the recorded rigidbody poses
 * when the obstacle is pooled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoadObstacleCollider : MonoBehaviour
{	
	/// <summary>
	/// Computed in Init from which clips are set and which force vectors are non-zero.
	/// </summary>
	private bool                    collideAnimation = false;
	private bool                    collidePushPhysics = false;
	private bool                    collideCrashPhysics = false;
	
	private RoadObstacle            obstacleDelegate;
	
	public AudioClip                crashSound;
	public AudioClip                pushSound;
    public float                    afterCrashSoundDelay=5;
    public float                    crashSoundDelay = 0;
	public AudioClip                afterCrashSound;
	public Vector3        	        pushForce;
	public Vector3        	        pushDispertionForce;
	public Vector3        	        pushRotateForce;
	public Vector3        	        crashForce;
	public Vector3         	        crashDispertionForce;
	public Vector3        	        crashRotateForce;
	
	/// <summary>
	/// SetRigidbodies appends every Rigidbody found under rigidBodyParentslist to the inspector
	/// entries. The start lists hold each body's local pose at the same index.
	/// </summary>
	public List<  Rigidbody >		rigidBodiesList;
	public List<  GameObject >		rigidBodyParentslist;
	List <Vector3>					startPosList;
	List <Vector3>					startRotationList;
		
	public AnimationClip		    crashAnimation;
	public AnimationClip		    pushAnimation;
	
	private Animation               obstacleAnimation;
	
	/// <summary>
	/// Set after the first push or crash so that later impacts play no sound.
	/// </summary>
	private bool                    isDown = false;
	
	private Collider 				obstacleCollider;
	
	public bool                     hideCrashBounds = true;
	
       	/// <summary>
       	/// Depth in z units, measured from the obstacle's front, that still counts as a front hit;
       	/// see hitFront.
       	/// </summary>
       	public float                    hitFrontEdge = 50;

       public List<ParticleSystem>       crashParticles;
       public List<ParticleSystem>       pushParticles;
       
       
       /// <summary>
       /// Number of coins generated ahead of the player on push or crash; zero or less disables
       /// this.
       /// </summary>
       public int pushCoins = -1;
       public int crashCoins = -1;
       
       /// <summary>
       /// Strings that are not exact enum names map to Untagged.
       /// </summary>
       public static obstacleType getObstacleType(string theType)
       {
	       if (Enum.IsDefined(typeof(obstacleType), theType))
	       {
		       return (obstacleType)Enum.Parse(typeof(obstacleType), theType);
	       }
	       else
	       {
		       return obstacleType.Untagged;
	       }
       }
       
       public static string getObstacleType(obstacleType theType)
       {
	       return theType.ToString();
	       
       }
       /// <summary>
       /// Green shows the whole collider bounds; red shows the region that counts as a front hit.
       /// Example: depth 120 with hitFrontEdge 50 draws red from min.z to min.z + 50, centred at
       /// min.z + 25. A negative hitFrontEdge draws a zero-size red box.
       /// </summary>
       void OnDrawGizmosSelected()
       { 	
	       
	       if(hideCrashBounds)return;
       	if(obstacleCollider==null)obstacleCollider=GetComponent<Collider>();
       	
       
       	
	       Bounds theBounds = new Bounds(obstacleCollider.bounds.center, obstacleCollider.bounds.size);
	       Bounds collBounds = new Bounds(obstacleCollider.bounds.center, obstacleCollider.bounds.size);
	       if (obstacleCollider.bounds.size.z > hitFrontEdge)
	       {
		       collBounds.center = new Vector3(collBounds.center.x,collBounds.center.y,obstacleCollider.bounds.min.z+hitFrontEdge/2);
		       collBounds.size = new Vector3(collBounds.size.x,collBounds.size.y,hitFrontEdge);
	       }

	       if (hitFrontEdge < 0)
	       {
		       collBounds.center = Vector3.zero;
		       collBounds.size = Vector3.zero;
	       }
	       Gizmos.color = new Color(0,1,0,0.5f);
	       Gizmos.DrawCube(theBounds.center, theBounds.size);
	       Gizmos.color = new Color(1,0,0,0.5f);
	       Gizmos.DrawCube(collBounds.center, collBounds.size);
       	
       }

       /// <summary>
       /// Init may run before Start; both check the start lists, so the rigidbodies are gathered
       /// only once.
       /// </summary>
       private void Start()
       {
	       obstacleCollider = GetComponent<Collider>();
	       	
	       	if (startPosList == null && startRotationList == null)
	       		SetRigidbodies();
       }

       /// <summary>
       /// Running this twice would add the same bodies again. The poses recorded at this moment
       /// become the restore target.
       /// </summary>
       private void SetRigidbodies()
       {
	       foreach (GameObject parent in rigidBodyParentslist)
	       {
		       Rigidbody[] rigidbodies = parent.GetComponentsInChildren<Rigidbody>();
		       foreach (Rigidbody r in rigidbodies)
		       {
			       rigidBodiesList.Add(r);
		       }
	       }

	       startPosList = new List<Vector3>();
	       startRotationList = new List<Vector3>();
	       setStartRigidBodies();
       }

       
        public void Init (RoadObstacle rDelegate,RoadObstacleColliderSettings oSettings)
	{
				// The tag carries the configured type, which obstacleInteract and OnTriggerEnter
				// read back.
				gameObject.tag = getObstacleType(oSettings.genType);
				pushForce = oSettings.pushForce;
				pushDispertionForce = oSettings.pushDispertionForce;
				pushRotateForce = oSettings.pushRotateForce;
				crashForce = oSettings.crashForce;
				crashDispertionForce = oSettings.crashDispertionForce;
				crashRotateForce = oSettings.crashRotateForce;
				crashAnimation =oSettings.crashAnimation;
				pushAnimation = oSettings.pushAnimation;
				// Sounds are replaced only when the settings provide one; forces and clips are
				// always overwritten, even with zero or null.
				if (oSettings.pushSound!=null)
				{
					pushSound = oSettings.pushSound;
				}
				if (oSettings.crashSound != null)
				{
					crashSound = oSettings.crashSound;
				}


				hitFrontEdge = oSettings.hitFrontEdge;

				if (startPosList == null && startRotationList == null)
				{
					SetRigidbodies();
				}
				
				isDown = false;
				isCrashed = false;
				isPushed = false;
				obstacleDelegate=rDelegate;
				obstacleAnimation = rDelegate.Animation;
				if (obstacleAnimation != null)
				{
					// Adds each clip to the parent's Animation once, by name, so CrossFade by name
					// finds it.
					if (crashAnimation != null && obstacleAnimation.GetClip(crashAnimation.name) == null)
					{
						obstacleAnimation.AddClip(crashAnimation,crashAnimation.name);
					}
					if (pushAnimation != null && obstacleAnimation.GetClip(pushAnimation.name) == null)
					{

						obstacleAnimation.AddClip(pushAnimation,pushAnimation.name);
					}
					
				}		
				
				
					collideAnimation = false;
					collideCrashPhysics = false;
					collidePushPhysics = false;
					if ( pushAnimation!=null || crashAnimation !=null)
					{
						collideAnimation = true;
						}
					// Any non-zero component turns physics on; for example, zero pushForce with
					// pushRotateForce (0,5,0) still enables push physics.
					if ( pushForce.x!=0||pushForce.y!=0||pushForce.z!=0
					     || pushRotateForce.x!=0||pushRotateForce.y!=0||pushRotateForce.z!=0
					     || pushDispertionForce.x!=0||pushDispertionForce.y!=0||pushDispertionForce.z!=0)
					{
						collidePushPhysics = true;
						}

					if ( crashForce.x!=0||crashForce.y!=0||crashForce.z!=0
					     || crashRotateForce.x!=0||crashRotateForce.y!=0||crashRotateForce.z!=0
					     || crashDispertionForce.x!=0||crashDispertionForce.y!=0||crashDispertionForce.z!=0)
					{
						collideCrashPhysics = true;
					}

		
	}

	void setStartRigidBodies()
	{
		foreach (Rigidbody b in  rigidBodiesList)
		{
			startPosList.Add(b.transform.localPosition);
			startRotationList.Add(b.transform.localEulerAngles);
		}
	}
	
	/// <summary>
	/// With the forces zeroed, an impact before the next Init adds no force. Bodies go kinematic
	/// before their poses are written, so physics stops moving them.
	/// </summary>
	public void putToStartPosRigidbodies()
	{
		pushForce  		=   Vector3.zero;
		pushDispertionForce  = Vector3.zero;
		pushRotateForce  	=   Vector3.zero;
		crashForce 		=   Vector3.zero;
		crashDispertionForce = Vector3.zero;
		crashRotateForce 	=   Vector3.zero;
		
		foreach (Rigidbody b in rigidBodiesList)
		{
			b.isKinematic = true;
		}

		int i = 0;

		foreach (Rigidbody b in rigidBodiesList)
		{
			b.transform.localPosition=startPosList[i];
			b.transform.localEulerAngles = startRotationList[i];
			i++;
             
		}
		
	}

	/// <summary>
	/// A hit counts as front unless the track's max z reaches more than hitFrontEdge past the
	/// obstacle's min z. Example with min.z 100 and hitFrontEdge 50: a track max.z of 130 gives a
	/// shift of -30, a front hit; 160 gives -60, not a front hit.
	/// </summary>
	private bool hitFront(Collider trackCollider, Collider obstacleCollider)
	{
		
		
		float obstacleFront = obstacleCollider.bounds.min.z;
		float trackEnd = trackCollider.bounds.max.z;
		
		float shift = obstacleFront - trackEnd;//if negative z - track before obstacle so impact
		if (shift < -hitFrontEdge)
		{
			return false;
		}

		return true;	

	}
	
	/// <summary>
	/// Returns true only for a crash outside the tutorial. In the tutorial, head and middle types
	/// trigger the head interaction and egg, left and right types trigger the body interaction,
	/// then the obstacle crashes anyway.
	/// </summary>
	public bool obstacleInteract(Collider otherCollider)
	{
		if (hitFront(otherCollider, obstacleCollider))
		{
			if (GameController.Instance.roadGenerator.genTutorial())
			{
				if (obstacleDelegate.getDown())
				{
					return false;
				}
				
				if (getObstacleType(gameObject.tag) == obstacleType.headObstacle || getObstacleType(gameObject.tag) == obstacleType.middleRoadObstacle)
				{
					GameController.Instance.vanDamme.TutorialHeadInteract();
				}
				else if (getObstacleType(gameObject.tag) == obstacleType.eggsObstacle  || getObstacleType(gameObject.tag) == obstacleType.rightRoadObstacle || getObstacleType(gameObject.tag) == obstacleType.leftRoadObstacle)
				{
					
					GameController.Instance.vanDamme.TutorialBodyInteract();
				}
				
				if (GameController.Instance.canvasGame.tutorialHintsScreen != null)
                    GameController.Instance.canvasGame.tutorialHintsScreen.obstacleCrashed();
				
				obstacleCrash();
				return false;
			}
			
			
			obstacleCrash();
			return true;

		}
		
		obstaclePush();
		return false;
	}
	
		
	private bool                    isPushed = false;

	private bool                    isCrashed = false;
	
	/// <summary>
	/// Outside the tutorial, a pooled coin is placed at this collider and collected immediately.
	/// </summary>
	public void obstaclePush()
	{
		if (obstacleDelegate.getDown())
		{
			return;
		}

		if (isPushed) return;
		isPushed = true;

		if (!GameController.Instance.roadGenerator.genTutorial())
		{
			CoinController coinGo =
				GameController.Instance.coinsPool.GetObjectFromPool(GameController.Instance.roadGenerator.coinRoadPrefab);
			coinGo.transform.position = transform.position;
			coinGo.pickUpCoin();
		}

		if (pushCoins > 0)
		{
			CoinGenerator.Instance.GenerateCoin(new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,GameController.Instance.vandDammeNode.transform.position.z+5f),pushCoins,true,true);
		}
		// The sound plays only on the first impact, while isDown is still false.
		if (pushSound!=null&&!isDown)
		{
			//старый звук уронить препятствие
			GameController.Instance.audioController.playAudio(gameObject,pushSound,true);
		}
		isDown = true;
		
		// The animation path and the physics path each call the parent's push callback, which
		// guards itself against repeats.
		if (collideAnimation)
		{
			if (obstacleDelegate != null)
			{
				obstacleDelegate.obstaclePushCallBack();
				obstacleDelegate.SetDown();
			}
			
			if (obstacleAnimation != null)
			{
				if (pushAnimation != null)
				{
					obstacleAnimation[pushAnimation.name].speed = 1;
				    obstacleAnimation.CrossFade(pushAnimation.name, 0.1f);
					if (!obstacleAnimation.isPlaying)
					{
					obstacleAnimation.Play();
					}
				}
				else {Debug.LogWarning("Push animation not defined!"); }
			}
			else {Debug.LogWarning("No animation component attached to obstacle!"); }
		}
		
		//агент  типа большого гвоздя
		if (collidePushPhysics)
		{
			if (obstacleDelegate != null)
        	{
        		obstacleDelegate.obstaclePushCallBack();
        	}
			
			foreach (Rigidbody rb in rigidBodiesList)
			{
				// Each axis adds a uniform value within plus or minus half the dispersion.
				// Example: pushForce (0,0,100) with dispersion (20,0,0) gives x in [-10,10].
				// Bodies become non-kinematic before force is applied.
				Vector3 tPush =pushForce + new Vector3(UnityEngine.Random.Range(-pushDispertionForce.x/2,pushDispertionForce.x/2),
								                      UnityEngine.Random.Range(-pushDispertionForce.y/2,pushDispertionForce.y/2),
								                      UnityEngine.Random.Range(-pushDispertionForce.z/2,pushDispertionForce.z/2));	
				rb.isKinematic = false;
			    rb.AddForce(tPush);
				rb.AddTorque(pushRotateForce);
			}
		}



		if (pushParticles != null)
		{
			foreach (var particle in pushParticles)
			{
				particle.Play();
				
			}
		}
	}

	/// <summary>
	/// Same guards as obstaclePush; crashCoins are generated before isCrashed is set.
	/// </summary>
	public void obstacleCrash()
	{
		if (obstacleDelegate.getDown())
		{
			return;
		}
		if (isCrashed)
		{
			return;
		}

		if (crashCoins>0)
		{
			CoinGenerator.Instance.GenerateCoin(new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,GameController.Instance.vandDammeNode.transform.position.z+5f),crashCoins,true,true);
		}
		

		isCrashed = true;
		// A positive delay schedules the sound with Invoke by method name, so PlayCrashSound and
		// PlayAfterCrashSound must keep those names.
		if (crashSound!=null &&!isDown)
		{
            if (crashSoundDelay>0)
                    Invoke("PlayCrashSound", crashSoundDelay);
                    else
                        PlayCrashSound();

        }
        
        
        if (afterCrashSound!=null &&!isDown)
        {
            if (afterCrashSoundDelay>0)
    			Invoke("PlayAfterCrashSound", afterCrashSoundDelay);
            else
                PlayAfterCrashSound();

        }
        
        
        
		isDown = true;
		// The parent is notified before animation and physics run; its SetDown can block further
		// impacts on every collider of this obstacle.
		if(obstacleDelegate!=null)
		{
			obstacleDelegate.obstacleCrashCallBack();
			obstacleDelegate.SetDown();
		}
		if (collideAnimation)
		{
			
			if (obstacleAnimation != null)
			{
				if (crashAnimation != null)
				{
					obstacleAnimation[crashAnimation.name].speed = 1;
				    obstacleAnimation.CrossFade(crashAnimation.name, 0.1f);
				    if (!obstacleAnimation.isPlaying)
				    {
				    	obstacleAnimation.Play();
				    }
				}
				else {Debug.LogWarning("Crash animation not defined!"); }
			}
			else {Debug.LogWarning("No animation component attached to obstacle!"); }
		}
		
		//агент типа дорожного пассатижа
		if (collideCrashPhysics)
		{
			foreach (Rigidbody rb in rigidBodiesList)
			{
				Vector3 tCrash = crashForce + new Vector3(UnityEngine.Random.Range(-crashDispertionForce.x/2,crashDispertionForce.x/2),
								                      UnityEngine.Random.Range(-crashDispertionForce.y/2,crashDispertionForce.y/2),
								                      UnityEngine.Random.Range(-crashDispertionForce.z/2,crashDispertionForce.z/2));
				rb.isKinematic = false;
				rb.AddForce(tCrash);
				rb.AddTorque(crashRotateForce);
			}
		}



		if (crashParticles != null)
		{
			foreach (var particle in crashParticles)
			{
				particle.Play();
			}
		}
	}

        public void PlayCrashSound() {GameController.Instance.audioController.playAudio(gameObject,crashSound,true);}

        public void PlayAfterCrashSound() {GameController.Instance.audioController.playAudio(gameObject,afterCrashSound,true);}

        /// <summary>
        /// Coins that enter this trigger after a push or crash are collected.
        /// </summary>
        public void OnTriggerEnter(Collider other)
       {
       	if (getObstacleType(other.gameObject.tag) == obstacleType.coinObstacle)
       	{
       		if (isPushed||isCrashed)
       		{
       			var cs= other.gameObject.GetComponent<CoinController>();
       			cs.pickUpCoin();
       		}
		}
       }
}
