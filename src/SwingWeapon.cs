using UnityEngine;

public class SwingWeapon : TriggerCollector
{
	public float damageOnHit;
	
	/// <summary>
	/// Awake and OnEnable both subscribe on first enable; OnEnable drops any earlier subscription
	/// first, so the handler is registered once.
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
		TargetAddEvent -= CheckCollision;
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
