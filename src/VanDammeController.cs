using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-game rig on the hero node: the hero and both vehicles are built as children of this
/// object under their prefab names, so the "van_dam_anim" clip on its Animation moves them
/// (stand up while touched, back into the split on release). Hits end the run through the node.
/// </summary>
public class VanDammeController : MonoBehaviour {

	private const string standAnimName = "van_dam_anim";

	public VanDammeNodeController vanDammeNodeController;

	/// <summary>
	/// Handed to HardStopMoving: seconds from the crash to the splash screen.
	/// </summary>
	public float deathTime = 1.5f;
	/// <summary>
	/// After a hit on the hero the vehicles roll on, slowing down, this long before the hard stop.
	/// </summary>
	public float softStopTime = 1.0f;
	/// <summary>
	/// Push and torque for a crashed vehicle; x is mirrored for the left one.
	/// </summary>
	public Vector3 trackCrashForce;
	public Vector3 trackCrashTorque;
	/// <summary>
	/// Where the rig waits, relative to its place, before MoveToScene brings it back in.
	/// </summary>
	public Vector3 moveToSceneOffset;
	public float moveToSceneTime = 0.5f;

	private PureVanDammeController hero;
	private TrackController leftTrack;
	private TrackController rightTrack;
	private List<CharacterDecor> decors = new List<CharacterDecor>();

	private Animation heroAnimation;
	private Transform transformCached;
	private Vector3 scenePosition;
	private bool isStandingUp;
	private bool isCrashed;

	void Awake() {
		transformCached = gameObject.transform;
		heroAnimation = GetComponent<Animation>();
		scenePosition = transformCached.localPosition;
	}

	public PureVanDammeController GetPureVanDamm() {
		return hero;
	}

	public void SetHeroModel() {
		GameObject heroPrefab = vanDammeNodeController.GetCharacterPrefab(SaveManager.playersDataSave.currentHero);
		hero = Instantiate(heroPrefab).GetComponent<PureVanDammeController>();
		AttachModel(hero.transform, heroPrefab);
	}

	public void SetVehicleModel() {
		vehicleType vehicle = SaveManager.playersDataSave.currentVehicle;
		leftTrack = CreateTrack(vanDammeNodeController.GetVehiclePrefab(vehicle, true));
		rightTrack = CreateTrack(vanDammeNodeController.GetVehiclePrefab(vehicle, false));
	}

	private TrackController CreateTrack(GameObject trackPrefab) {
		TrackController track = Instantiate(trackPrefab).GetComponent<TrackController>();
		AttachModel(track.transform, trackPrefab);
		return track;
	}

	/// <summary>
	/// The copy keeps the prefab's name, which is the path the stand animation binds to.
	/// </summary>
	private void AttachModel(Transform model, GameObject prefab) {
		model.SetParent(transformCached);
		model.localPosition = prefab.transform.localPosition;
		model.name = prefab.name;
	}

	/// <summary>
	/// Rebuilt each round: the last crash threw the decor bodies off and the hero may have changed.
	/// </summary>
	public void ResetHeroModel() {
		Destroy(hero.gameObject);
		SetHeroModel();
	}

	public void ResetVehicleModle() {
		Destroy(leftTrack.gameObject);
		Destroy(rightTrack.gameObject);
		SetVehicleModel();
	}

	/// <summary>
	/// Each decor of the hero gets a copy on the vehicle its decorType names.
	/// </summary>
	public void SetDecors() {
		if (hero.decorElements == null)
			return;
		foreach (CharacterDecor decor in hero.decorElements) {
			CharacterDecor newDecor = Instantiate(decor.gameObject).GetComponent<CharacterDecor>();
			newDecor.AttachToVehicle(decor.decorType == DecorType.leftTrack ? leftTrack.transform : rightTrack.transform);
			decors.Add(newDecor);
		}
	}

	/// <summary>
	/// After a crash the decor hangs on this rig, so it is destroyed here rather than with a model.
	/// </summary>
	public void DestroyHeroDecors() {
		foreach (CharacterDecor decor in decors) {
			Destroy(decor.gameObject);
		}
		decors.Clear();
	}

	public void PreStartGame() {
		CancelInvoke();
		isCrashed = false;
		isStandingUp = false;
		heroAnimation.Stop();

		hero.BeginIdleAnimations();
		foreach (CharacterDecor decor in decors) {
			decor.BeginAnimations();
		}
		leftTrack.BeginIdleAnimations();
		rightTrack.BeginIdleAnimations();

		GameController.Instance.audioController.PlayBackgroundMusic(hero.backgroundMusic);
	}

