using UnityEngine;

/// <summary>
/// Bomb
/// </summary>
public class Bomb : WeaponBase
{

    /// <summary>
    /// Adds nothing to the base shot.
    /// </summary>
    public override void Shoot()
    {
        base.Shoot();
    }
}
