/*
 * Handles trigger hits on the character's body collider. Coins are picked up, and egg obstacles
 * either knock the character down with a crash sound or get pushed aside with a push sound, as the
 * obstacle's obstacleInteract decides.
 */
using UnityEngine;

public class BodyController : MonoBehaviour {

	public AudioClip crashAudioClip;
	public AudioClip pushAudioClip;

	public void OnTriggerEnter(Collider other) {
		Collider bodyCollider = GetComponent<Collider>();
	
		obstacleType oType = RoadObstacleCollider.getObstacleType(other.gameObject.tag);
	
		if (oType == obstacleType.coinObstacle) {
			CoinController coin = other.gameObject.GetComponent<CoinController>();
			coin.pickUpCoin();
		}		
		
		if (oType == obstacleType.eggsObstacle) {
			// The obstacle itself judges, from the body collider, whether this hit damages.
			bool shouldDamage = other.GetComponent<RoadObstacleCollider>().obstacleInteract(bodyCollider);
			if (shouldDamage) {
				GameController.Instance.vanDamme.EggsFall();
				if(crashAudioClip != null) GameController.Instance.audioController.playAudio(this.gameObject, crashAudioClip, true);	
			}else{
				if(pushAudioClip != null) GameController.Instance.audioController.playAudio(this.gameObject, pushAudioClip, true);
			}
	
		}
	}	
}
