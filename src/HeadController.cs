/*
 * Handles trigger hits on the character's head collider. Coins are picked up, and head obstacles
 * either knock the character down or get pushed, each with its sound. An action obstacle triggers
 * DinoEat.
 */
using UnityEngine;

public class HeadController : MonoBehaviour {

	public AudioClip crashAudio;
	public AudioClip pushAudio;

	public void OnTriggerEnter(Collider other) {
		
		Collider headCollider = GetComponent<Collider>();
		
		obstacleType oType = RoadObstacleCollider.getObstacleType(other.gameObject.tag);
		
		if (oType == obstacleType.coinObstacle) {
			CoinController coin = other.gameObject.GetComponent<CoinController>();
			coin.pickUpCoin();
		}
		
		if (oType == obstacleType.headObstacle) {
			// The obstacle decides from the head collider whether this hit damages.
			bool shouldDamage = other.GetComponent<RoadObstacleCollider>().obstacleInteract(headCollider);
			if (shouldDamage){
				GameController.Instance.vanDamme.HeadFall();
				if(crashAudio) GameController.Instance.audioController.playAudio(this.gameObject, crashAudio, true);
			}else{
				if(pushAudio) GameController.Instance.audioController.playAudio(this.gameObject, pushAudio, true);	
			}
		}
		
		if (oType == obstacleType.headObstacleAction) {
			
			// The dinoCollider in the obstacle's children is notified before DinoEat runs.
			other.GetComponentInChildren<dinoCollider>().obstacleCrash();
			GameController.Instance.vanDamme.DinoEat();
			dinoCollider d = other.gameObject.GetComponent<dinoCollider>();
			d.obstacleCrash(null);
		
		}
	}	
}
