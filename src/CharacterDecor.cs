/*
 * Places a decor object on a vehicle or on the hero, using local offsets set in the Inspector for
 * each case, and starts its child pig animations. On a crash it is reparented to the character
 * node and its rigidbodies drop under physics. The world scale captured in Awake is reapplied as
 * local scale at that point.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterDecor : MonoBehaviour {

	public DecorType decorType;
	[SerializeField] private Vector3 crashForce;
	[SerializeField] private Vector3 crashTorque;
	[SerializeField] private List<Rigidbody> rigidbodies;
	
	[SerializeField] private Vector3 parentVehiclePosition;
	[SerializeField] private Vector3 parentVehicleRotation;
	[SerializeField] private Vector3 parentVehicleScale;
	[SerializeField] private Vector3 parentHeroPosition;
	[SerializeField] private Vector3 parentHeroRotation;
	[SerializeField] private Vector3 parentHeroScale;
	
	private PigsController[] _pigsControllers;
	
	/// <summary>
	/// The children are found on first use and cached, so children added later are not picked up.
	/// </summary>
	private PigsController[] pigsControllers {
		get {
			if(_pigsControllers == null) {
				_pigsControllers = GetComponentsInChildren<PigsController>();
			}
			return _pigsControllers;
		}
	}
	
	private Vector3 startPosition;
	private Vector3 startScale;

	void Awake() {
		startPosition = gameObject.transform.position;
		// This is the world scale at startup, which is reapplied as local scale when a crash
		// reparents the object.
		startScale = gameObject.transform.lossyScale;
	}

	public void AttachToVehicle(Transform pTransform) {
		gameObject.transform.SetParent(pTransform);
		gameObject.transform.localPosition = parentVehiclePosition;
		gameObject.transform.localEulerAngles = parentVehicleRotation;
		gameObject.transform.localScale = parentVehicleScale;
	}

	public void AttachToHero(Transform pTransform) {
		gameObject.transform.SetParent(pTransform);
		gameObject.transform.localPosition = parentHeroPosition;
		gameObject.transform.localEulerAngles = parentHeroRotation;
		gameObject.transform.localScale = parentHeroScale;
	}	

	public void BeginAnimations() {

		foreach(PigsController pigController in pigsControllers) {
			pigController.BeginAnimation();
		}


	}

	public void TrackCrash() {
		gameObject.transform.SetParent(GameController.Instance.vanDamme.gameObject.transform);
		gameObject.transform.localScale = startScale;
		SetPhysics(true);
	}

	public void HeroCrash() {
		gameObject.transform.SetParent(GameController.Instance.vanDamme.gameObject.transform);
		gameObject.transform.localScale = startScale;
		SetPhysics(false);
	}

	/// <summary>
	/// Every listed rigidbody is made non-kinematic. Only a track crash adds the configured force
	/// and torque; a hero crash just lets the pieces fall.
	/// </summary>
	void SetPhysics(bool addForce) {
		foreach(Rigidbody body in rigidbodies) {
			body.isKinematic = false;
			if(addForce) {
				body.AddForce(crashForce);	
				body.AddTorque(crashTorque);
			}
		}

	}
	
}
