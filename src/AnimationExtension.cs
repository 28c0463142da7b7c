/*
 * Animation extensions that play a named clip from its end in reverse, or from its start forward.
 */
using UnityEngine;

public static class AnimationExtension  {
	static public void PlayBackward(this Animation _anim, string _animation_name) {
		// A negative speed starting at the clip length runs the clip backward to time 0.
		_anim[_animation_name].speed = -1;
		_anim[_animation_name].time = _anim[_animation_name].length;
		
		_anim.Play(_animation_name);
	}

	static public void PlayForward(this Animation _anim, string _animation_name) {
		_anim[_animation_name].speed = 1;
		_anim[_animation_name].time = 0;

		_anim.Play(_animation_name);
	}
}
