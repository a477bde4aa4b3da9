/*
 * A destroyable debris piece that drifts on the current planet's shield sphere. OnAwake caches a
 * per-object flash material, freezes physics into a kinematic trigger, picks a random bonus box,
 * pools the explosion sound, makes sure the kill counter key exists and looks up achievement rows.
 * Each OnEnable snaps the piece onto the shield surface, picks a random drift and runs DoUpdate
 * for five seconds. Damage arrives through CheckCollision, which flashes the material. At zero
 * health it plays the explosion, releases the explode object, spawns bonus boxes, adds hit score,
 * calls base OnDie and deactivates.
 */
using UnityEngine;
using System.Collections;

public class Debris : DestroyableObject
{
    // VARIABLE
    public float damage = 1f;
    public int frameFreg = 30;

	//  Rotate Debris
	private float currentSpeed = 15;
	/// <summary>
	/// Drift offset along the local right (x) and forward (y) axes; OnEnable randomizes it and a
	/// collision negates it.
	/// </summary>
	private Vector2 vMoveVector = Vector2.one;

	public GameObject debrisGraphics;
    public GameObject objectToShowOnExplode;

    public CollactableSettings collactables;
    private BonusBox forcedCollactable;

	private Color nonHitColor;
	private Color hittedColor;
 
    private Transform graphicsTransform;
    private Transform _transform;

    private bool isUpdating = false;

    private GameObject _cachedExplosionEffect;
    private GameObject objectToShow;

    /// <summary>
    /// flashTime goes from 0 to 1 across one flash, and flashEffectOn stops a second ShowDamage
    /// from starting while one runs.
    /// </summary>
    private float flashTime = 0;
	private bool flashEffectOn = false;

    private BonusBox randomCollactable;
    private Material flashMaterial;

    /// <summary>
    /// PlayerPrefs key for the kill counter; OnAwake creates it with 0 if it is missing.
    /// </summary>
    protected const string DEBRISKILLEDID = "DebrisKilled_ID";
    // GooglePlayAchievements IDs
    protected GoogleFu.AchievementIDRow justBroomingID;
    protected GoogleFu.AchievementIDRow useaVacuumID;
    protected GoogleFu.AchievementIDRow quiteMessyID;

