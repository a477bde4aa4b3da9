/*
 * A projectile whose empty FixedUpdate stops the base class from moving or expiring it.
 */
using UnityEngine;

//20130423 v3

public class LaserProjectile : ProjectileBase
{
    protected override void FixedUpdate()
    {
    }
}
