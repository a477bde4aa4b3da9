/*
 * Gives an object a shield that damage drains, with hit and death notifications. Awake caches the
 * transform, game object, Stats and Effects and fills the shield from health, so CheckCollision
 * depends on Awake having run. When the shield drops to zero, OnDie plays a pooled die effect and
 * raises OnDieEvent before the object is deactivated, and OnHit then raises OnHitEvent. Subclasses
 * extend this behavior through the virtual hooks.
 */
using UnityEngine;

[RequireComponent(typeof(Stats))]
public class DestroyableObject : MonoBehaviour {
	public delegate void OnDieFunction(DestroyableObject obj);
	public delegate void OnHitDelegate(Transform _t, bool isImmortal);

	public Renderer hitFlashRenderer;
	public bool isImmuneToAreaEffect;

	protected Stats m_stats = null;
	protected Transform _cachedTransform;
	protected DebrisCollector debrisCollectorInstance;
	protected Effects effects;
	protected GameObject _cachedDieEffect;
	
	public event OnDieFunction OnDieEvent;
	public event OnHitDelegate OnHitEvent;
	protected GameObject cachedGO;
	
	/// <summary>
	/// Immortal hits are ignored entirely, with no shield loss and no hit event. A hit that takes
	/// the shield to zero or below deactivates the object, and OnHit still fires after that.
	/// </summary>
	public virtual void CheckCollision (GameObject other, float damage, bool isImmortal) {
		if(!isImmortal) {
			m_stats.shield -= damage;
			if(m_stats.shield <= 0.0f) {
				OnDie();
				cachedGO.SetActive(false);
			}
			
			OnHit(other.transform, isImmortal);
		}
	}

	public virtual void OnHit(Transform _transform, bool isImmortal) {
		// handle collisions
		if(OnHitEvent != null) {
			OnHitEvent(_transform, isImmortal);
		}
	}

	public virtual Stats GetStats() 
	{ 
		if(m_stats == null)
			m_stats = GetComponent<Stats>();

		return m_stats; 
	}
	public Transform CachedTransform {
		get {
			if(_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}
	
	protected virtual void OnAwake() {
		
	}
	
	protected virtual void OnStart() {
		
	}
	
	// do things when die
	protected virtual void OnDie() {
		// spawn an effect
		if(effects != null && effects.dieEffect != null) {
			ParticlePlayer particle = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
			// If this effect has no pool yet, a pool of 10 players is registered under the prefab
			// name and the lookup is retried.
			if(particle == null) {
				ParticlePool.Instance.AddParticlePlayer(effects.dieEffect.name, effects.dieEffect.GetComponent<ParticlePlayer>(), 10);
				particle = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
			}
			
			if(particle != null) {
				particle.CachedTransform.parent = null;
				particle.CachedTransform.position = _cachedTransform.position;
				particle.CachedTransform.rotation = _cachedTransform.rotation;
				// An inactive player is only activated, and Play is called only on a player that
				// is already active.
				if(!particle.CachedGameObject.activeSelf)
					particle.CachedGameObject.SetActive(true);
				else
					particle.Play();
				
			}
			
			if(effects) {
			}
		}
		
		if(OnDieEvent != null) {
			OnDieEvent(this);
		}
	}
	
	void Awake() {
		_cachedTransform = transform;
		m_stats = GetComponent<Stats>();
		
		// The shield starts full, equal to health.
		m_stats.shield = m_stats.health;
		
		if(m_stats)
			m_stats.Init();
		
		effects = GetComponent<Effects>();
		cachedGO = gameObject;
		OnAwake();
	}
	
	public GameObject CachedGameObject {
		get {
			return cachedGO;
		}
	}
	
}
