/*
 * Drives one track piece of the vehicle: child pig animations, particles and a looping move sound
 * when idle, and warning-light crossfades on its Animator. Its trigger handles contact with road
 * objects. Coins are collected. Lane obstacles that accept the interaction play a crash sound and
 * report the matching lane crash to vanDamme, while decor obstacles only get the interaction.
 * Impact detaches the piece physically, once.
 */
using UnityEngine;
using System.Collections.Generic;


public class TrackController : MonoBehaviour {

	private PigsController[] pigsControllers;
	private Animator lightAnimator;

	public bool isLeft;

	public ParticleEmitter insideScratchParticles;
	public ParticleEmitter outsideScratchParticles;

	public AudioClip crashAvto;
	public float crashVolume = 1;

	public AudioClip moveSound;
	public float moveVolume = 0.1f;

	public AudioClip trackSqueeze;

	public List<ParticleSystem> particles;

	Rigidbody theRigidBody;

	private bool impacted = false;

	void Awake () {

		lightAnimator = GetComponent<Animator>();

		theRigidBody = GetComponent<Rigidbody> ();
		// Gathered once here, so pigs added later are not animated by BeginIdleAnimations.
		pigsControllers = GetComponentsInChildren<PigsController> ();
    }

	public void BeginIdleAnimations(){
		foreach (PigsController controller in pigsControllers) {
			controller.BeginAnimation ();
		}

		StartParticles();

		GameController.Instance.audioController.playAudio (gameObject, moveSound, true, moveVolume, false);
	}

	private void StartParticles(){
		if (particles!=null) {
			foreach (ParticleSystem particle in particles) {
				particle.Play ();
			}
		}
	}

	public void StartOutsideLightWarnAnimation(){
		lightAnimator.CrossFade("startTrackWarnOutside", 0.1f);
	}

	public void FinishOutsideLightWarnAnimation(){
		lightAnimator.CrossFade("finishTrackWarnOutside",0.1f);
	}

	public void StartInsideLightWarnAnimation(){
		lightAnimator.CrossFade("startTrackWarnInside", 0.1f);
	}


	public void FinishInsideLightWarnAnimation(){
		lightAnimator.CrossFade("finishTrackWarnInside",0.1f);
	}
		

	// met the objects
	public void OnTriggerEnter (Collider other){	

		// Classification comes from the other object's tag, not its components.
		obstacleType type = RoadObstacleCollider.getObstacleType (other.gameObject.tag);

		Collider trackCollider = GetComponent<Collider> ();
		RoadObstacleCollider obstacle = other.GetComponent<RoadObstacleCollider> ();

		// Coins are picked up, and nothing else is checked for them.
		if (type == obstacleType.coinObstacle) {	
			CoinController coin = other.gameObject.GetComponent<CoinController> ();
			coin.pickUpCoin ();
			return;
		} 
		if (type == obstacleType.leftRoadObstacle || 
			type == obstacleType.middleRoadObstacle || 
			type == obstacleType.rightRoadObstacle || 
			type == obstacleType.leftRightRoadObstacle) {
			// A crash counts only when the obstacle's own obstacleInteract accepts this track's
			// collider.
			if (obstacle != null && obstacle.obstacleInteract (trackCollider)) {
                if (crashAvto != null) {
                    GameController.Instance.audioController.playAudio(gameObject, crashAvto, false, crashVolume, true);
                }

				switch (type) {
				case obstacleType.middleRoadObstacle:
					GameController.Instance.vanDamme.MiddleTrackCrash ();
					break;
				case obstacleType.rightRoadObstacle:
					GameController.Instance.vanDamme.RightTrackCrash ();
					break;
				case obstacleType.leftRoadObstacle:
					GameController.Instance.vanDamme.LeftTrackCrash ();
					break;
				// An obstacle spanning the left and right lanes is reported as a middle crash.
				case obstacleType.leftRightRoadObstacle:
					GameController.Instance.vanDamme.MiddleTrackCrash ();
					break;
				default:
					GameController.Instance.vanDamme.LeftTrackCrash ();
					break;
				}
			}
		} else if (obstacle != null && type == obstacleType.roadDecorObstacle) {
			obstacle.obstacleInteract (trackCollider);
		}
	}

    public void Impact(Vector3 pushForce, Vector3 rotationForce)
    {
		// Only the first impact applies; later calls return at once.
		if(impacted) return;
		impacted = true;
        
		gameObject.name = "track_no_anim";

		float mass = theRigidBody.mass;
		// Freeing every constraint lets the body move and spin. Scaling by mass makes the linear
		// acceleration equal pushForce whatever the mass.
		theRigidBody.constraints = RigidbodyConstraints.None;
		theRigidBody.AddForce (pushForce * mass);
		theRigidBody.AddTorque (rotationForce * mass);
    }
}
