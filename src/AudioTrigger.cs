/*
 * Plays a SoundManager sound on start, enable, collision or trigger entry. StartPlay keeps the
 * returned Sound: SFX requests a new one at playInPosition (or the origin) when none is held or
 * the held one has stopped, and otherwise replays it; Music is fetched from the playlist once and
 * replayed after that.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour
{
	public enum AudioFileType
	{
		SFX,
		Music
	}

	public string audioID;

	public Transform playInPosition;

	public bool playOnStart;

	public AudioTrigger.AudioFileType audioType;

	private Sound soundInstance;

	private void Start()
	{
		if (this.playOnStart)
		{
			this.StartPlay();
		}
	}

	private void OnEnable()
	{
		// Unity calls Start after OnEnable on first activation, so with playOnStart set StartPlay
		// runs twice then, and again on every re-enable.
		this.Start();
	}

	private void StartPlay()
	{
		if (this.audioType == AudioTrigger.AudioFileType.SFX)
		{
			Vector3 position = Vector3.zero;
			if (this.playInPosition != null)
			{
				position = this.playInPosition.position;
			}
			if (this.soundInstance == null || !this.soundInstance.audio.isPlaying)
			{
				this.soundInstance = SingletonMonoBehaviour<SoundManager>.singleton.Play(this.audioID, position);
			}
			else
			{
				this.soundInstance.Play();
			}
		}
		else if (this.soundInstance == null)
		{
			this.soundInstance = SingletonMonoBehaviour<SoundManager>.singleton.PlayFromPlayList(this.audioID);
		}
		else
		{
			this.soundInstance.Play();
		}
	}

	public void PlaySound(string soundID)
	{
		if (this.playInPosition)
		{
			SingletonMonoBehaviour<SoundManager>.singleton.Play(soundID, this.playInPosition);
		}
		else
		{
			SingletonMonoBehaviour<SoundManager>.singleton.Play(soundID);
		}
	}

	private void OnCollisionEnter()
	{
		this.StartPlay();
	}

	private void OnTriggerEnter()
	{
		this.StartPlay();
	}
}
