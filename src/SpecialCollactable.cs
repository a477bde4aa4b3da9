/*
 * A destroyable carrier that slides around the planet on its shield sphere while spinning its
 * graphics. Hits lower its health and flash the material colour, which FixedUpdate fades back. At
 * zero health it plays a sound, spawns an explosion aligned to the planet, destroys itself and
 * creates the chosen bonus box prefab.
 */
using UnityEngine;

public class SpecialCollactable : DestroyableObject
{
	public enum TYPE
	{
		LIFE,
        MULTIPLIER,
        WEAPON,
	}
	
	public TYPE collactableType = TYPE.MULTIPLIER;
	public float health = 35;
	
	private BonusBox boxToShow = null;
	
	public GameObject  graphicsObject = null;
	public GameObject  explosionParticle = null;
	public string explosionSoundID;

	private Color nonHitColor;
	private Color hittedColor;
	private Color currentHitColor;
	
	
	private void Awake()
	{
		// Reads BonusBoxManager.Instance, so the manager's Awake must run first. WEAPON sets no
		// box, so nothing spawns for it.
		switch (collactableType)
		{
		case TYPE.LIFE:		boxToShow = BonusBoxManager.Instance.lifeBonusBox; 			break;
		case TYPE.MULTIPLIER:		boxToShow = BonusBoxManager.Instance.multiplierBonusBox; 			break;
		}
		
		if (graphicsObject)
		{
			nonHitColor = graphicsObject.renderer.material.GetColor("_Color");
			hittedColor = nonHitColor;
			hittedColor.a = 255;
			
			currentHitColor = nonHitColor;
		}
	}
	
	
	private void FixedUpdate()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		{
			return;
		}
		
		if (graphicsObject)
		{
			Vector3 dir;
			
			dir = graphicsObject.transform.localRotation.eulerAngles;
			// Each step adds 10 times the step time in degrees; with a 0.02 s step that is 0.2 on
			// x and 0.4 on y.
			dir.x = Mathf.LerpAngle (dir.x, dir.x + 10, Time.deltaTime);
			dir.y = Mathf.LerpAngle (dir.y, dir.y + 10, Time.deltaTime * 2);

			graphicsObject.transform.localRotation = Quaternion.Euler(dir);
			
			Vector3 destination;
			
			destination = transform.position + transform.right;
			// One unit to the right, pushed out to the shield radius times the planet's x scale,
			// then approached at twice the step time.
			destination = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(destination) * SessionManager.Instance.CurrentPlanet.GetCurrentShield().radius * SessionManager.Instance.CurrentPlanet.transform.localScale.x;
			destination = Vector3.Lerp(transform.position, destination, Time.deltaTime * 2);
			
			transform.position = destination;

            transform.rotation = Quaternion.FromToRotation(transform.up, SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(transform.position)) * transform.rotation;
			
			// Closes 20 times the step time of the remaining gap each step, 40% at a 0.02 s step.
			graphicsObject.renderer.material.SetColor("_Color", Color.Lerp(graphicsObject.renderer.material.GetColor("_Color"), nonHitColor, Time.deltaTime * 20.0f));
		}
	}
	
	
	public override void CheckCollision(GameObject go, float damage, bool isImmortal)
	{
		health -= damage;
		
		if (graphicsObject)
		{
			graphicsObject.renderer.material.SetColor("_Color", hittedColor);
		}

		if (this.health <= 0)
		{
            SoundManager.singleton.Play(explosionSoundID, transform.position);

			GameObject explosion = (GameObject)Instantiate(explosionParticle, transform.position, Quaternion.identity);
			
			Vector3 dir;
			
			dir = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(explosion.transform.position);
			
            explosion.transform.rotation = Quaternion.FromToRotation(explosion.transform.up, dir) * explosion.transform.rotation;

			// Destroy takes effect at frame end, so the position is still valid for the box
			// spawned below, which bypasses the manager's pools.
			Destroy (gameObject);
			
			if (boxToShow != null)
			{
				Instantiate(boxToShow, transform.position, Quaternion.identity);
            }
		}
	}
}
