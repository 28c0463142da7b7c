/*
 * Plays one of three assigned clips through the game's audio controller when an animation event
 * calls the matching Trigger method, with audioSource's game object as the target.
 */
using UnityEngine;

public class AnimationEventSound : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;

    //the name of the method should match the function name in the animation event
    public void TriggerClip1()
    {
        PlayAudioClip(clip1);
    }
    public void TriggerClip2()
    {
        PlayAudioClip(clip2);
    }
    public void TriggerClip3()
    {
        PlayAudioClip(clip3);
    }


    /// <summary>
    /// Logs an error and plays nothing while audioSource is unassigned.
    /// </summary>
    void PlayAudioClip(AudioClip theClip)
    {
        if (audioSource == null)
        {
            Debug.LogError("Please define the audio source");
        }
        else
        {
            GameController.Instance.audioController.playAudio(audioSource.gameObject, theClip, true);
        }
    }
}
