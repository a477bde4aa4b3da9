using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes Sounds by id from the prefabs under Resources "Sounds/id", keeps pools of them for the
/// frequent effects, plays one music track at a time from the playlist, and keeps the music and
/// effect volumes in PlayerPrefs.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public delegate void FadeDelegate(float time);

	public event FadeDelegate OnFadeAllIn;

	public event FadeDelegate OnFadeAllOut;

	private const string SOUNDS_PATH = "Sounds/";

	private const string MUSIC_VOLUME_KEY = "MusicVolume";

	private const string SFX_VOLUME_KEY = "SFXVolume";

	private const int POOL_SIZE = 4;

	/// <summary>
	/// Every Sound multiplies its own volume by this each frame.
	/// </summary>
	public float globalVolume = 1f;

	private List<Sound> sfxSounds = new List<Sound>();

	private Dictionary<string, List<Sound>> pools = new Dictionary<string, List<Sound>>();

	private Sound music;

	private string musicName;

	/// <summary>
	/// Scene 0 is built again after a progress reset; the manager already kept stays the only one.
	/// </summary>
	private void Awake()
	{
		if (SoundManager.singleton != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public float musicVolume
	{
		get
		{
			return PlayerPrefs.HasKey(MUSIC_VOLUME_KEY) ? PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY) : 1f;
		}
	}

	public float sfxVolume
	{
		get
		{
			return PlayerPrefs.HasKey(SFX_VOLUME_KEY) ? PlayerPrefs.GetFloat(SFX_VOLUME_KEY) : 1f;
		}
	}

	/// <summary>
	/// Instantiates the prefab under parent and returns the Sounds it holds, each set to the effect
	/// volume. An id without a prefab gets a silent plain Sound, so callers always have one to use.
	/// </summary>
	public List<Sound> CreateSound(string prefabName, Transform parent)
	{
		GameObject prefab = Resources.Load(SOUNDS_PATH + prefabName) as GameObject;
		GameObject soundObject;
		if (prefab != null)
		{
			soundObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		}
		else
		{
			soundObject = new GameObject(prefabName);
			soundObject.AddComponent<AudioSource>();
			soundObject.AddComponent<Sound>().randomizeSound = new Sound.Randomize();
		}
		soundObject.name = prefabName;
		soundObject.transform.parent = parent;

		List<Sound> sounds = new List<Sound>(soundObject.GetComponentsInChildren<Sound>());
		foreach (Sound sound in sounds)
		{
			sound.volume = this.sfxVolume;
			sound.OnSoundDestoyed += this.ForgetSound;
			this.sfxSounds.Add(sound);
		}
		return sounds;
	}

	private void ForgetSound(Sound sound)
	{
		this.sfxSounds.Remove(sound);
	}

	public Sound Play(string id)
	{
		Sound sound = this.CreateSound(id, null)[0];
		sound.Play();
		return sound;
	}

	public Sound Play(string id, Transform parent)
	{
		Sound sound = this.CreateSound(id, parent)[0];
		sound.CachedTransform.localPosition = Vector3.zero;
		sound.Play();
		return sound;
	}

	public Sound Play(string id, Vector3 position)
	{
		Sound sound = this.CreateSound(id, null)[0];
		sound.Play(position);
		return sound;
	}

	/// <summary>
	/// Makes the pool for this id once; later calls for the same id do nothing. Pooled Sounds live
	/// under the manager until ClearPool.
	/// </summary>
	public void PoolSound(string id)
	{
		if (this.pools.ContainsKey(id))
		{
			return;
		}
		List<Sound> pool = new List<Sound>();
		for (int i = 0; i < POOL_SIZE; i++)
		{
			pool.AddRange(this.CreateSound(id, base.transform));
		}
		this.pools[id] = pool;
	}

	/// <summary>
	/// Plays the pooled Sounds of this id in turn, making the pool first when there is none.
	/// </summary>
	public Sound PlayPool(string id, Vector3 position)
	{
		this.PoolSound(id);
		List<Sound> pool = this.pools[id];
		Sound sound = pool[0];
		pool.RemoveAt(0);
		// A Sound set to removeOnComplete destroys itself after a fade; it is made again.
		if (sound == null)
		{
			sound = this.CreateSound(id, base.transform)[0];
		}
		pool.Add(sound);
		// The sound plays at the effect volume set now.
		sound.volume = this.sfxVolume;
		sound.CachedTransform.position = position;
		sound.Play();
		return sound;
	}

	public void ClearPool()
	{
		foreach (List<Sound> pool in this.pools.Values)
		{
			foreach (Sound sound in pool)
			{
				UnityEngine.Object.Destroy(sound.gameObject);
			}
		}
		this.pools.Clear();
	}

	/// <summary>
	/// Keeps playing the track when it is the current one; otherwise the current track is dropped
	/// and this one made under the manager, so it goes on across scene loads.
	/// </summary>
	public Sound PlayFromPlayList(string name)
	{
		if (this.music != null && this.musicName == name)
		{
			if (!this.music.IsPlaying())
			{
				this.music.volume = this.musicVolume;
				this.music.Play();
			}
			return this.music;
		}
		if (this.music != null)
		{
			UnityEngine.Object.Destroy(this.music.gameObject);
		}
		this.music = this.CreateSound(name, base.transform)[0];
		this.sfxSounds.Remove(this.music);
		this.musicName = name;
		this.music.volume = this.musicVolume;
		this.music.Play();
		return this.music;
	}

	public bool IsMusicPlaying(string name)
	{
		return this.music != null && this.musicName == name && this.music.IsPlaying();
	}

	public void StopMusic()
	{
		if (this.music != null)
		{
			this.music.Stop();
		}
	}

	/// <summary>
	/// The volume field is set rather than SetVolume, which would also cut a fade short.
	/// </summary>
	public void ChangeMusicVolume(float volume)
	{
		PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, volume);
		if (this.music != null)
		{
			this.music.volume = volume;
		}
	}

	public void ChangeSFXVolume(float volume)
	{
		PlayerPrefs.SetFloat(SFX_VOLUME_KEY, volume);
		foreach (Sound sound in this.sfxSounds)
		{
			sound.volume = volume;
		}
	}
}
