using UnityEngine;

/// <summary>
/// Stored values of one RoadObstacleCollider for one obstacle layout.
/// </summary>
public class RoadObstacleColliderSettings : MonoBehaviour
{
	public Vector3 pushForce;
	public Vector3 crashForce;
	public Vector3 pushRotateForce;
	public Vector3 crashRotateForce;
	public Vector3 pushDispertionForce;
	public Vector3 crashDispertionForce;
	public AnimationClip crashAnimation;
	public AnimationClip pushAnimation;
	public AudioClip pushSound;
	public AudioClip crashSound;
	public obstacleType genType;
	public float hitFrontEdge = 50;
}
