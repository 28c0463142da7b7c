/*
 * Shows a hero together with a pair of vehicle tracks, built from prefabs as soon as the component
 * wakes. It can cycle to the next hero or vehicle type by destroying and rebuilding the models.
 * Its idle methods play clips named idle1 to idle3, or vanDammIdle, on this object's Animation
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class VanDammShopController : MonoBehaviour
{
	public List<AnimationClip> vanDammIdleClips;
	public heroType HeroType;
	public vehicleType VehicleType;
	public VanDammeNodeController vanDammeNodeController;

	private string lastAction;

	private TrackController leftVehicle;
	private TrackController rightVehicle;
	private PureVanDammeController vanDameModel;
	private bool idleFinished;

	public PureVanDammeController GetPureVanDamm()
	{
		return vanDameModel;
	}

	void Awake()
	{
		// Runs during Awake, so vanDammeNodeController and the game controller's node must already
		// be available.
		SetHeroModel();
		SetVehicleModel();
		idleFinished = false;
	}

	public void SetNextHero()
	{
		HeroType++;
		// Steps to the next enum value and wraps to vanDamm after the last one, which assumes the
		// values run from 0 without gaps.
		if (HeroType >= (heroType)System.Enum.GetNames(typeof(heroType)).Length)
			HeroType = heroType.vanDamm;

		// Destroy is deferred to the end of the frame, so the old and new models exist together
		// until then.
		DestroyHeroModel();
		SetHeroModel();
	}

	public void SetNextVehicle()
	{
		VehicleType++;
		// Wraps to tracksVoxel after the last vehicle type in the same way.
		if (VehicleType >= (vehicleType)System.Enum.GetNames(typeof(vehicleType)).Length)
			VehicleType = vehicleType.tracksVoxel;

		DestroyVehicleModel();
		SetVehicleModel();
	}

	public void DestroyHeroModel()
	{
		Destroy(vanDameModel.gameObject);
	}

	public void DestroyVehicleModel()
	{
		Destroy(leftVehicle.gameObject);
		Destroy(rightVehicle.gameObject);
	}

	public void SetVehicleModel()
	{
		// The flag picks the left or right track prefab, and each copy keeps its prefab's local
		// position under this object.
		GameObject leftTrack = vanDammeNodeController.GetVehiclePrefab(VehicleType, true);
		GameObject rightTrack = vanDammeNodeController.GetVehiclePrefab(VehicleType, false);

		leftVehicle = Instantiate(leftTrack).GetComponent<TrackController>();
		rightVehicle = Instantiate(rightTrack).GetComponent<TrackController>();

		leftVehicle.transform.SetParent(transform);
		rightVehicle.transform.SetParent(transform);

		leftVehicle.transform.localPosition = leftTrack.transform.localPosition;
		rightVehicle.transform.localPosition = rightTrack.transform.localPosition;

		leftVehicle.name = leftTrack.name;
		rightVehicle.name = rightTrack.name;
	}

	public void SetHeroModel()
	{
		GameObject vanDamm = GameController.Instance.vandDammeNode.GetCharacterPrefab(HeroType);
		vanDameModel = Instantiate(vanDamm).GetComponent<PureVanDammeController>();

		vanDameModel.transform.SetParent(transform);
		vanDameModel.transform.localPosition = vanDamm.transform.localPosition;
		vanDameModel.name = vanDamm.name;
	}

	private string getRandomAnimName()
	{
		// Random.Range(0, 3) gives 0, 1 or 2 with equal chance, mapped to idle1, idle2 and idle3.
		int rand = Random.Range(0, 3);
		if (rand < 1)
			return "idle1";
		else if (rand < 2)
			return "idle2";
		else
			return "idle3";
	}

	public void idleAnimFinished()
	{
		// Rewind sets the playing states back to their start before fading into a new random idle
		// clip.
		GetComponent<Animation>().Rewind();
		GetComponent<Animation>().CrossFade(getRandomAnimName());
	}

	public void IdleMoves()
	{
		GetComponent<Animation>().CrossFade(getRandomAnimName());
	}

	public void Idle()
	{
		// The Animation component must hold a clip named vanDammIdle.
		gameObject.GetComponent<Animation>().Play("vanDammIdle");
	}

	private void PlayAction(string animationName, float speed)
	{
		Animation anim = GetComponent<Animation>();
		anim[animationName].speed = speed;
		anim.CrossFade(animationName, 0.1f);
	}
}
