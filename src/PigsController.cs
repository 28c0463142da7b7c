using UnityEngine;

public class PigsController : MonoBehaviour {

	public float delayAnimationTime;
	public float animSpeed = 1f;
	private Animation _animation;
	private string clipName;

	void Awake()
	{
		_animation = GetComponent<Animation> ();
		// Needs an Animation component with a default clip, or Awake throws.
		clipName = _animation.clip.name;
	}

	public void BeginAnimation() {


		if (_animation != null) {
			// A stop still pending from StopAnimation would halt this new start.
			CancelInvoke("StopDelayed");
			_animation[clipName].speed = animSpeed;

			// normalizedTime runs from 0 to 1 through the clip, so 0.5 starts halfway.
			_animation[clipName].normalizedTime = delayAnimationTime; // 0f - без задержки сразу с появлением игрого обьекта.
			
			_animation.Play(clipName);
		}
	}

	public void StopAnimation() {


		if (_animation != null) {
			// Speed 0 at time 0 holds the first frame. The real Stop comes 0.05 s later.
			_animation[clipName].speed = 0; // -1 run revert, 0 - Stoped
			
			_animation[clipName].normalizedTime =  0f;
			
			_animation.Play(clipName);

			Invoke("StopDelayed", 0.05f);
		}
	}

	/// <summary>
	/// Stops the delayed - need for maximum stop animation framerate
	/// </summary>
	void StopDelayed()
	{
		_animation.Stop();
	}

}
