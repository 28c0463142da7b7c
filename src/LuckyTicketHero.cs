/*
 * Drives a hero model's legacy Animation clips on a lucky-ticket screen. StartIdle plays idle1,
 * and each idleAnimFinished call swaps to a random idle clip. ShowSelected and ShowNotSelected
 * play reveal clips and re-centre the child controller. Unload stops and destroys the object.
 */
using UnityEngine;

public class LuckyTicketHero : MonoBehaviour {
	private bool selected;

	public ParticleSystem showParticles;

	private PureVanDammeController vanDammeController;

	/// <summary>
	/// The lookup runs lazily and caches the first child found. If there is none, the field stays
	/// null and the search repeats on every access.
	/// </summary>
	private PureVanDammeController VanDammeController{
		get{
			if(vanDammeController == null){
				vanDammeController = GetComponentInChildren<PureVanDammeController>();
			}

			return vanDammeController;
		}
	}

	public void StartIdle(){
		gameObject.GetComponent<Animation>().Rewind("idle1");
		gameObject.GetComponent<Animation>().Play("idle1");
	}

	string getRandIdleClipName() {
		// The value falls in 0 to 1, so idle3 and idle4 are each picked about half the time.
		float chance = Random.Range(0f, 1f);
		if (chance < 0.5f) {
			return "idle3";
		}
		return "idle4";
	}

	public void idleAnimFinished() {
		string clipName = getRandIdleClipName();
		// Rewind first so that choosing the same clip again restarts it from its first frame.
		gameObject.GetComponent<Animation>().Rewind(clipName);
		gameObject.GetComponent<Animation>().Play(clipName);
	}

	public void ShowNotSelected(){
		gameObject.GetComponent<Animation>().Play("ShowNotSelected");
		if (VanDammeController != null) {
			VanDammeController.gameObject.transform.localPosition = Vector3.zero;
		}

		selected = false;
	}


	public void ShowSelected(){
		gameObject.GetComponent<Animation>().Play("ShowSelected");
		if (VanDammeController != null) {
			VanDammeController.gameObject.transform.localPosition = Vector3.zero;
		}else{
		}

		// Only a selected hero starts the animation of every PigsController beneath it.
		PigsController[] pigsArray = gameObject.GetComponentsInChildren<PigsController>();
		for(int i = 0; i < pigsArray.Length; i++){
			pigsArray[i].BeginAnimation();
		}

		selected = true;
	}

	public void Hide(){
		gameObject.GetComponent<Animation>().Play("HideItemContent");
	}
		
	public void Unload() {
		gameObject.GetComponent<Animation>().Stop();
		// The animation is stopped first, then the object is removed within the current frame
		// rather than at the end of it.
		DestroyImmediate(gameObject);
	}
}
