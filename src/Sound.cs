using UnityEngine;
using System.Collections;

#if UNITY_EDITOR
using UnityEditor;
#endif

[RequireComponent(typeof(AudioSource))]
public class Sound : MonoBehaviour {	
	public delegate void SoundComplete(Sound soundInstance);
	public event SoundComplete OnSoundComplete;

	public delegate void SoundCreated(Sound soundInstance);
	public event SoundCreated OnSoundCreated;

    public delegate void SoundDestroyed(Sound soundInstance);
    public event SoundDestroyed OnSoundDestoyed;

    public bool removeOnComplete;
    public float volume = 1.0f;

    public float maxAudioVolume = 1.0f;

    public float fadeOutTime;
    public float fadeInTime;

    public bool dontDestroyOnLoad;
    public bool loop;

    public bool fadeInOnPlay;
    public bool fadeOutOnPlay;

    public bool playOnStart;
    public bool timeScaleEffect = true;

    [System.Serializable]
    public class Randomize
    {
        [System.Serializable]
        public class MinMax
        {
            public float minValue = 1.0f;
            public float maxValue = 1.0f;
        }

        public bool enable;
        public MinMax pitch;
        public MinMax volume;

        public float probability = 0.5f;
    }

    public Randomize randomizeSound;

    bool fadingOut;
    bool fadingIn;
    float m_fadeStep = 0.0f;
    
	Transform _cachedTransform;
    SoundManager soundManagerInstance;
    AudioSource audioSourceComp;

    float currentPitch = 1.0f;

    GameObject _cachedGameObject;

	void Awake()
	{				
		audioSourceComp = audio;
		_cachedTransform = transform;

		_cachedGameObject = gameObject;		
	}

	IEnumerator Start()
	{
        if (SoundManager.singleton == null)
        {
            yield return new WaitForEndOfFrame();
        }            

		soundManagerInstance = SoundManager.singleton;		
		if (dontDestroyOnLoad) 
		{
			DontDestroyOnLoad(gameObject);
		}		

		SoundManager.singleton.OnFadeAllIn += FadeIn;
		SoundManager.singleton.OnFadeAllOut += FadeOut;

		if (OnSoundCreated != null) 
		{
			OnSoundCreated(this);
		}
		
		if(playOnStart)
		{
			Play();
		}

        yield return true;
	}	

    public void SetVolume(float fVolume)
    {
        if (this.audio != null)
        {
            this.volume = fVolume;
            fadingIn = false;
            fadingOut = false;                        
        }
    }
	
	void OnDestroy()
	{
        if (OnSoundDestoyed != null)
        {			
            OnSoundDestoyed(this);
        }
	}

    void HandleSetVolumeEvent(float fVolume)
    {
    }
		
	void Update()
    {
        if (fadingOut)
        {
            m_fadeStep += Time.deltaTime / Mathf.Max(fadeOutTime, 0.5f, fadeOutTime);
            audioSourceComp.volume = Mathf.Lerp(audioSourceComp.volume, 0.0f, m_fadeStep);

            if (m_fadeStep >= 1.0f)
            {
                audioSourceComp.Stop();
            }
        }
        else if(fadingIn)
        {
            m_fadeStep += Time.deltaTime / Mathf.Max(fadeInTime, 0.5f, fadeInTime);
            audioSourceComp.volume = Mathf.Lerp(0.0f, volume * SoundManager.singleton.globalVolume * maxAudioVolume, m_fadeStep);            
        } 
        else
        {            
            audioSourceComp.volume = volume * SoundManager.singleton.globalVolume * maxAudioVolume;
        }

        if (m_fadeStep >= 1.0f)
        {
            if (fadingIn)
            {
                fadingIn = false;
            }
            else if (fadingOut)
            {
                fadingOut = false;

                if (removeOnComplete)
                {
                    Destroy(_cachedGameObject);
                }
            }

            m_fadeStep = 0.0f;
        }

        if (audioSourceComp != null && audioSourceComp.isPlaying == false && OnSoundComplete != null)
        {
            OnSoundComplete(this);
        }
        
        if(timeScaleEffect)
        {
            audioSourceComp.pitch = currentPitch * Time.timeScale;
        }
	}

    public void FadeIn(float time)
    {        
        fadeInTime = time;
        fadingIn = true;
        fadingOut = false;      
        m_fadeStep = 0.0f;
    }

    public void FadeOut(float time)
    {
        fadeOutTime = time;
        fadingIn = false;
        fadingOut = true;        
        m_fadeStep = 0.0f;
    }

    public void Stop()
    {
        if (this.audio != null)
        {
            if (fadeOutOnPlay)
            {
                fadingOut = true;
                fadingIn = false;
            }
            else
            {
                audioSourceComp.Stop();

                if (removeOnComplete)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    public bool IsPlaying()
    {
        return audioSourceComp.isPlaying;
    }

	public void Play()
	{
        if (audioSourceComp != null)
        {
            audioSourceComp.Stop();

            fadingOut = false;
            fadingIn = false;

			audioSourceComp.volume = 0.0f;

			if(fadeInOnPlay)
			{
				fadingIn = true;
				m_fadeStep = 0.0f;
			}

            audioSourceComp.loop = loop;

            if (randomizeSound.enable)
            {
                audioSourceComp.pitch = currentPitch = Random.Range(randomizeSound.pitch.minValue, randomizeSound.pitch.maxValue);
            }

            if (audioSourceComp.enabled)
            {
                audioSourceComp.Play();
            }
        }
	}

    public void Play(Vector3 position)
    {
        if (audioSourceComp != null)
        {
            CachedTransform.parent = null;
            audioSourceComp.Stop();

            fadingOut = false;
            fadingIn = false;

            audioSourceComp.volume = 0.0f;

            if (fadeInOnPlay)
            {
                fadingIn = true;
                m_fadeStep = 0.0f;
            }

            audioSourceComp.loop = loop;

            if (randomizeSound.enable)
            {
                audioSourceComp.pitch = currentPitch = Random.Range(randomizeSound.pitch.minValue, randomizeSound.pitch.maxValue);
            }

            if (audioSourceComp.enabled)
            {
                audioSourceComp.Play();
            }

            _cachedTransform.position = position;                    
        }
    }

	public void Pause()
	{
        if (audioSourceComp != null)
        {
            audioSourceComp.Pause();
        }
	}

    public void FadeOutAndDestroy(float time)
    {        
        FadeOut(time);
        removeOnComplete = true;
    }

	public void Mute()
	{
        if (audioSourceComp != null)
        {
            audioSourceComp.mute = !audioSourceComp.mute;
        }
	}

    public Transform CachedTransform
    {
        get { return _cachedTransform; }
    }
}
