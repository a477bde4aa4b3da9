/*
 * Pairs a target id with a damage amount for ProjectileBase's lookups.
 */
using UnityEngine;

[System.Serializable]
public class DamageContainer
{
    public string damageTo;
    public float amount;
}