	/// <summary>
	/// Coming back from a death the rig drives in from moveToSceneOffset after the delay;
	/// otherwise it is simply put in its place.
	/// </summary>
	public void MoveToScene(bool moveCameraToHero, float delay) {
		StopAllCoroutines();
		if (moveCameraToHero) {
			StartCoroutine(MoveToSceneCoroutine(delay));
		} else {
			transformCached.localPosition = scenePosition;
		}
	}

	private IEnumerator MoveToSceneCoroutine(float delay) {
		Vector3 startPos = scenePosition + moveToSceneOffset;
		transformCached.localPosition = startPos;
		yield return new WaitForSeconds(delay);

		float time = 0f;
		while (time < moveToSceneTime) {
			time += Time.deltaTime;
			transformCached.localPosition = Vector3.Lerp(startPos, scenePosition, time / moveToSceneTime);
			yield return null;
		}
		transformCached.localPosition = scenePosition;
	}

	/// <summary>
	/// A tap before the rig has arrived puts it in place at once.
	/// </summary>
	public void StartingGame() {
		StopAllCoroutines();
		transformCached.localPosition = scenePosition;
	}

	public void StartGame() {
		vanDammeNodeController.StartGame();
		hero.StartGame();
	}

	public void EndGame() {
		CancelInvoke();
		StopAllCoroutines();
	}

	public void PlayStandUpAnimation(float fadeLength) {
		PlayStandAnimation(true, vanDammeNodeController.getStandUpSpeed(), fadeLength);
	}

	public void PlayStandDownAnimation(float fadeLength) {
		PlayStandAnimation(false, vanDammeNodeController.getSitDownSpeed(), fadeLength);
	}

	/// <summary>
	/// A finished clip rests at time 0 (WrapMode.Once rewinds it), so the pose it ended in comes
	/// from isStandingUp: sitting down after a full stand-up starts from the clip's end.
	/// </summary>
	private void PlayStandAnimation(bool standUp, float speed, float fadeLength) {
		if (isCrashed)
			return;
		AnimationState state = heroAnimation[standAnimName];
		if (!heroAnimation.isPlaying) {
			state.time = isStandingUp ? state.length : 0f;
		}
		isStandingUp = standUp;
		state.speed = speed;
		heroAnimation.CrossFade(standAnimName, fadeLength);
	}

	public void FirstObstaclePassed() {
		vanDammeNodeController.showRandomQuote();
	}

	public void LeftTrackCrash() {
		if (!Crash())
			return;
		TrackCrash(leftTrack, DecorType.leftTrack, -1f);
		vanDammeNodeController.HardStopMoving(deathTime);
	}

	public void RightTrackCrash() {
		if (!Crash())
			return;
		TrackCrash(rightTrack, DecorType.rightTrack, 1f);
		vanDammeNodeController.HardStopMoving(deathTime);
	}

	public void MiddleTrackCrash() {
		if (!Crash())
			return;
		TrackCrash(leftTrack, DecorType.leftTrack, -1f);
		TrackCrash(rightTrack, DecorType.rightTrack, 1f);
		vanDammeNodeController.HardStopMoving(deathTime);
	}

	public void HeadFall() {
		HeroFall();
	}

	public void EggsFall() {
		HeroFall();
	}

	public void DinoEat() {
		HeroFall();
	}

	/// <summary>
	/// In the tutorial a hit is not fatal; the camera only shakes.
	/// </summary>
	public void TutorialHeadInteract() {
		GameController.Instance.vanDammeCamera.Shake();
	}

	public void TutorialBodyInteract() {
		GameController.Instance.vanDammeCamera.Shake();
	}

	/// <summary>
	/// Only the first hit of a run counts.
	/// </summary>
	private bool Crash() {
		if (isCrashed)
			return false;
		isCrashed = true;
		return true;
	}

	private void TrackCrash(TrackController track, DecorType side, float sideSign) {
		track.Impact(new Vector3(trackCrashForce.x * sideSign, trackCrashForce.y, trackCrashForce.z), trackCrashTorque);
		foreach (CharacterDecor decor in decors) {
			if (decor.decorType == side)
				decor.TrackCrash();
		}
	}

	private void HeroFall() {
		if (!Crash())
			return;
		foreach (CharacterDecor decor in decors) {
			decor.HeroCrash();
		}
		vanDammeNodeController.SoftStopMoving();
		Invoke("HardStop", softStopTime);
	}

	private void HardStop() {
		vanDammeNodeController.HardStopMoving(deathTime);
	}
}
