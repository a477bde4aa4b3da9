/*
 * Routes projectile hits on this trigger to the owner ship's collision handling with the bullet's
 * default damage, spawns its hit particle if set, and removes the bullet.
 */
using UnityEngine;

public class WeakPoint : MonoBehaviour {

	public Ship ownerShip;

	void OnTriggerEnter(Collider other) 
	{
		ProjectileBase bullet = other.gameObject.GetComponent<ProjectileBase>();
		if(bullet != null)
		{
			ownerShip.CheckCollision(other.gameObject, bullet.defaultDamage, false);		

			if(bullet.onHitParticle)
				Instantiate(bullet.onHitParticle, bullet.transform.position, Quaternion.identity);
			bullet.Remove();
		}
	}
}
