/*
 * Shows a Stats component's health or shield ratio as a sprite fill each frame. When the fields
 * are unset, it falls back to components on the same object.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour 
{
	public UISprite healthbar;
	public Stats targetStats;
	public SHOW showMode = SHOW.HEALTH;
	public bool ChangeColor;
	
	public enum SHOW
	{
		SHIELD,
		HEALTH
	}
	
	private float currentFill = 1.0f;
	
	void Awake()
	{
		if(healthbar == null)
		{
			healthbar = GetComponent<UISprite>();
		}
		if(targetStats == null)
		{
			targetStats = GetComponent<Stats>();
		}
	}

	void Update () 
	{
		if(healthbar != null)
		{
			// Reads the health or shield ratio, as showMode says. Example: shield 30 of 100 gives
			// fill 0.3.
			currentFill = showMode == SHOW.HEALTH ? (targetStats.health / targetStats.GetMaxHealth()) : (targetStats.shield / targetStats.GetMaxShieldValue());
			if (ChangeColor)
			{
				// With ChangeColor on, fills below 0.5 turn red and others white. A fill of
				// exactly 0.3 matches neither red branch and shows white.
				if (currentFill > 0.3f && currentFill < 0.5f)
				{
					healthbar.color = Color.red;
				}
				else if (currentFill < 0.3f)
				{
					healthbar.color = Color.red;
				}
				else
				{
					healthbar.color = Color.white;
				}
			}
			healthbar.fillAmount = currentFill;

		}
	}
}
