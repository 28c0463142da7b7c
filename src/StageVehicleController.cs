using UnityEngine;
using I2.Loc;

/// <summary>
/// Shows or hides the stage and forwards next-hero and next-vehicle requests to the assigned
/// vanDamm controller. Show also starts its idle moves.
/// </summary>
public class StageVehicleController : MonoBehaviour {

	public VanDammShopController vanDamm;

	public void Show(){
		gameObject.SetActive(true);

		vanDamm.IdleMoves();
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void NextHero(){
		vanDamm.SetNextHero();
	}

	public void NextVehicle(){
		vanDamm.SetNextVehicle();
	}
}
