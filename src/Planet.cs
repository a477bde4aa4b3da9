/*
 * Represents the playable planet. It caches its transform and sphere collider, and registers
 * itself as the session's current planet and shield sphere when none is set yet. It hides the
 * force field when the shield generator dies. Its geometry helpers share one centre, the transform
 * position plus the collider's centre offset, which they use to get outward directions and to
 * place points on the shield sphere.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Planet : MonoBehaviour {


	//20130904 v1 converted to vector3 because transform.position gets calculated for every call
	//no gc attached

    private SphereCollider planetSphere;

    /// <summary>
    /// Inside Planet the name Colony resolves to the nested Planet.Colony class below, not to the
    /// top-level Colony component.
    /// </summary>
    public Colony[] colonies;

    public DestroyableObject shieldGenerator;
    public DestroyableObject colony;
    public GameObject forceField;

    private float currentRegenTime = 0;
    private bool m_bStartingRegen = false;
    private Stats m_Stats;
    private Color forceFieldStartColor;
    public Color forceFieldEndColor;

    private Sound alarm;

    public float timeToRegenShield = 10f;

    private float maxHp;

    public Transform _cachedTransform;

    //20130904
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Awake calls this; the geometry methods below depend on both cached references.
    /// </summary>
    public void Init()
    {
        _cachedTransform = transform;
        planetSphere = gameObject.GetComponent<SphereCollider>();
    }

    void Start()
    {
        // The first planet to reach Start is registered; later ones leave the session's references
        // unchanged.
        if(SessionManager.Instance != null && SessionManager.Instance.CurrentPlanetShield == null)
        {
            SessionManager.Instance.CurrentPlanetShield = planetSphere;
        }
        m_Stats = GetComponent<Stats>();
        if (SessionManager.Instance != null && SessionManager.Instance.CurrentPlanet == null ) {
            SessionManager.Instance.CurrentPlanet = this;
        }
        if (shieldGenerator != null) {
            shieldGenerator.OnDieEvent += ShutDownShield;
        }
    }

    void OnDestroy()
    {
       if (shieldGenerator != null) {
            shieldGenerator.OnDieEvent -= ShutDownShield;
        }
    }

    private void ShutDownShield(DestroyableObject obj)
    {
        if (forceField != null) {
            forceField.SetActive(false);
        }
        // Unsubscribes from the generator that died, so the handler runs at most once per
        // subscription.
        obj.OnDieEvent -= ShutDownShield;
    }

    public void ResetHealth()
    {
        m_Stats.ResetHealth();
    }

    //19122013
    public Vector3 GetDirectionFromCenter(Vector3 position)
    {
        Vector3 vCurrentCenter = _cachedTransform.position + planetSphere.center;
        Vector3 vDirFromCenter = position - vCurrentCenter;
        // A point at the centre yields the zero vector, since Unity's Normalize returns zero for
        // tiny lengths.
        vDirFromCenter.Normalize();
        return vDirFromCenter;
    }

    public class Colony
    {
        private GameObject colony;
    }

    public float GetHealth()
    {
        return (m_Stats!=null) ? m_Stats.health: 0;
    }

    public Vector3 GetCenter()
    {
        return _cachedTransform.position + planetSphere.center;
    }

    public SphereCollider GetCurrentShield()
    {
        return planetSphere;
    }

    public Vector3 CalculatePosition(Vector3 position)
    {
        Vector3 vDirToPlanetCenter = GetDirectionFromCenter(position);
        Vector3 vCurrentPlanetCenter = GetCenter();
        //20130723 When changing the planet scale to test planets, don't forget to change the local scale
        Vector3 vLockOnPosition = vCurrentPlanetCenter + (vDirToPlanetCenter * GetCurrentShield().radius * _cachedTransform.localScale.x);
        // Example: with the centre at the origin, radius 10 and x scale 2, input (0,50,0) gives
        // (0,20,0).
        return vLockOnPosition;
    }
}
