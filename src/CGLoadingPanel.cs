/*
 * Displays a progress slider that eases each frame toward the last value given to SetLoadValue,
 * and Show resets both the slider and its target to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGLoadingPanel : MonoBehaviour 
{
	[SerializeField] private Slider LoadingSlider;

	private const float LOAD_LERP_VALUE = 0.1f;

	private const float LOAD_FADEIN_LERP_VALUE = 0.25f;

	private float currentLoadValue;

	private bool updateSlider;

	public void Show()
	{
		gameObject.SetActive (true);

		updateSlider = true;

		LoadingSlider.value = 0;

		currentLoadValue = 0;
	}

	public void Hide(float delay)
	{
		Invoke ("Hide", delay);
	}

	private void Hide()
	{
		updateSlider = false;

		gameObject.SetActive (false);
	}

	public void SetLoadValue(float value)
	{
		currentLoadValue = value;
	}


	private void Update()
	{
		if (updateSlider) {

			// A target of exactly 1 eases faster, for example from 0.8 one frame moves to 0.85
			// rather than 0.82.
			if (currentLoadValue != 1f) {
				LoadingSlider.value = Mathf.Lerp (LoadingSlider.value, currentLoadValue, LOAD_LERP_VALUE);
			} else {
				LoadingSlider.value = Mathf.Lerp (LoadingSlider.value, currentLoadValue, LOAD_FADEIN_LERP_VALUE);
			}
		}
	}
}
