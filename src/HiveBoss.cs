/*
 * Runs a boss that alternates between moving while firing two hand weapons and standing still to
 * charge a main weapon, with animation events marking the phases. It starts shielded and immortal
 * and starts the boss music on landing. In ATTACK a timer counts to timeToShootMainWeapon, then
 * movement stops and the start-load animation plays. EnableMainWeaponLoading drops the shield and
 * starts the loading particle; when the particle stops, the main weapon fires and the end-load
 * animation plays. DisableMainWeaponLoading restores the shield, and a reload window then
 * re-enables movement and resets the timer. Death plays an animation and delays base.OnDie until
 * animations stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiveBoss : AI
{
    public WeaponBase leftHandWeapon = null;
    public WeaponBase rightHandWeapon = null;
    public GameObject loadMainWeaponParticle = null;
    public GameObject shieldObject = null;
    public float timeToShootMainWeapon = 10.0f;
    public float timeToReloadMovement = 5.0f;

    private float shootMainWeaponTimer = 0.0f;
    private float reloadMovementTimer = 0.0f;
    private GameObject loadParticle = null;
    private bool loadingMainWeapon = false;
    private bool startLoading = false;
    private bool mainWeaponShooted = false;
    private bool isDead = false;

    protected override void OnLanding()
    {
        base.OnLanding();
        if (!SingletonMonoBehaviour<SoundManager>.singleton.IsMusicPlaying("BossFight"))
        {
            SingletonMonoBehaviour<SoundManager>.singleton.PlayFromPlayList("BossFight");
        }
    }

    protected override void OnAttack()
    {
        if (m_stats.health <= 0.0f)
        {
            OnDie();
            return;
        }
        // The branches are the charge countdown, the loading phase, and the reload window after
        // firing.
        if (!loadingMainWeapon && shootMainWeaponTimer < timeToShootMainWeapon)
        {
            shootMainWeaponTimer += Time.deltaTime;
            if (shootMainWeaponTimer >= timeToShootMainWeapon)
            {
                hullGraphics.animation["HiveBoss_StartLoad"].speed = 1.0f;
                hullGraphics.animation.CrossFade("HiveBoss_StartLoad", 0.5f);
                // Filling the reload timer keeps the reload branch from running, so the boss stays
                // still until the animation calls EnableMainWeaponLoading.
                reloadMovementTimer = timeToReloadMovement;
                currentSpeed = 0.0f;
                SetMoveDir(Vector3.zero);
                RemoveStates(STATE.MOVE);
            }
        }
        else if (loadingMainWeapon)
        {
            //the hive has started to load, when its done lets shoot the main weapon
            if (loadMainWeaponParticle != null && !loadMainWeaponParticle.particleSystem.isPlaying)
            {
                ShootWeapon(0);
                mainWeaponShooted = true;
                reloadMovementTimer = 0.0f;
                // The reload window is the end-load clip length plus 5 s, e.g. 6.5 s for a 1.5 s
                // clip; reloadMovementTimer at 0 lets the reload branch run from the next frame.
                timeToReloadMovement = hullGraphics.animation["HiveBoss_EndLoad"].length + 5.0f;
                hullGraphics.animation.CrossFade("HiveBoss_EndLoad", 0.2f);
                loadingMainWeapon = false;
            }

            // While loading, the boss shakes by a random horizontal offset of up to 0.2 units per
            // frame.
            Vector3 tremble = Random.insideUnitSphere;
            tremble.y = 0.0f;
            CachedTransform.position += tremble / 5.0f;
        }
        else if (!loadingMainWeapon && reloadMovementTimer < timeToReloadMovement)
        {
            reloadMovementTimer += Time.deltaTime;
            SetStates(STATE.MOVE);
            shootMainWeaponTimer = 0.0f;
            mainWeaponShooted = false;
        }

        // Skips turning toward the player on the frame the main weapon fires.
        if (!mainWeaponShooted)
        {
            //turn to player
            Ship target = SessionManager.Instance.PlayerShip;
            Vector3 toTarget = target.CachedTransform.position - _cachedTransform.position;
            //rotate towards
            toTarget.Normalize();
            Vector3 vLookAt = Vector3.zero;
            vLookAt.y = Vector3.Dot(-_cachedTransform.forward, toTarget);
            vLookAt.x = Vector3.Dot(_cachedTransform.right, toTarget);
            SetLookDir(vLookAt);
        }
        // The hand weapons fire only while moving.
        if (IsInState(STATE.MOVE))
        {
            ShootWeapon(1);
            ShootWeapon(2);
        }
    }

    protected override void OnMove()
    {
        if (m_stats.health <= 0.0f)
        {
            return;
        }

        Ship target = SessionManager.Instance.PlayerShip;


        //move toward player
        currentSpeed = Mathf.SmoothStep(currentSpeed, m_stats.speed, Time.deltaTime * 3);

        // MOVE always adds ATTACK, so the attack phases run alongside movement.
        if (!IsInState(STATE.ATTACK))
        {
            SetStates(STATE.ATTACK);
        }

        Vector3 toTarget = target.transform.position - transform.position;
        //rotate towards
        toTarget.Normalize();
        Vector3 vLookAt = Vector3.zero;
        vLookAt.y = Vector3.Dot(-transform.forward, toTarget);
        vLookAt.x = Vector3.Dot(transform.right, toTarget);
        SetLookDir(vLookAt);

        base.OnMove();
    }
    protected override void OnStart()
    {
        reloadMovementTimer = timeToReloadMovement;
        if (shieldObject && !shieldObject.activeSelf)
        {
            shieldObject.SetActive(true);
        }
        // Starts immortal, matching the shield shown above.
        m_stats.isImmortal = true;

        base.OnStart();
    }
	
    public void EnableMainWeaponLoading()
    {
        loadingMainWeapon = true;
        if (loadMainWeaponParticle != null && !loadMainWeaponParticle.particleSystem.isPlaying)
        {
            loadMainWeaponParticle.particleSystem.Play();
        }
        ShowShield(false);
    }

    public void DisableMainWeaponLoading()
    {
        // Once dead, the shield is not restored.
        if (m_stats.health <= 0.0f)
        {
            return;
        }
        loadingMainWeapon = false;
        hullGraphics.animation.CrossFade("HiveBoss_Arms");
        ShowShield(true);
    }

    private void ShowShield(bool show)
    {
        // Immortality changes only when the shield object's active state actually changes; without
        // a shield object it is left as is.
        if (show)
        {
            if (shieldObject && !shieldObject.activeSelf)
            {
                shieldObject.SetActive(show);
                m_stats.isImmortal = show;
            }
        }
        else if (!show)
        {
            if (shieldObject && shieldObject.activeSelf)
            {
                shieldObject.SetActive(show);
                m_stats.isImmortal = show;
            }
        }
    }

    protected override void OnDie()
    {
        // OnAttack calls OnDie every frame while health is at or below zero, so this guard makes
        // the death sequence run once.
        if (isDead)
        {
            return;
        }
        isDead = true;
        RemoveStates(STATE.MOVE);
        RemoveStates(STATE.ATTACK);

        hullGraphics.animation.CrossFade("HiveBoss_Death");
        GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.FirstBoss), 100.0f);

        StartCoroutine(DestroyAfterAnimation());
    }

    /// <summary>
    /// Polls once per frame until no animation is playing, then runs the base death.
    /// </summary>
    private IEnumerator DestroyAfterAnimation()
    {
        while (hullGraphics.animation.isPlaying)
            yield return new WaitForEndOfFrame();
        base.OnDie();
    }
}
