using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One layout of an obstacle: its transform, generation type, start pose, animation and the
/// settings of each of its colliders in the order of RoadObstacle.obstacleColliders.
/// </summary>
public class RoadObstacleSettings : MonoBehaviour
{
	public obstacleGenType oType;
	public Vector3 morphPos;
	public Vector3 morphRotaion;
	public Vector3 morphScale;
	public AnimationClip startPosAnimationClip;
	public string animationTrigger;
	public List<RoadObstacleColliderSettings> colliderSettings;

	public bool getMorphObstacle()
	{
		return oType == obstacleGenType.RoadMorph;
	}
}
