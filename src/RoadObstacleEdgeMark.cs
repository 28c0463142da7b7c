/*
 * Marks an obstacle's head or tail point, caching its Transform in Awake; Transform stays null
 * until Awake runs.
 */
using UnityEngine;
public class RoadObstacleEdgeMark : MonoBehaviour
{
	public obstacleExit obstacle_exit;
	private Transform transformCached;
	public Transform Transform
	{
		get{ return transformCached; }
	}
	void Awake()
	{
		transformCached=gameObject.transform;
	}
	
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
    	Gizmos.DrawSphere(gameObject.transform.position, 0.1f);

	}
}
