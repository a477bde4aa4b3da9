/*
 * Drives a builder ship that flies forward and keeps building turrets from a pool of
 * pre-instantiated Buildables, timed by animator states and animation events. OnAwake fills the
 * pool. OnMove counts idle time and fires the _StartBuild trigger when the cooldown has passed and
 * the pool is not empty. The animation then calls CreateTurret to attach the first pooled turret
 * at the spawn point, and later PlaceBuildable to detach and activate it and pick a new random
 * heading. A turret's death event returns it to the pool through PushTurretBack.
 */
using System.Collections.Generic;
using UnityEngine;

public class FregateBuilder : AI
{
    private const string IDLE_STATE = "Builder_idle";
    private const string BUILD_STATE = "Builder_Build";
    public Animator animator = null;
    public Transform buildableSpawnPosition = null;
    public Buildable buildablePrefab = null;

    public float maxBuildables = 5.0f;
    public float buildCooldown = 2.0f;
    public float changeDirectionTime = 5.0f;

    private List<Buildable> turretsList = new List<Buildable>();
    private float coolDownTimer = 0.0f;
    private Buildable currentBuildableObj = null;
    private float changeDirectionTimer = 0.0f;
    private int currentBuildableCount = 0;
   
    /// <summary>
    /// when instantiated, should be called
    /// by the main script
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        // The float bound gives the pool size, e.g. 5.0 creates 5 turrets.
        for (int i = 0; i < maxBuildables; ++i)
        {
            Buildable tmpTurret = (Buildable)Instantiate(buildablePrefab);
            tmpTurret.name = buildablePrefab.name;
            tmpTurret.gameObject.SetActive(false);

            //add to list
            turretsList.Add(tmpTurret.GetComponent<Buildable>());
        }
    }

    protected override void OnEnable ()
    {
        currentBuildableCount = 0;
        base.OnEnable();
	}

    protected override void OnMove ()
    {
        // The cooldown only advances while animator layer 0 is in the idle state, so build
        // animations don't count toward it.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_STATE))
        {
            coolDownTimer += Time.deltaTime;
        }
        // With an empty pool the timer stays past the cooldown, so the trigger fires as soon as a
        // turret returns.
        if (coolDownTimer >= buildCooldown)
        {
            if (turretsList.Count>0)
            {
                animator.SetTrigger("_StartBuild");
                coolDownTimer = 0.0f;
            }
        }

        if (currentBuildableObj != null)
        {
            // The held turret's local rotation is reset each frame to stay aligned with the spawn
            // point.
            currentBuildableObj.CachedTransform.localRotation = Quaternion.identity;
        }

        SetMoveDir(_cachedHullGraphicsTransform.forward);
        currentSpeed = MathS.Lerp(currentSpeed, GetStats().speed, Time.deltaTime * 2.0f);
    }

    /// <summary>
    /// Should be called from animation
    /// </summary>
    public void PlaceBuildable()
    {
        if (currentBuildableObj)
        {
            currentBuildableObj.CachedTransform.parent = null;
            currentBuildableObj.SetState(Buildable.STATE.ACTIVATED);
            currentBuildableObj = null;
            ++currentBuildableCount;
        }
        // Adds up to one unit of right to forward before normalizing, so the heading turns at most
        // 45 degrees; 0.5 gives about 26.6 degrees to the right.
        float randomDir = Random.Range(-1.0f, 1.0f);
        Vector3 vRandomAngle = Vector3.zero;
        vRandomAngle = _cachedHullHolderTransform.forward + _cachedHullHolderTransform.right * randomDir;
        vRandomAngle.Normalize();

        SetLookDir(vRandomAngle);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < turretsList.Count; ++i)
        {
            if (turretsList[i] == null)
                continue;
            else
                turretsList[i].OnDieEvent -= PushTurretBack;
        }
    }

    /// <summary>
    /// Creates a turret to be attached to spawn point
    /// called from animation
    /// </summary>
    public void CreateTurret()
    {
        // Runs only with a spawn point, no turret already held and a non-empty pool.
        if (buildableSpawnPosition != null && currentBuildableObj == null && turretsList.Count > 0)
        {
            currentBuildableObj = turretsList[0];
            currentBuildableObj.CachedTransform.parent = buildableSpawnPosition;
            currentBuildableObj.CachedTransform.localPosition = Vector3.zero;
            currentBuildableObj.CachedTransform.localRotation = Quaternion.identity;
            // After clearing the local rotation, the turret's up is also set to match the spawn
            // point's up.
            currentBuildableObj.CachedTransform.up = buildableSpawnPosition.up;

            // Subscribed when the turret leaves the pool; PushTurretBack unsubscribes, so each
            // build adds one subscription.
            currentBuildableObj.OnDieEvent += PushTurretBack;
            currentBuildableObj.CachedGameObject.SetActive(true);

            //pop 
            turretsList.RemoveAt(0);
        }
    }
    private void PushTurretBack(DestroyableObject turret)
    {
        // The cast relies on only pooled Buildables raising this event.
        Buildable buildable = (Buildable)turret;
        buildable.SetState(Buildable.STATE.PLACING_IN);
        turretsList.Add(buildable);
        turret.OnDieEvent -= PushTurretBack;
    }
}
