/*
 * Fires the player's nuke from a HUD button. The nuke damages every collider gathered by a trigger
 * sphere around the current planet, plays an explosion and sound, and starts a refill cooldown.
 * When the player has no nukes, it opens the nuke store and pauses the game; the store's exit
 * button restores time scale. The explosion and the trigger collector survive scene loads. The
 * collector is placed once the player ship and planet exist, and placed again on every shot.
 */
using System;
using System.Collections;
using UnityEngine;

public class NukemButton : MonoBehaviour
{
	public UILabel amountLabel;
	public UISprite background;
	public TriggerCollector triggerCollector;
	public ParticlePlayer explosionEffect;
	/// <summary>
	/// Seconds for the button to refill after a shot; a shot is allowed only when cooldownTimer has
	/// reached this value.
	/// </summary>
	public float coolDown = 5f;
	public GameObject nukeStore;
	public GameObject exitNukeStore;
	private Transform _cachedTransform;
	private GameObject _cachedGameObject;
	private ParticlePlayer explosionInstance;
	private float cooldownTimer;

	private void Awake()
	{
		_cachedTransform = base.transform;
		_cachedGameObject = base.gameObject;
		// A single explosion instance is created up front and reused for every shot.
		explosionInstance = (ParticlePlayer)UnityEngine.Object.Instantiate(explosionEffect);
		explosionInstance.CachedGameObject.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(explosionInstance.CachedGameObject);
		UnityEngine.Object.DontDestroyOnLoad(triggerCollector.gameObject);
	}

	private void ExitNukeStore(GameObject go)
	{
		Time.timeScale = 1f;
	}

	private void OnEnable()
	{
		if (SessionManager.Instance != null && SessionManager.Instance.startingState != SessionManager.GameState.Game_MainMenu)
		{
			StartCoroutine(UpdateWaitForPlayer());
			SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Explosion_Engine_Nuclear");
			// Starts with a full cooldown, so the first press can fire at once.
			cooldownTimer = coolDown;
			background.fillAmount = 1f;
			if (explosionInstance != null)
			{
				explosionInstance.CachedGameObject.SetActive(false);
			}
			if (exitNukeStore != null)
			{
				UIEventListener.Get(exitNukeStore).onClick += ExitNukeStore;
			}
		}
	}

	private void OnDisable()
	{
		if (exitNukeStore != null)
		{
			UIEventListener.Get(exitNukeStore).onClick -= ExitNukeStore;
		}
	}

	private IEnumerator UpdateWaitForPlayer()
	{
		// Waits frame by frame for the ship to show the nuke count, then for the planet to centre
		// the trigger sphere on it.
		while (SessionManager.Instance.PlayerShip == null)
		{
			yield return null;
		}
		amountLabel.text = SessionManager.Instance.PlayerShip.nukeCount.ToString();
		while (SessionManager.Instance.CurrentPlanet == null)
		{
			yield return null;
		}
		Planet currentPlanet = SessionManager.Instance.CurrentPlanet;
		triggerCollector.transform.parent = null;
		triggerCollector.transform.position = currentPlanet.GetCenter();
		SphereCollider sphereCollider = (SphereCollider)triggerCollector.collider;
		// The trigger radius is five times the shield radius times the planet's x scale, so the
		// sphere reaches well past the shield.
		sphereCollider.radius = currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x * 5f;
		triggerCollector.gameObject.SetActive(true);
		yield break;
	}

	private void OnClick()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
		{
			return;
		}
		// With a ship but zero nukes, the store opens and Time.timeScale is set to 0. Only
		// ExitNukeStore sets it back to 1.
		if (SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null || SessionManager.Instance.PlayerShip.nukeCount <= 0)
		{
			if (SessionManager.Instance.PlayerShip != null && SessionManager.Instance.PlayerShip.nukeCount <= 0)
			{
				nukeStore.SetActive(true);
				Time.timeScale = 0f;
			}
			return;
		}
		if (cooldownTimer < coolDown)
		{
			return;
		}
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		Planet planet = SessionManager.Instance.CurrentPlanet;
		triggerCollector.transform.parent = null;
		triggerCollector.transform.position = planet.GetCenter();
		SphereCollider sphereCollider = (SphereCollider)triggerCollector.collider;
		sphereCollider.radius = planet.GetCurrentShield().radius * planet._cachedTransform.localScale.x * 5f;
		triggerCollector.gameObject.SetActive(true);
		StartCoroutine(CreateAreaEffect());
		SessionManager.Instance.PlayerShip.nukeCount--;
		amountLabel.text = SessionManager.Instance.PlayerShip.nukeCount.ToString();
		SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Explosion_Engine_Nuclear", SessionManager.Instance.PlayerShip.CachedTransform.position);
		explosionInstance.CachedTransform.position = playerShip.CachedTransform.position;
		explosionInstance.CachedTransform.rotation = playerShip.CachedTransform.rotation;
		// Turning the explosion off and then on restarts its effect when it is already active.
		explosionInstance.CachedGameObject.SetActive(false);
		explosionInstance.CachedGameObject.SetActive(true);
		// Empties the button's fill; the CoolDown coroutine then refills it. With coolDown 5, the
		// fill reaches 0.5 after 2.5 s.
		background.fillAmount = 0f;
		cooldownTimer = 0f;
		StartCoroutine(CoolDown());
	}

	/// <summary>
	/// Redraws the nuke count from the ship after a purchase.
	/// </summary>
	private void BuyWasSuccesfull(string productName)
	{
		if (amountLabel != null && SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null)
		{
			amountLabel.text = SessionManager.Instance.PlayerShip.nukeCount.ToString();
		}
	}

	private IEnumerator CoolDown()
	{
		while (cooldownTimer < coolDown)
		{
			cooldownTimer += Time.deltaTime;
			background.fillAmount = cooldownTimer / coolDown;
			yield return null;
		}
		yield break;
	}

	protected IEnumerator CreateAreaEffect()
	{
		if (triggerCollector != null)
		{
			// Each frame it hits the first collected entry with damage equal to that entry's max
			// health. Null entries are dropped with no wait. The counter stops the loop after
			// launchCount + 1 hits; with 3 entries collected at the start, that means at most 4
			// hits over 4 frames.
			int launchCount = triggerCollector.collectedList.Count;
			int currentID = 0;
			while (triggerCollector.collectedList.Count > 0)
			{
				if (triggerCollector.collectedList[0] == null)
				{
					triggerCollector.collectedList.RemoveAt(0);
					continue;
				}
				triggerCollector.collectedList[0].CheckCollision(_cachedGameObject, triggerCollector.collectedList[0].GetStats().GetMaxHealth(), triggerCollector.collectedList[0].GetStats().isImmortal);
				currentID++;
				if (currentID > launchCount)
				{
					break;
				}
				yield return null;
			}
		}
		yield break;
	}
}
