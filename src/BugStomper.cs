/*
 * Collects up to maxTargets distinct transforms for a stomping attack. Each Shoot either starts a
 * cooldown, when shooting is allowed, or flags a cancel. WaitAndShoot holds slow motion for up to
 * five seconds, ending early at five targets or on cancel, then clears the targets and re-enables
 * shooting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BugStomper : WeaponBase
{
    bool m_bCancelShooting = false;
    List<Transform> targets = new List<Transform>();

    public int maxTargets = 5;

    public override void Shoot()
    {
        if(muzzleEffect)
        {
            Instantiate(muzzleEffect, barrell.transform.position, barrell.transform.rotation);
        }

        if( m_bCanShoot)
        {
             // The raw fire rate value is used as seconds here; the base FixedUpdate counts it
             // down and sets m_bCanShoot again at zero.
             m_fCoolDownTimer = currentFirerate;
             m_bCanShoot = false;
        }
        else
        {
            m_bCancelShooting = true;
        }
    }

    IEnumerator WaitAndShoot()
    {
        SessionManager.Instance.AppySlowMotion();
        float timeToSelect = 5.0f;
        float startTime = Time.time;
        while(Time.time - startTime < timeToSelect)
        {
            yield return null;
            if( targets.Count >= 5 || m_bCancelShooting )
            {
                break;
            }
        }

        SessionManager.Instance.CancelSlowMo();

        targets.Clear();
        m_bCancelShooting = false;
        m_bCanShoot = true;

        yield return null;
    }

    public void PushTarget(Transform _target)
    {
        if( targets.Count >= maxTargets )
        {
            return;
        }

        int index = targets.IndexOf(_target);
        if (index <= -1)
        {
            targets.Add(_target);
        }
    }

    public int GetMaxTargets()
    {
        return maxTargets;
    }
}
