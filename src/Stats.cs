using UnityEngine;

/// <summary>
/// Health, shield and lives of anything that takes damage, and the values that ships and weapons
/// read. Init takes the current health and shield as the maxima that the resets and the bars go
/// back to; SetHealth and SetShield set a value and its maximum together.
/// </summary>
public class Stats : MonoBehaviour
{
	public float health = 100.0f;
	public float shield;

	public float speed;
	public float rotationSpeed;
	public float attackRange;
	public float giveUpDistance;

	public int score;

	/// <summary>
	/// Lives the player starts a mission with; ResetLifes sets CurrentLifes back to it.
	/// </summary>
	public int Lifes = 3;

	public bool isPlayer;
	public bool isImmortal;

	private float maxHealth;
	private float maxShield;
	private int currentLifes;

	/// <summary>
	/// Not clamped: it goes below zero when a life is taken at zero, which is how the session tells
	/// that the player has run out of lives.
	/// </summary>
	public int CurrentLifes
	{
		get { return currentLifes; }
	}

	public void Init()
	{
		maxHealth = health;
		maxShield = shield;
	}

	public float GetMaxHealth()
	{
		return maxHealth;
	}

	public float GetMaxShieldValue()
	{
		return maxShield;
	}

	public void SetHealth(float h)
	{
		health = h;
		maxHealth = h;
	}

	public void SetShield(float s)
	{
		shield = s;
		maxShield = s;
	}

	/// <summary>
	/// Refills health and shield; lives are left as they are.
	/// </summary>
	public void Reset()
	{
		ResetHealth();
		ResetShield();
	}

	public void ResetHealth()
	{
		health = maxHealth;
	}

	public void ResetShield()
	{
		shield = maxShield;
	}

	public void ResetLifes()
	{
		currentLifes = Lifes;
	}

	public void AddLife()
	{
		currentLifes++;
	}

	public void DecreaseLife()
	{
		currentLifes--;
	}
}
