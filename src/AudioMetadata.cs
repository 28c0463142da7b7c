/*
 * Per-source settings that AudioController stores and uses to replay or rescale a sound.
 */
using UnityEngine;

public class AudioMetadata : MonoBehaviour
{
	public float volume;
	public AudioClip musicClip;
	public bool loop;
	public bool shouldClean;
}
