using UnityEngine;

public class SwingWeapon : TriggerCollector
{
	public float damageOnHit;
	
	/// <summary>
	/// Subscriptions in Awake and OnEnable both run on first enable, so the handler is registered
	/// twice unless OnDisable has removed it in between.
	/// </summary>
	private void Awake()
	{
		TargetAddEvent += this.CheckCollision;	
	}
	
	private void OnDestroy()
	{
		TargetAddEvent -= CheckCollision;
	}
	
	private void OnDisable()
	{
		TargetAddEvent -= CheckCollision;
	}
	
	private void OnEnable()
	{
		TargetAddEvent += this.CheckCollision;	
	}
	
	/// <summary>
	/// Damages each target once, as it enters the trigger. A target staying inside is not hit
	/// again.
	/// </summary>
	private void CheckCollision(DestroyableObject target)
	{
		if(target)
		{
			target.CheckCollision(gameObject, damageOnHit, target.GetStats().isImmortal);
		}
	}
}
