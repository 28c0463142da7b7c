/*
 * Places a marker startMarkPosZ ahead of the vanDamme object along z when a game starts. It hides
 * the marker once that object is more than dissappearDistance past it.
 */
using UnityEngine;

public class StartMarkController : MonoBehaviour {

	private VanDammeController vanDamm;

	private bool isEndGame;
	public float dissappearDistance = 10.0f;

	void Awake(){
		// An inactive object gets no Update, so nothing runs before StartGame.
		gameObject.SetActive (false);
	}

	public float StartGame(float startMarkPosZ){
		isEndGame = false;

		vanDamm = GameController.Instance.vanDamme;
		gameObject.SetActive (true);

		float posZ = vanDamm.transform.position.z + startMarkPosZ;
		Vector3 selfPos = transform.position;
        transform.position = new Vector3(selfPos.x, selfPos.y, posZ);

		return posZ;
	}

	void Update () {
		if (isEndGame)
			return;

		float curDistance = vanDamm.transform.position.z - transform.position.z;
		if (curDistance > dissappearDistance) {
			EndGame ();
		}
	}

	public void EndGame(){
		isEndGame = true;
		gameObject.SetActive (false);
	}
}
