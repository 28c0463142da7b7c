using UnityEngine;

/// <summary>
/// Plays a morphing obstacle's motion clip (named by animationTrigger) on the obstacle's
/// Animation, at a pace that follows the hero's speed, and holds it while the game is paused.
/// </summary>
public class ObstacleAnimController : MonoBehaviour
{
	public string animationTrigger;

	private Animation animationCached;
	private float speedKoef = 1f;
	private bool isPaused;

	void Awake()
	{
		animationCached = GetComponent<Animation>();
	}

	public void Reset(bool isMorph, RoadObstacleSettings settings)
	{
		animationTrigger = isMorph ? settings.animationTrigger : null;
		isPaused = false;
		VanDammeNodeController node = GameController.Instance.vandDammeNode;
		speedKoef = node.CurrentSpeedMove / node.StartSpeedMove;
		if (string.IsNullOrEmpty(animationTrigger))
			return;
		animationCached[animationTrigger].time = 0f;
		animationCached[animationTrigger].speed = speedKoef;
		animationCached.Play(animationTrigger);
	}

	public void Pause()
	{
		isPaused = true;
		SetSpeed(0f);
	}

	public void Resume()
	{
		isPaused = false;
		SetSpeed(speedKoef);
	}

	/// <summary>
	/// The clip runs at its own pace at the start speed, e.g. 1.5 times faster at 6 from 4.
	/// </summary>
	public void SpeedChanged(float speed)
	{
		speedKoef = speed / GameController.Instance.vandDammeNode.StartSpeedMove;
		if (!isPaused)
			SetSpeed(speedKoef);
	}

	private void SetSpeed(float speed)
	{
		if (!string.IsNullOrEmpty(animationTrigger))
			animationCached[animationTrigger].speed = speed;
	}
}
