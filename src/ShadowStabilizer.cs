using UnityEngine;

/// <summary>
/// Holds the world rotation and height taken in Awake, so a shadow does not tilt or lift when its
/// parent is pushed or animated.
/// </summary>
public class ShadowStabilizer : MonoBehaviour {

	
	private Vector3  stableRotation;
	private float    stablePositionY;
	// Use this for initialization
	void Awake () {
		stableRotation=gameObject.transform.eulerAngles;
		stablePositionY = gameObject.transform.position.y;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		
		gameObject.transform.eulerAngles = stableRotation;
		gameObject.transform.position= new Vector3(gameObject.transform.position.x,stablePositionY,gameObject.transform.position.z);
		
	}
}
