/*
 * Runs a multi-part boss whose arms, head, weapons and spawn wave are driven through events and
 * animator parameters. On awake it subscribes to the arms' and head's death events and to the
 * crush trigger's add event. It also loads damage, and fire rate for the right hand, from the
 * enemy weapon table, keyed by each weapon's object name. The head's collider stays disabled until
 * both arms have died. Dead stops the animator and, at the end of the frame, reports the
 * achievement, triggers the linked die event object and runs the base death.
 */
using UnityEngine;
using System.Collections;
using GoogleFu;

public class QueenBoss : DestroyableObject
{
    public QueenDieEvent dieEventPatcher;

    public DestroyablePart leftArm;
    public DestroyablePart rightArm;
    public DestroyablePart head;

    public WeaponBase rightHandWeapon;
    public WeaponBase missileWeapon;

    public Spawner birthCanal;

    public Wave wound;
    public WeaponBase[] headWeapons;

    private bool isLeftArmDead = false;
    private bool isRightArmDead = false;
    private bool isShootingFromHead = false;

    public TriggerCollector crushTrigger;
    public SwingWeapon leftHandSwing;

    public Animator animator;

    protected override void OnAwake()
    {
        base.OnAwake();

        if (leftArm)
        {
            leftArm.OnDieEvent += LeftArmDied;
        }

        if (rightArm)
        {
            rightArm.OnDieEvent += RightArmDied;
        }

        if (crushTrigger != null)
        {
            crushTrigger.TargetAddEvent += StartCrush;
        }

        if (head)
        {
            head.OnDieEvent += HeadDied;
            // Disabling the head collider keeps it from being hit until LeftArmDied and
            // RightArmDied have both run.
            head.collider.enabled = false;
        }

        EnemyWeaponStatsRow rightHandWeaponStats = EnemyWeaponStats.Instance.GetRow(rightHandWeapon.name);
        if (rightHandWeaponStats != null)
        {
            rightHandWeapon.damagePerBullet = rightHandWeaponStats._DMG;
            rightHandWeapon.fireRate = rightHandWeaponStats._RPM;
            // Init runs only after the table's damage and fire rate are written. With no row, the
            // weapon keeps its inspector values and Init is not called here.
            rightHandWeapon.Init();
        }

        EnemyWeaponStatsRow leftHandSwingStats = EnemyWeaponStats.Instance.GetRow(leftHandSwing.name);
        if (leftHandSwingStats != null)
        {
            leftHandSwing.damageOnHit = leftHandSwingStats._DMG;
        }

        EnemyWeaponStatsRow missileWeaponStats = EnemyWeaponStats.Instance.GetRow(missileWeapon.name);
        if (missileWeaponStats != null)
        {
            missileWeapon.damagePerBullet = missileWeaponStats._DMG;
        }
    }

    private void StartCrush(DestroyableObject target)
    {
        // Entering the crush trigger only starts the animation; damage is applied later, through
        // EnableCrush.
        animator.SetTrigger("Crush");
    }

    private void EnableCrush()
    {
        StartCoroutine(CrushDamage());
    }

    IEnumerator CrushDamage()
    {
        for (int i = 0; i < crushTrigger.collectedList.Count; i++)
        {
            crushTrigger.collectedList[i].GetStats().shield = 0;
            // The shield is zeroed first, and the damage passed is the target's max health with
            // immortality false. One collected target is processed per frame.
            crushTrigger.collectedList[i].CheckCollision(cachedGO, crushTrigger.collectedList[i].GetStats().GetMaxHealth(), false);
            yield return null;
        }
    }

    void FixedUpdate()
    {
    }

    IEnumerator ShootHeadWeapons()
    {
        int currentHeadWeapon = 0;

        if (headWeapons.Length > 0)
        {
            // The loop ends on the first check after DisableHeadWeapons or Dead clears the flag.
            while (isShootingFromHead)
            {
                // Wrapping the index makes the weapons fire in turn, one per frame: with three
                // weapons the order is 0, 1, 2, 0 and so on.
                if (currentHeadWeapon >= headWeapons.Length)
                {
                    currentHeadWeapon = 0;
                }

                if (headWeapons[currentHeadWeapon] != null)
                {
                    headWeapons[currentHeadWeapon].Shoot();
                }

                currentHeadWeapon++;
                yield return null;
            }
        }
    }

    void EnableHeadWeapons()
    {
        // The flag guard keeps a second call from starting another firing coroutine.
        if (!isShootingFromHead)
        {
            isShootingFromHead = true;

            StartCoroutine(ShootHeadWeapons());
        }
    }

    void DisableHeadWeapons()
    {
        isShootingFromHead = false;
    }

    void OnDestroy()
    {
        leftArm.OnDieEvent -= LeftArmDied;
        rightArm.OnDieEvent -= RightArmDied;
        head.OnDieEvent -= HeadDied;
    }

    void LeftArmDied(DestroyableObject part)
    {
        animator.SetBool("Hurt_Arm_Left 0", true);

        // Each arm checks the other's flag before setting its own, so whichever arm dies second
        // enables the head collider.
        if (isRightArmDead)
        {
            head.collider.enabled = true;
        }
        isLeftArmDead = true;
    }

    void RightArmDied(DestroyableObject part)
    {
        animator.SetBool("Hurt_Arm_Right 0", true);

        if (isLeftArmDead)
        {
            head.collider.enabled = true;
        }

        isRightArmDead = true;
    }

    public void Dead()
    {
        isShootingFromHead = false;

        animator.StopPlayback();
        animator.enabled = false;

        StartCoroutine(WaitAnimationToEnd());
        DisableHeadWeapons();
    }

    IEnumerator WaitAnimationToEnd()
    {
        // Waiting for the end of the frame defers the achievement and death calls until the
        // current frame has finished.
        yield return new WaitForEndOfFrame();

        if (GameCenter.Instance.IsUserAuthenticated())
        {
            GoogleFu.AchievementIDRow achievementID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.QueenBoss);
            GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.QueenBoss), 100);
        }

        dieEventPatcher.Die();
        base.OnDie();
    }

    public void GiveBabys()
    {
        if (wound != null)
        {
            // An unstarted wave is reset and started, while a running one is only reset.
            if (!wound.IsStarted)
            {
                wound.ResetWave();
                wound.StartWave();
            }
            else
            {
                wound.ResetWave();
            }
        }
    }

    void HeadDied(DestroyableObject part)
    {
        animator.SetBool("Hurt_Head 0", true);
    }

    void ShootRightHand()
    {
        if (rightHandWeapon)
        {
            rightHandWeapon.Shoot();
        }
    }

    void ShootMissile()
    {
        if (missileWeapon)
        {
            if (SessionManager.Instance.PlayerShip)
            {
                // The missile is aimed at the player only when a player ship exists, but it fires
                // either way.
                missileWeapon.SetTarget(SessionManager.Instance.PlayerShip.gameObject);
            }
            missileWeapon.Shoot();
        }
    }

    void OnEnable()
    {
        // Resets the rotation so the boss's up axis matches world up each time it is enabled.
        CachedTransform.up = Vector3.up;
    }
}
