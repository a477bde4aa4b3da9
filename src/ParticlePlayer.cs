using UnityEngine;

/// <summary>
/// Plays the particle systems on its object and its children each time the object is switched on,
/// and again whenever Play is called, so pooled effects restart when they are reused.
/// </summary>
public class ParticlePlayer : MonoBehaviour
{
	private GameObject _cachedGameObject;
	private Transform _cachedTransform;

	/// <summary>
	/// Valid right after Instantiate, before Awake has run on an object that is created inactive.
	/// </summary>
	public GameObject CachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
				_cachedGameObject = gameObject;
			return _cachedGameObject;
		}
	}

	public Transform CachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	void OnEnable()
	{
		Play();
	}

	public void Play()
	{
		foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
		{
			system.Play();
		}
	}
}
