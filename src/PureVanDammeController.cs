/*
 * Holds the character's model parts. It starts idle animations for child pigs and listed decor,
 * and moves between an external parent and the one it had at Start. On impact it throws its decor
 * rigidbodies loose; OnDestroy destroys them as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class PureVanDammeController : MonoBehaviour {
	
	public bool playIdle = true;
	
	private PigsController[] _pigsControllers;
	
	private PigsController[] pigsControllers {
		get {
			if(_pigsControllers == null) {
				_pigsControllers = GetComponentsInChildren<PigsController>();
			}
			return _pigsControllers;
		}
	}
	
	public List<CharacterDecor> decorElements;

	public List<Rigidbody> decorRigidBodies;

	public GameObject dinoEatMark;

	private GameObject startParent;

	public HeadController head;
	public BodyController body;

	private Transform transformCached;
	
	public Transform Transform{
		get{
			return transformCached;
		}
	}
	
	public List<string> quotes;

	public AudioClip backgroundMusic;

	[HideInInspector]
	public GameObject SyncAnimGameObject;
	private Animation syncAnimation; 
		
	void Awake(){
		transformCached = gameObject.transform;
	}
	
	public void BeginIdleAnimations() {
		foreach(PigsController pigController in pigsControllers) {
			pigController.BeginAnimation();
		}
		
		if(decorElements != null) {
			foreach(CharacterDecor deco in decorElements) {
				deco.BeginAnimations();
			}
		}

	}
	
	void Start () {
		// This is recorded in Start, so the object must already have a parent here. StartGame
		// returns to it after SetNewParent has moved it.
		startParent = gameObject.transform.parent.gameObject;
	}

	public void SetNewParent(GameObject newParentGO){
		transformCached.parent = newParentGO.transform;
	}
	
	public void StartGame(){

		transformCached.parent = startParent.transform;
	
	}
	
	public void InpactForce(Vector3 force){
		if (decorRigidBodies != null) {
			foreach (Rigidbody rigidBody in decorRigidBodies) {
				// Each body is detached first so it flies free. It gets the given force plus a
				// random push, within ±200 sideways and 100 to 200 upward.
				rigidBody.transform.SetParent(null);
				rigidBody.isKinematic = false;
				rigidBody.AddForce(force);
				rigidBody.AddForce(new Vector3(Random.Range(-200, 200), Random.Range(100, 200), Random.Range(-200, 200)));
			}
		}
	}
	
	void OnDestroy(){
		if (decorRigidBodies != null) {
			int decorRigidBodiesLength = decorRigidBodies.Count;
			for(int i =0; i<decorRigidBodiesLength; i++){
			
			// Index 0 is destroyed and removed on each pass, so the list shrinks by one each time
			// and ends empty.
			Destroy(decorRigidBodies[0].gameObject);
			decorRigidBodies.RemoveAt(0);
			
			}
		}
	
	}
}
