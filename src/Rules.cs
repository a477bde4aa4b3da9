/*
 * Holds game-balance thresholds and answers score and health-box checks from them. The Instance
 * property creates a Rules object on first use, and OnEnable points Instance at whichever Rules
 * object was enabled last.
 */
using System;
using UnityEngine;

public class Rules : ScriptableObject {

	private static Rules m_Instance = null;
	public static Rules Instance {
		get {
			if(m_Instance == null) {
				m_Instance = ScriptableObject.CreateInstance<Rules>();
				return m_Instance;
			}
			return m_Instance;
		}
	}

	private void OnEnable()  {
		m_Instance = this;

		UnityEngine.Object.DontDestroyOnLoad(this);
	}
	
	private Rules()	{
	}

	[RangeAttribute(0,100)]
	public int giveHealthWhenShieldIs	= 50;
	public int giveMultiplierAtScore    = 10000;
	public int multiplierDelta			= 10000;
	public int giveLifeAtScore			= 100000;

	public int scoreToIGC				= 1000;

	public int hitScore = 50;
	public int lifeBonusScore			= 10000;
	public int defendableBonusScore		= 10000;
	
	public int maxMultiplier = 10;

	public int ConvertScoreToIGC(ulong score) {
		if(scoreToIGC <= 0) return 0; // possible faulty config setting
		return (int)(score / (ulong)scoreToIGC);
	}

	public bool CanGiveHealthBox(float currentShieldDamage, float maxShieldValue) {

		// The check passes once the damage ratio is at most the percentage; at 50, a damage of 40
		// against a maximum of 100 gives 0.4 <= 0.5, which is true.
		return (currentShieldDamage / maxShieldValue <= (float)(ulong)giveHealthWhenShieldIs / 100.0f );
	}

	public bool CanGiveLifeBox(ulong currentScoreDelta) {
		return currentScoreDelta >= (ulong)giveLifeAtScore;
	}

	public bool CanGiveMultiplier(ulong currentScoreDelta, ulong factor) {
		// The threshold scales with factor; for example, 10000 times 3 needs a score delta of
		// 30000.
		return currentScoreDelta >= (ulong)(giveMultiplierAtScore * (long)factor);
	}


		
}