    protected override void OnAwake()
    {
		// Reading renderer.material gives this object its own material instance, so the flash does
		// not recolour other pieces.
		flashMaterial = debrisGraphics.renderer.material;
		nonHitColor = debrisGraphics.renderer.material.GetColor("_Color");
		hittedColor = nonHitColor;
		// The hit colour keeps the base RGB at full alpha, and ShowDamage fades from it back to
		// the base colour.
		hittedColor.a = 1;

        _transform = transform;
        Transform _parent = transform.parent;
        _transform.parent = _parent;

		rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        // As a kinematic trigger, the piece reports contacts through OnTriggerEnter without being
        // pushed by physics.
        collider.isTrigger = true;


        // Collactables
        int index = 0;

        if (collactables.enable)
        {
            int currentIndex = 0;

            // Both arguments are ints, so this is the integer overload and yields 0 to 99.
            float randomPosibility = Random.Range(0, 100);
            float currentPosibility = 0;


            foreach (Collactable item in collactables.probabilityList)
            {
                // currentPosibility stays 0, so every entry with 0 < probability <= roll qualifies
                // and the last one wins. With [10, 50, 90] and a roll of 60, index 1 is chosen.
                // With a roll of 5 nothing matches and index stays 0.
                if (item.probability <= randomPosibility && currentPosibility < item.probability)
                {
                    index = currentIndex;
                }
                
                currentIndex += 1;
            }

            // When enabled, probabilityList must have at least one entry, because index 0 is read
            // even if nothing matched.
            randomCollactable = collactables.probabilityList[index].bonusBox;
        }

        if (effects != null)
        {
            SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(effects.explosionSoundID);
        }

        if (!PlayerPrefs.HasKey(DEBRISKILLEDID))
            PlayerPrefs.SetInt(DEBRISKILLEDID, 0);

        justBroomingID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.JustBrooming);
        useaVacuumID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.CouldUseaVacuum);
        quiteMessyID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.QuiteMessy);
    }

    private void OnEnable()
    {

        if (flashMaterial)
        {
            flashMaterial.SetColor("_Color", nonHitColor);
        }

        // Without a session or planet the piece keeps its transform and starts no drift.
        if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null) { return; }

        // Calculate vPos
        Vector3 _currentPosition = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_cachedTransform.position);


        graphicsTransform = debrisGraphics.transform;

        // Turns the piece so its up points away from the planet centre, then puts it on the shield
        // radius multiplied by the planet's x scale.
        _transform.rotation = Quaternion.FromToRotation(_transform.up, _currentPosition) * _transform.rotation;
        _transform.position = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_transform.position) * SessionManager.Instance.CurrentPlanet.GetCurrentShield().radius * SessionManager.Instance.CurrentPlanet.transform.localScale.x;

        currentSpeed = 15f;
        flashEffectOn = false;
        // Each axis drifts at a random rate from -1 to 1.
        vMoveVector.x = Random.Range(-1f, 1f);
        vMoveVector.y = Random.Range(-1f, 1f);

        m_stats.Reset();

        // Movement runs for five seconds of frame time after each enable and then stops.
        StartCoroutine(DoUpdate(5));
    }

    private void OnDestroy()
    {
        if (SessionManager.Instance != null)
        {
            // Destruction adds score through AddScore, while a kill in CheckCollision uses
            // AddHitScore.
            SessionManager.Instance.AddScore((ulong)m_stats.score);
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Each frame the piece is reprojected onto the shield sphere and moved toward an offset of
    /// vMoveVector along its local axes, by deltaTime*currentSpeed of the gap. currentSpeed starts
    /// at 15 and eases toward 1, so the drift slows. For example, at speed 15 and deltaTime 0.02 it
    /// covers 0.3 of the offset in one frame.
    /// </summary>
    private IEnumerator DoUpdate(float length)
    {
        isUpdating = true;

        float time = 0;

        while (time < length)
        {
            Planet currentPlanet = SessionManager.Instance.CurrentPlanet;

            if (debrisGraphics && graphicsTransform)
            {
                Vector3 vCurrentPosition = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_cachedTransform.position) * currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x;
                Vector3 vMovePosition = vCurrentPosition + _cachedTransform.right * vMoveVector.x + _cachedTransform.forward * vMoveVector.y;

                if (currentSpeed > 1)
                {
                    currentSpeed = MathS.Lerp(currentSpeed, 1, Time.deltaTime * m_stats.speed);
                }

                vMovePosition = MathS.Vector3Lerp(vCurrentPosition, vMovePosition, Time.deltaTime * currentSpeed);
                _cachedTransform.position = vMovePosition;

                // Rotation
                Vector3 vDirFromCenter = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_cachedTransform.position);
                // Re-aligns up with the outward direction after moving, so the piece stays tangent
                // to the sphere.
                _cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, vDirFromCenter) * _cachedTransform.rotation;

                Vector3 vEuler = graphicsTransform.localRotation.eulerAngles;
                // LerpAngle toward +10 adds 10*deltaTime*rotationSpeed degrees per frame on the x
                // and y axes, which gives a steady spin.
                vEuler.x = Mathf.LerpAngle(vEuler.x, vEuler.x + 10, Time.deltaTime * m_stats.rotationSpeed);
                vEuler.y = Mathf.LerpAngle(vEuler.y, vEuler.y + 10, Time.deltaTime * m_stats.rotationSpeed);

                graphicsTransform.localRotation = Quaternion.Euler(vEuler);
            }

            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        isUpdating = false;
    }

    /// <summary>
    /// A new hit while a flash is running only restarts that flash at full alpha instead of
    /// starting another coroutine.
    /// </summary>
    public void SetHitColor()
	{
        if (debrisGraphics)
        {
			flashMaterial.SetColor("_Color", hittedColor);

			if (!flashEffectOn)
			{
				StartCoroutine(ShowDamage());
			}
			else
			{
				flashTime = 0;
			}
        }
    }

    private IEnumerator ShowDamage()
    {
        flashEffectOn = true;
        flashTime = 0;
        const float damageFlashSpeed = 0.5f;

        while (flashTime < 1.0f)
        {
            if (debrisGraphics)
            {
				// flashTime rises by deltaTime/0.5, so the fade from hit colour to base colour
				// takes half a second.
				flashTime += Time.deltaTime / damageFlashSpeed;

				flashMaterial.SetColor("_Color", MathS.ColorLerp(hittedColor, nonHitColor, flashTime));

                yield return new WaitForEndOfFrame();
            }
            else
            {
                // Stops the fade if the graphics object is gone, and still clears flashEffectOn.
                break;
            }
        }
        flashEffectOn = false;
    }

    protected void OnTriggerEnter(Collider other)
    {
        if (!gameObject.activeSelf)
            return;

        CollisionInfo collisionInfo = other.GetComponent<CollisionInfo>();

        if (collisionInfo != null)
        {
            // The other object takes this piece's damage value, with its own immortal flag passed
            // on.
            collisionInfo.targetObject.CheckCollision(collisionInfo.gameObject, damage, collisionInfo.targetObject.GetStats().isImmortal);

            vMoveVector *= -1;

            // Damage equal to the current health always brings it to zero, so any contact destroys
            // the piece.
            CheckCollision(null, m_stats.health, false);
        }
    }




    public override void CheckCollision(GameObject other, float damage, bool isImmortal)
    {
        // An inactive piece ignores damage, which also stops a second death on the same piece.
        if (!gameObject.activeSelf) { return; }

        m_stats.health -= damage;
        SetHitColor();

        if (m_stats.health <= 0)
        {
            if (effects != null)
            {
                SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.explosionSoundID, _cachedTransform.position);
            }

            if (objectToShowOnExplode)
            {
                Transform objTransform = objectToShowOnExplode.transform;
                objTransform.position = _cachedTransform.position;
                // Detaching lets the explode object stay visible after the debris GameObject is
                // deactivated.
                objTransform.parent = null;

                objectToShowOnExplode.SetActive(true);
            }

            if (randomCollactable != null)
            {
                BonusBox collObj = BonusBoxManager.Instance.GetBonusBox(randomCollactable.name);

                if (collObj != null)
                {
                    // Parenting and then zeroing the local pose places the box at the piece's
                    // position and rotation before it is detached again.
                    collObj.CachedTransform.parent = _cachedTransform;
                    collObj.CachedTransform.localPosition = Vector3.zero;
                    collObj.CachedTransform.localRotation = Quaternion.identity;
                    collObj.CachedTransform.parent = null;

                    collObj.CachedGameObject.SetActive(true);
                }
            }

            if (collactables.forcedBox != null)
            {
                BonusBox forcedBoxObj = BonusBoxManager.Instance.GetBonusBox(collactables.forcedBox.name);

                if (forcedBoxObj != null)
                {
                    forcedBoxObj.CachedTransform.parent = _cachedTransform;
                    forcedBoxObj.CachedTransform.localPosition = Vector3.zero;
                    forcedBoxObj.CachedTransform.localRotation = Quaternion.identity;
                    forcedBoxObj.CachedTransform.parent = null;

                    forcedBoxObj.CachedGameObject.SetActive(true);
                }
            }


            SessionManager.Instance.AddHitScore((ulong)m_stats.score);

            base.OnDie();

            if (CachedGameObject != null)
            {
                // Deactivating rather than destroying lets a DebrisCollector gather the piece and
                // reuse it.
                CachedGameObject.SetActive(false);
            }
        }
    }

    [System.Serializable]
    public class CollactableSettings
    {
        public bool enable;
        public Collactable[] probabilityList;
        public BonusBox forcedBox;
    }

    [System.Serializable]
    public class Collactable
    {
        public BonusBox bonusBox;
        public float probability = 0;
    }
}
