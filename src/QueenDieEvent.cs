/*
 * Exposes the base class's protected death handling through a public Die method.
 */
using UnityEngine;

public class QueenDieEvent : DestroyableObject
{
    public void Die()
    {
        base.OnDie();
    }
}
