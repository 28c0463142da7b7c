/*
 * Plays the assigned clip through the shared UI audio source on press.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
	public AudioClip _ButtonSound;

	public void ButtonPress()
	{
		GameController.Instance.audioController.playUIAudio(_ButtonSound);
	}
}
