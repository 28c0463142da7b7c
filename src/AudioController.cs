/*
 * Plays background music, a looping road track, UI clicks and other sounds, and applies the
 * player's music and sound toggles, mute and fades to them. Every source played through playAudio
 * gets an AudioMetadata component and is registered by instance ID in soundSorcesDictionary, which
 * keeps its clip, loop flag and base volume so toggles and fades can replay or rescale it. Music
 * goes through playMusic, which remembers one musicGo and clip for TurnOnMusic. Awake captures the
 * starting volumes that unmute and fade-in restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour
{	
	[SerializeField]
	protected GameObject soundGo;
	
	[SerializeField]
	protected AudioClip backgroundDefaultMusic;
	
	private AudioClip backgroundMusicClip;
	private GameObject musicGo;
	private bool soundOn = false;
	private bool musicOn = false;
	private bool muteOn = false;
	private Dictionary<int, AudioMetadata> soundSorcesDictionary;
	private float startMusicVol;
	private float startRoadVol;

	private AudioSource audioSource;
	public AudioSource roadAudioSource;
	public GameObject UIAudioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		soundSorcesDictionary = new Dictionary<int, AudioMetadata>();
		// Base volumes captured once and restored by UnMute and FadeInMusic.
		startMusicVol = audioSource.volume;
		startRoadVol = roadAudioSource.volume;
	}
	
	/// <summary>
	/// Only sets the flags; it neither starts nor stops anything already playing.
	/// </summary>
	public void Init(bool _isMusicOn, bool _isSoundOn)
	{
		musicOn = _isMusicOn;
		soundOn = _isSoundOn;
	}

	public void PlayBackRoadMusic(AudioClip roadClip)
	{
		// Restarts only for a different clip. Going through playAudio registers the road source,
		// so sound toggles and fades reach it; -1 keeps its current volume.
		if (roadClip != null && roadClip != roadAudioSource.clip)
			playAudio(roadAudioSource.gameObject, roadClip, true, -1, false);
	}
	
	public void PlayBackgroundMusic(AudioClip audioClip)
	{
		if (audioClip == null)
			audioClip = backgroundDefaultMusic;
		
		// Replays the same clip if it has stopped.
		if (audioClip != audioSource.clip || !gameObject.GetComponent<AudioSource>().isPlaying)
			playMusic(gameObject, audioClip);
	}
	
	public bool isSoundOn()
	{
		return soundOn;
	}
	
	public bool isMusicOn()
	{
		return musicOn;
	}
	
	public void stopSound(GameObject sGO)
	{
		// A null object means stop the shared soundGo source.
		if (sGO == null)
		{
			soundGo.GetComponent<AudioSource>().Stop();
			return;
		}

		AudioMetadata meta = sGO.GetComponent<AudioMetadata>();
		if (meta == null)
		{
			Debug.LogError("Can't stop the sound in " + sGO);
			return;
		}

		if (soundSorcesDictionary.ContainsKey(sGO.GetInstanceID()))
			soundSorcesDictionary[sGO.GetInstanceID()].GetComponent<AudioSource>().Stop();

	}

	/// <summary>
	/// Scales each registered source from its stored base volume. For example, base 0.8 with 0.4
	/// gives 0.32, and 1 restores 0.8.
	/// </summary>
	void SetSoundsVolume(float volumeKoef) {
		if(soundSorcesDictionary == null)
			return;
		foreach (KeyValuePair<int, AudioMetadata> pair in soundSorcesDictionary) {
			if(pair.Value != null) {
				AudioSource source = pair.Value.GetComponent<AudioSource>();
				if(source != null) {
					source.volume = pair.Value.volume * volumeKoef;
				}
			}
		}
	}

	public void Mute(bool turnOffMusic) {
		StartCoroutine(MuteCoroutine(turnOffMusic));
	}

	IEnumerator MuteCoroutine(bool turnOffMusic) {
		// Waits two frames before acting.
		yield return null;
		yield return null;
		// Only the first mute acts; with turnOffMusic false it sets muteOn but changes no volume.
		if(!muteOn) {
			muteOn = true;
			if(turnOffMusic) {
				roadAudioSource.volume = 0;
				audioSource.volume = 0;

				if(checkSourceAvailable(soundGo))
					soundGo.GetComponent<AudioSource>().volume = 0;
				if(checkSourceAvailable(musicGo))
					musicGo.GetComponent<AudioSource>().volume = 0;
				if(checkSourceAvailable(UIAudioSource))
					UIAudioSource.GetComponent<AudioSource>().volume = 0;
				
				SetSoundsVolume(0);
			}
		}
	}

	public void UnMute() {
		StartCoroutine(UnMuteCoroutine());
	}

	IEnumerator UnMuteCoroutine() {
		yield return null;
		yield return null;
		
		if(soundOn) {
			TurnOnSounds();
		}
		
		muteOn = false;

		roadAudioSource.volume = startRoadVol;
		audioSource.volume = startMusicVol;
		
		if(checkSourceAvailable(soundGo))
			soundGo.GetComponent<AudioSource>().volume = startMusicVol;
		if(checkSourceAvailable(musicGo))
			musicGo.GetComponent<AudioSource>().volume = startMusicVol;
		if(checkSourceAvailable(UIAudioSource))
			UIAudioSource.GetComponent<AudioSource>().volume = startMusicVol;

		SetSoundsVolume(1);
	}

	private bool checkSourceAvailable(GameObject audioGO) {
		if(audioGO == null || audioGO.GetComponent<AudioSource>() == null)
			return false;

		return true;
	}
	
	public void FadeOutMusic() {
		// Drops music, road and registered sounds to 40% of their base volumes.
		roadAudioSource.volume = startRoadVol * 0.4f;
		audioSource.volume = startMusicVol * 0.4f;

		SetSoundsVolume(0.4f);
	}

	public void FadeInMusic() {
		roadAudioSource.volume = startRoadVol;
		audioSource.volume = startMusicVol;

		SetSoundsVolume(1);
	}

	public void TurnOffMusic() {
		if (!musicOn)
			return;
		
		// musicGo is only set by playMusic, so music must have been played before it is turned
		// off.
		musicGo.GetComponent<AudioSource>().Stop();
		musicOn = false;
	}

	public void TurnOnMusic() {
		if (musicOn)
			return;
		
		musicOn = true;
		// Replays the clip remembered by the last playMusic call.
		playMusic(musicGo, backgroundMusicClip);
	}
	
	public void TurnOffSounds() {
		if (!soundOn)
			return;
		
		foreach (KeyValuePair<int, AudioMetadata> pair in soundSorcesDictionary)
			if (pair.Value != null && pair.Value.gameObject.GetComponent<AudioSource>() != null)
				pair.Value.gameObject.GetComponent<AudioSource>().Stop();
		
		soundOn = false;
	}
	
	public void TurnOnSounds() {
		if (soundOn)
			return;
		
		soundOn = true;
		foreach (KeyValuePair<int, AudioMetadata> pair in soundSorcesDictionary) 
			if (pair.Value.musicClip != null)
				playAudio(pair.Value.gameObject, pair.Value.musicClip, pair.Value.loop, pair.Value.volume, pair.Value.shouldClean);
	}

	private void playMusic(GameObject audioGameObject, AudioClip musicAudioClip)
	{
		// Records the object and clip even while music is off, so TurnOnMusic can start them
		// later.
		musicGo = audioGameObject;
		backgroundMusicClip = musicAudioClip;
		
		if (!musicOn)
			return;
		
		AudioSource music = audioGameObject.GetComponent<AudioSource>();
		
		music.loop = true;
		music.clip = backgroundMusicClip;
		music.Play();
	}
	
	public void playUIAudio(AudioClip audioClip, float volume = -1)
	{
		playAudio(UIAudioSource, audioClip, false, volume, false);
	}

	public void playAudio(GameObject audioGameObject, AudioClip audioClip, bool loop, float volume, bool sholdClean = false)
	{
		if (audioClip == null)
			return;		
		
		AudioMetadata sm = audioGameObject.GetComponent<AudioMetadata>();
		if (sm == null)
		{
			// Metadata is attached on first use. A volume of -1 means adopt the source's current
			// volume as the base.
			sm = audioGameObject.AddComponent<AudioMetadata>();
			soundSorcesDictionary.Add(audioGameObject.GetInstanceID(), sm);
			if (volume != -1)
				sm.volume = volume;
			else
				volume = sm.volume = audioGameObject.GetComponent<AudioSource>().volume;
			sm.shouldClean = sholdClean;
		}
		else
		{
			if (volume != -1)
				sm.volume = volume;
			else
				volume = sm.volume;
			sm.shouldClean = sholdClean;

			if (!soundSorcesDictionary.ContainsKey(audioGameObject.GetInstanceID()))
				soundSorcesDictionary.Add(audioGameObject.GetInstanceID(), sm);
		}
		// Clip and loop are stored before the soundOn check, so TurnOnSounds can replay sounds
		// requested while sound was off.
		sm.musicClip = audioClip;
		sm.loop = loop;

		if (!soundOn)
			return;

		audioGameObject.GetComponent<AudioSource>().volume = volume;
		audioGameObject.GetComponent<AudioSource>().loop = loop;
		audioGameObject.GetComponent<AudioSource>().clip = audioClip;
		audioGameObject.GetComponent<AudioSource>().Play();
	}

	public void playAudio(GameObject audioGameObject, AudioClip audioClip, bool shouldClean = true)
	{
		// A null object falls back to soundGo; this overload marks sources for cleaning by
		// default.
		if (audioGameObject == null)
			audioGameObject = soundGo;

		playAudio(audioGameObject, audioClip, false, -1, shouldClean);
	}

	public void CleanSources() {
		Dictionary<int, AudioMetadata> newDictionary = new Dictionary<int, AudioMetadata>();
		foreach (KeyValuePair<int, AudioMetadata> pair in soundSorcesDictionary) {
			// Keeps entries whose component still exists and whose object is active or not marked
			// shouldClean, so inactive sources marked for cleaning are forgotten.
			if((pair.Value != null && pair.Value.gameObject.activeSelf) || (pair.Value.shouldClean == false && pair.Value != null))
				newDictionary.Add(pair.Key, pair.Value);
		}

		soundSorcesDictionary.Clear();
		soundSorcesDictionary = newDictionary;
	}
}
