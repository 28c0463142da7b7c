/*
 * Keeps a bounds box that follows the camera. Once launched, and outside the end-game state, it
 * periodically asks the road generator to fill road across the box's z range. It also asks for
 * obstacles up to a mark held ahead of the character node along its local z. StartGame moves that
 * mark to 10 units in tutorial mode, or back to the Inspector distance otherwise.
 */
using UnityEngine;



public class RoadCameraGenBounds : MonoBehaviour {

	public Bounds genBounds;

	private VanDammCameraController vanDammeCamera;
	private RoadGenerator roadGenerator;

	public float genObstacleMarkDistance = 20f;
	
	private Vector3 startBoundsPos;

	private int count = 0;

	private float startGenObstacleMarkDistance;
	public Transform genObstacleMark;

	private bool isLaunced = false;

	void Awake() {
		genObstacleMark.SetParent(GameController.Instance.vandDammeNode.Transform);
		genObstacleMark.localPosition = new Vector3(0f, 0f, genObstacleMarkDistance);
		vanDammeCamera = GameController.Instance.vanDammeCamera;
		// The center set in the Inspector is kept as an offset from the camera position.
		startBoundsPos = genBounds.center;
		roadGenerator = GameController.Instance.roadGenerator;
		startGenObstacleMarkDistance = genObstacleMarkDistance; 
	}

	public void Launch(){
		isLaunced = true;
	}

	void OnDrawGizmosSelected() {
		Gizmos.DrawWireCube(genBounds.center, genBounds.size);
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(genObstacleMark.position, 0.5f);
	} 
	
	void Update() {
		if(GameController.Instance.getCurrentGameState() == gameState.endGame || !isLaunced) return;

		// After a run, count is reset to 0 and then incremented to 1. In tutorial mode the check
		// therefore passes on every following frame. Otherwise count must climb back to 20, giving
		// one run per 20 frames.
		if((GameController.Instance.roadGenerator.genTutorial() &&count==1)||count == 20) {
			genBounds.center = vanDammeCamera.Transform.position + startBoundsPos;
			checkGenRoad();
			checkObstacleGen(genObstacleMark.position, genObstacleMarkDistance);
			count = 0;
		}
		count++;	
	}
	
	public void StartGame() {
		if(GameController.Instance.roadGenerator.genTutorial()) setShortGenDistance();
		else setNormalGenDistance();
	}
	
	public void EndGame() {
		genBounds.center = vanDammeCamera.transform.position + startBoundsPos;
	}

	public void PrestartGame() {
		genBounds.center = vanDammeCamera.transform.position + startBoundsPos;
	}
	
	void checkGenRoad() {
		roadGenerator.checkRoadGen(genBounds.min.z, genBounds.max.z);
	}
	
	void checkObstacleGen(Vector3 markPos, float genDist ) {
		roadGenerator.checkObstacleGen(markPos, genDist);
	}

	public void setNormalGenDistance(){
		genObstacleMarkDistance = startGenObstacleMarkDistance;
		genObstacleMark.localPosition = new Vector3(0f, 0f, genObstacleMarkDistance);
	}

	public void setShortGenDistance(){
		genObstacleMarkDistance = 10;
		genObstacleMark.localPosition = new Vector3(0f, 0f, genObstacleMarkDistance);
	}
}
