/*
 * Drives an enemy ship each physics step: it fades the hit flash, claims a squadron slot, picks an
 * attack target and then runs one handler for each behaviour flag set in the combined state value.
 * Init loads speed, health, drops and money counts from a stats row keyed by name and level, and
 * EnableWeapons does the same for each weapon. Squadron members share one ordered follower list
 * held by the leader, and slot indices into that list decide where each follower flies. A killing
 * hit runs effects, drops and scoring once, then OnDie updates the saved kill count, achievements
 * and session score.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;

public class AI : Ship
{
	/// <summary>
	/// PlayerPrefs key for the kill count that is kept across sessions and compared with the
	/// achievement thresholds in OnDie.
	/// </summary>
	protected const string BUGSKILLEDID = "Bugs_Killed";
	public WeaponBase[] weapons;
	/// <summary>
	/// Cleared in Init each time the ship is set up again.
	/// </summary>
	public List<BonusBox> forcedDroppables = new List<BonusBox>();
	public GameObject debrisPrefab;
	public bool attackOnlyToPlayer;
	public bool rotatingMainWeapon;
	public bool searchLeader;
	public bool isLeader;
	public GameObject landingEffectPrefab;
	private GameObject landingEffect;
	protected GameObject debrisObject;
	protected Transform debrisObjectTransform;
	/// <summary>
	/// Followers of this ship when it leads; formation and spacing are read from the leader's copy,
	/// not from the follower's own.
	/// </summary>
	public Squadron squadron;
	public AI squardonLeader;
	protected Transform attackTarget;
	protected Transform nextAttackTarget;
	/// <summary>
	/// Percent chances and box count, overwritten by the stats row in Init when one is found.
	/// </summary>
	public float dropPossibility = 40f;
	public float dropSpecialPossibility = 20f;
	public int dropCount = 1;
	public bool searchTargets = true;
	public AttackPriority attackPriority;
	public int scoreOnExplosion = 1000;
	public int aiLevel;
	/// <summary>
	/// Bit flags, so several behaviours can be active at once; see SetStates and RemoveStates.
	/// </summary>
	protected STATE states = STATE.STATIONARY;
	private float m_fTargetLandingAngle;
	private Vector3 vStartLandingEuler = Vector3.zero;
	private float timeToLand;
	protected Stats leaderStats;
	protected Stats targetStats;
	protected Vector3 m_MoveDir;
	/// <summary>
	/// Index into the leader's follower list; -1 means no slot yet, which makes FixedUpdate start a
	/// slot search.
	/// </summary>
	protected int slotPosition = -1;
	protected bool isSearchingSlot;
	/// <summary>
	/// Target that the weapons were last pointed at, so SetWeaponTargets runs only when the target
	/// changes.
	/// </summary>
	private Transform lastAttackTarget;
	/// <summary>
	/// Stops OnHit from running the death sequence a second time when more hits land at zero
	/// shield.
	/// </summary>
	protected bool isDeathTriggered;
	protected Transform _cachedHullGraphicsTransform;
	protected List<BonusBox> _cachedBonusBoxes = new List<BonusBox>();
	protected List<Sound> explosionSounds = new List<Sound>();
	protected BonusBox specialBox;
	protected Ship decoy;
	protected MoneyBoxSpawner moneyBoxSpawner;
	protected bool isSearchingTarget;
	protected GoogleFu.AchievementIDRow bugStomperAch;
	protected GoogleFu.AchievementIDRow swatterAch;
	protected GoogleFu.AchievementIDRow exterminatorAch;
	protected IAchievement iAchBugStomper;
	protected IAchievement iAchExterminator;
	protected IAchievement iAchSwatter;
	private int slotSearchCount;
	
	public enum Squadron_Formation
	{
		DIAMOND = 0,
		VERTICAL_LINE,
		HORIZONTAL_LINE,
		NONE
	}
	
	[System.Serializable]
	public enum AttackPriority
	{
		PLAYER = 0,
		PLAYER_DEFENCE
	}
	
	[System.Serializable]
	public class Squadron
	{
		public Squadron()
		{
		}
		
		public List<Ship> list;
		public Squadron_Formation formation;
		public float distanceToNext = 3f;
	}
	
	public enum SLOTPOSITION
	{
		NORTH = 0,
		EAST,
		SOUTH,
		WEST,
		NORTH_EAST,
		SOUTH_EAST,
		SOUTH_WEST,
		NORTH_WEST
	}
	
	/// <summary>
	/// Values are powers of two so they can be combined with |, and IsInState needs every bit of
	/// the asked value to be set.
	/// </summary>
	public enum STATE
	{
		APPROACHING = 1,
		GETTING_AWAY = 2,
		STATIONARY = 4,
		ATTACK = 8,
		LANDING = 16,
		FOLLOW = 32,
		MOVE = 64,
		WAIT_WAVE_MANAGER = 128,
		/// <summary>
		/// Only the sign bit is set, so after ClearAllStates no other flag tests true and no
		/// behaviour handler runs.
		/// </summary>
		NULL = -2147483648
	}
	
	public Vector3 GetMoveDir()
	{
		return m_MoveDir;
	}

	protected void Start()
	{
		OnStart();
	}
	
	/// <summary>
	/// The name is replaced before Init builds its stats row key from it, so the row must match
	/// shipName when that is set. The money spawner is created inactive and only switched on by a
	/// killing hit.
	/// </summary>
	protected override void OnAwake()
	{
		if (this.shipName != string.Empty) this.name = this.shipName;
		
		var tMoneySpawner = new GameObject("MoneySpawner");
		moneyBoxSpawner = tMoneySpawner.AddComponent<MoneyBoxSpawner>();
		tMoneySpawner.SetActive(false);
		bugStomperAch = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Bugstomper);
		swatterAch = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.TheSwatter);
		exterminatorAch = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Exterminator);
		iAchBugStomper = GameCenter.Instance.GetAchievement(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Bugstomper));
		iAchSwatter = GameCenter.Instance.GetAchievement(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.TheSwatter));
		iAchExterminator = GameCenter.Instance.GetAchievement(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Exterminator));
		// Seeds the counter with 0 so OnDie's GetInt and increment start from a stored value.
		if(!PlayerPrefs.HasKey(BUGSKILLEDID))
			PlayerPrefs.SetInt(BUGSKILLEDID, 0);
	}
	
	protected virtual void OnEnable()
	{
		OnStart();
		StartCoroutine(EnableWeapons());
	}
	
	/// <summary>
	/// Sets up one weapon per frame. The row key is the weapon's object name plus the level, such
	/// as "Gun_Level2" for a weapon named Gun at aiLevel 2. Damage, fire rate and owner are set
	/// only when that row exists, while InitOnEnable and Init run for every non-null weapon.
	/// </summary>
	private IEnumerator EnableWeapons()
	{
		for (var i = 0; i < weapons.Length; i++)
		{
			if (weapons[i] == null)
				continue;
			var mainWeaponRow = GoogleFu.EnemyWeaponStats.Instance.GetRow(weapons[i].name + "_Level" + aiLevel);
			if (mainWeaponRow != null)
			{
				weapons[i].damagePerBullet = mainWeaponRow._DMG;
				weapons[i].fireRate = mainWeaponRow._RPM;
				weapons[i].SetOwner(gameObject);
			}
			weapons[i].InitOnEnable();
			weapons[i].Init();
			yield return null;
		}
	}
	
	public Ship Decoy
	{
		get
		{
			return decoy;
		}
		set
		{
			decoy = value;
		}
	}

	/// <summary>
	/// Called from Start, OnEnable and Init. It clears the death flag so a pooled ship can die
	/// again and measures the distance from the planet centre that OnApproach later eases down.
	/// When not limited to the player, it subscribes AddTarget to the nearby target collector.
	/// </summary>
	protected override void OnStart()
	{
		GetStats().Reset();
		isDeathTriggered = false;
		if (SessionManager.Instance && SessionManager.Instance.CurrentPlanet && _cachedTransform)
		{
			var tCurrentPlanet = SessionManager.Instance.CurrentPlanet;
			fCurrentDistanceFromShield = Vector3.Distance(_cachedTransform.position, tCurrentPlanet.GetCenter());
		}
		if (!attackOnlyToPlayer && closestTargetsCollector)
		{
			closestTargetsCollector.TargetAddEvent += AddTarget;
		}
	}
	
	/// <summary>
	/// Set-up before use: isStarting stays true while the transforms are cached. The shield flash
	/// starts visible only when the session starts in the main menu. The rigidbody is frozen and
	/// kinematic, so the ship moves through transform code and not through physics.
	/// </summary>
	public void Init()
	{
		isStarting = true;
		_cachedHullHolderTransform = shipHullHolder.transform;
		OnStart();
		if (shieldImpactIndicator != null)
		{
			if (SessionManager.Instance.startingState != SessionManager.GameState.Game_MainMenu)
			{
				shieldImpactIndicator.SetActive(false);
			}
			else
			{
				shieldImpactIndicator.SetActive(true);
			}
				
			// Both flash colours come from the material's current colour and differ only in alpha,
			// so FixedUpdate fades from opaque to fully transparent.
			hitEffectColor = shieldImpactIndicator.renderer.material.GetColor("_Color");
			nonHitEffectColor = hitEffectColor;
			hitEffectColor.a = 1f;
			nonHitEffectColor.a = 0f;
			if (SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
				shieldImpactIndicator.renderer.material.SetColor("_Color", hitEffectColor);
			else
				shieldImpactIndicator.renderer.material.SetColor("_Color", nonHitEffectColor);
		}
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		if (hullGraphics)
			_cachedHullGraphicsTransform = hullGraphics.transform;
		
		isStarting = false;
		if (hullGraphics)
		{
			_cachedHullGraphicsTransform = hullGraphics.transform;
		}
		
		var tStats = GoogleFu.EnemyStats.Instance.GetRow(this.name + "_Level" + aiLevel);
		forcedDroppables.Clear();
		if (tStats != null && m_stats != null)
		{
			m_stats.speed = tStats._SPEED;
			m_stats.health = tStats._HEALTH;
			// The shield value holds health plus shield, for example 50 health and 20 shield give
			// 70, and OnHit treats this total as the point where the ship dies.
			m_stats.shield = tStats._HEALTH + tStats._SHIELD;
			m_stats.rotationSpeed = tStats._ROTATIONSPEED;
			m_stats.attackRange = tStats._ATTACKRANGE;
			m_stats.giveUpDistance = tStats._GIVEUPDISTANCE;
			dropPossibility = tStats._DROP;
			dropSpecialPossibility = tStats._DROPSPECIAL;
			dropCount = tStats._DROPCOUNT;
			m_stats.score = tStats._SCORE;
			m_stats.Init();
			moneyBoxSpawner.tinyBoxCount = tStats._TINYBUCKS;
			moneyBoxSpawner.smallBoxCount = tStats._SMALLBUCKS;
			moneyBoxSpawner.mediumBoxCount = tStats._MEDIUMBUCKS;
			moneyBoxSpawner.largeBoxCount = tStats._HIGHBUCKS;
		}

		// Pools the explosion sound now so the PlayPool call in OnHit can use it.
		SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(effects.explosionSoundID);
	}
	
	public void SetSlotPosition(int pos)
	{
		slotPosition = pos;
	}
	
	/// <summary>
	/// Disabling the component stops FixedUpdate for this ship. The kill count goes up by one per
	/// death, and each of the three achievements is reported at 100 once the count reaches that
	/// row's max value, which happens only when the player is signed in.
	/// </summary>
	protected override void OnDie()
	{
		base.OnDie();
		enabled = false;
		var curr = PlayerPrefs.GetInt(BUGSKILLEDID);
		curr++;
		PlayerPrefs.SetInt(BUGSKILLEDID, curr);
		if (GameCenter.Instance.IsUserAuthenticated())
		{
			if (curr >= bugStomperAch._MAXVALUE)
			{
				GameCenter.Instance.ReportAchievementProgress
				(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Bugstomper), 100);
			}
			if (curr >= swatterAch._MAXVALUE)
			{
				GameCenter.Instance.ReportAchievementProgress
				(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.TheSwatter), 100);
			}
			if (curr >= exterminatorAch._MAXVALUE)
			{
				GameCenter.Instance.ReportAchievementProgress
				(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Exterminator), 100);
			}
		}
		SessionManager.Instance.DecreaseCurrentEnemys(this);
		SessionManager.Instance.AddHitScore((ulong)m_stats.score);
	}
	
	public Squadron ShipSquadron
	{
		get
		{
			return squadron;
		}
	}
	
	public AI SquadronLeader
	{
		get
		{
			return squardonLeader;
		}
	}

	/// <summary>
	/// Order matters here: first the hit flash fades, then a follower without a slot searches and
	/// skips the rest of the frame, then the target is chosen, and only then do the state handlers
	/// run.
	/// </summary>
	protected override void FixedUpdate()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;
		
		if (timeToShowHitEffect < 1f)
		{
			// Dividing by 0.5 makes the fade run from 0 to 1 in half a second of frames.
			timeToShowHitEffect += Time.deltaTime / 0.5f;
			if (hullGraphics != null)
			{
				// The shield flash is used while the indicator is active and is turned off once
				// the fade ends; otherwise the hull colour is faded.
				if (shieldImpactIndicator != null && shieldImpactIndicator.activeSelf)
				{
					shieldImpactIndicator.renderer.material.SetColor("_Color", MathS.ColorLerp(hitEffectColor, nonHitEffectColor, timeToShowHitEffect));
					if (timeToShowHitEffect >= 1f)
						shieldImpactIndicator.SetActive(false);
				}
				else
				{
					hullGraphics.renderer.material.SetColor("_Color", MathS.ColorLerp(hitEffectHullColor, nonHitEffectHullColor, timeToShowHitEffect));
				}
			}
		}
		
		// isSearchingSlot stops a second search from starting while one coroutine is still walking
		// the list.
		if (!isLeader && slotPosition == -1 && !isSearchingSlot
		    && squardonLeader != null && squardonLeader.squadron != null
		    && squardonLeader.squadron.list.Count > 0)
		{
			slotSearchCount++;
			StartCoroutine(SearchSquadronSlot());
			return;
		}
		
		currentPlanet = SessionManager.Instance.CurrentPlanet;
		if(!m_stats.isPlayer)
		{
			// A decoy overrides every other target rule.
			if(decoy)
			{
				attackTarget = decoy.CachedTransform;
			}
			else if (attackOnlyToPlayer)
			{
				if (SessionManager.Instance.PlayerShip.GetStats().health > 0f)
				{
					attackTarget = SessionManager.Instance.PlayerShip.CachedTransform;
				}
				else
				{
					attackTarget = null;
				}
			}
			else
			{
				// Stats of the current target are fetched once and kept, so a target is dropped
				// only when its health reaches zero.
				if (attackTarget != null && targetStats == null)
					targetStats = attackTarget.GetComponent<Stats>();
				 
				if (targetStats != null && targetStats.health <= 0f)
				{
					targetStats = null;
					attackTarget = null;
				}
				 
				if (attackTarget == null &&
				    SessionManager.Instance.PlayerShip != null &&
				     attackTarget == null)
				{
					// With no target, defence-priority ships search the buildables over several
					// frames, and player-priority ships take the player ship while it has health.
					if (attackPriority == AttackPriority.PLAYER_DEFENCE)
					{
						StartCoroutine(SearchDefences());
					}
					else if (attackPriority == AttackPriority.PLAYER)
					{
						var tStats = SessionManager.Instance.PlayerShip.GetStats();
						if (tStats != null && tStats.health > 0f)
						{
							attackTarget = SessionManager.Instance.PlayerShip.CachedTransform;
						}
						else
						{
							attackTarget = null;
						}
					}
				}
				 
				
			}
			// Weapons are retargeted only on a change. A null target only updates lastAttackTarget
			// and leaves the weapons as they were.
			if (searchTargets && lastAttackTarget != attackTarget)
			{
				if (attackTarget != null)
					StartCoroutine(SetWeaponTargets(attackTarget));
				lastAttackTarget = attackTarget;
			}
		}

		// While waiting for the wave manager no handler runs and base.FixedUpdate is skipped too,
		// though a target is still chosen above.
		if ((states & STATE.WAIT_WAVE_MANAGER) == STATE.WAIT_WAVE_MANAGER)
		{
			return;
		}
		// Each handler runs when its flag is set. LANDING is tested before APPROACHING, so a
		// LANDING flag set by OnApproach takes effect on the next step, while MOVE is tested after
		// it and runs in the same step that the approach ends.
		if ((states & STATE.ATTACK) == STATE.ATTACK)
		{
			OnAttack();
		}
		if ((states & STATE.FOLLOW) == STATE.FOLLOW)
		{
			OnFollow();
		}
		if ((states & STATE.LANDING) == STATE.LANDING)
		{
			OnLanding();
		}
		if ((states & STATE.APPROACHING) == STATE.APPROACHING)
		{
			OnApproach();
		}
		if ((states & STATE.MOVE) == STATE.MOVE)
		{
			OnMove();
		}
		base.FixedUpdate();
	}
	
	/// <summary>
	/// Points each non-null weapon at the target, one weapon per frame.
	/// </summary>
	private IEnumerator SetWeaponTargets(Transform target)
	{
		for (var i = 0; i < weapons.Length; i++)
		{
			if (weapons[i] == null)
				continue;
			weapons[i].SetTarget(target.gameObject);
			yield return null;
		}
	}
	
	/// <summary>
	/// Searches the buildables for the one closest to this ship along the shield sphere, one entry
	/// per frame. Because the start value is 1e14, the first non-null entry becomes the target, and
	/// a closer one replaces it later. With no buildables, the player ship is the target.
	/// </summary>
	private IEnumerator SearchDefences()
	{
		isSearchingTarget = true;
		var defencesOnScene = SessionManager.Instance.BuildablesList;
		var closest = 1e14f;
		if (defencesOnScene.Count <= 0)
		{
			attackTarget = SessionManager.Instance.PlayerShip.CachedTransform;
			yield break;
		}
		else
		{
			for (var i = 0; i < defencesOnScene.Count; i++)
			{
				if (defencesOnScene[i] == null)
					continue;
				var vMyDir = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);
				var vEnemyDir = currentPlanet.GetDirectionFromCenter(defencesOnScene[i].CachedTransform.position);
				var distance = MathTools.DistanceOnSphere(vMyDir, vEnemyDir,
				                                          currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x);
				if (distance < closest)
				{
					closest = distance;
					attackTarget = defencesOnScene[i].CachedTransform;
				}
				yield return null;
			}
		}
		isSearchingTarget = false;
	}
	
	/// <summary>
	/// Empty here; FixedUpdate calls it each step while the FOLLOW flag is set.
	/// </summary>
	protected virtual void OnFollow()
	{
		
	}
	
	/// <summary>
	/// Sets speed and heading. With no leader, the ship goes straight along its hull holder's
	/// forward direction. Followers steer by the leader's formation, and HORIZONTAL_LINE, NONE and
	/// any other value change nothing this step.
	/// </summary>
	protected virtual void OnMove()
	{
		var tCurrentPlanet = SessionManager.Instance.CurrentPlanet;
		var tMyDir = tCurrentPlanet.GetDirectionFromCenter(_cachedTransform.position);
		if (squardonLeader != null)
		{
			switch (squardonLeader.ShipSquadron.formation)
			{
				case Squadron_Formation.VERTICAL_LINE:
					if(leaderStats == null) leaderStats = squardonLeader.GetComponent<Stats>();
					if (squardonLeader.squadron.list.Count > 0)
					{
						// Each follower trails the ship one slot ahead: slot 3 follows list[2],
						// slot 0 follows the leader, and -1 also follows list[0]. An index past
						// the end is clamped to the last entry.
						var followSlot = 0;
						if (slotPosition > 0)
							followSlot = slotPosition - 1;
						if (followSlot >= squardonLeader.squadron.list.Count)
							followSlot = squardonLeader.squadron.list.Count - 1;
						var shipAhead = squardonLeader.squadron.list[followSlot];
						if (slotPosition == 0)
							shipAhead = squardonLeader;
						
						if(shipAhead)
						{
							var vShipAheadDir = tCurrentPlanet.GetDirectionFromCenter(shipAhead.CachedTransform.position);
							// The aim point is distanceToNext behind the ship ahead, moved onto
							// the shield sphere, and then taken as an offset from this ship.
							var vMoveDir = shipAhead.CachedTransform.position - shipAhead.CachedHullHolderTransform.forward * squardonLeader.ShipSquadron.distanceToNext;
							vMoveDir = tCurrentPlanet.GetDirectionFromCenter(vMoveDir) * tCurrentPlanet.GetCurrentShield().radius
								* tCurrentPlanet._cachedTransform.localScale.x;
							vMoveDir -= _cachedTransform.position;
							var distance = MathTools.DistanceOnSphere(vShipAheadDir, tMyDir,
							                                          tCurrentPlanet.GetCurrentShield().radius * tCurrentPlanet.GetCurrentShield().transform.localScale.x);
							// When the gap is closer than the spacing the ship eases to half the
							// leader's speed; otherwise it eases back to its own speed.
							if (distance < squardonLeader.ShipSquadron.distanceToNext)
							{
								currentSpeed = MathS.SmoothStep(currentSpeed, leaderStats.speed / 2, Time.deltaTime * 2f);
							}
							else
							{
								currentSpeed = MathS.SmoothStep(currentSpeed, m_stats.speed, Time.deltaTime * 2f);
							}

							// Turns the world offset into the ship's 2D frame, where x is along
							// the right axis and y is along -forward, the same frame m_MoveDir
							// uses.
							vMoveDir = new Vector3(Vector3.Dot(_cachedTransform.right, vMoveDir), Vector3.Dot(-_cachedTransform.forward, vMoveDir), 0f);
							SetLookDir(vMoveDir);
						}
					}
					m_MoveDir.x = Vector3.Dot(_cachedTransform.right, _cachedHullHolderTransform.forward);
					m_MoveDir.y = Vector3.Dot(-_cachedTransform.forward, _cachedHullHolderTransform.forward);
					m_MoveDir.Normalize();
					SetMoveDir(_cachedHullGraphicsTransform.forward);
					break;
				case Squadron_Formation.HORIZONTAL_LINE:
					break;
				case Squadron_Formation.DIAMOND:
					// Only the four main slots 0 to 3 get an offset from the leader's hull
					// graphics axes. Any other slot value, including -1 and the diagonal
					// positions, targets the leader's own position.
					var distanceToNext = squardonLeader.squadron.distanceToNext;
					var vSlotPosition = squardonLeader.CachedTransform.position;
					switch ((SLOTPOSITION)slotPosition)
					{
						case SLOTPOSITION.NORTH:
							vSlotPosition += squardonLeader._cachedHullGraphicsTransform.forward * distanceToNext;
							break;
						case SLOTPOSITION.EAST:
							vSlotPosition = vSlotPosition + squardonLeader._cachedHullGraphicsTransform.right * distanceToNext;
							break;
						case SLOTPOSITION.SOUTH:
							vSlotPosition -= squardonLeader._cachedHullGraphicsTransform.forward * distanceToNext;
							break;
						case SLOTPOSITION.WEST:
							vSlotPosition -= squardonLeader._cachedHullGraphicsTransform.right * distanceToNext;
							break;
						default:
							break;
					}

					vSlotPosition = tCurrentPlanet.GetDirectionFromCenter(vSlotPosition) * tCurrentPlanet.GetCurrentShield().radius
						* tCurrentPlanet._cachedTransform.localScale.x;

					var vSlotDirection = tCurrentPlanet.GetDirectionFromCenter(vSlotPosition);

					distanceToNext = MathTools.DistanceOnSphere(tMyDir, vSlotDirection,
					                                            tCurrentPlanet.GetCurrentShield().radius * tCurrentPlanet._cachedTransform.localScale.x);
					if(leaderStats == null) leaderStats = squardonLeader.GetComponent<Stats>();
					// Speed eases toward the leader's speed and, when the slot is more than 2
					// units away on the sphere, toward twice that speed, so the follower catches
					// up.
					currentSpeed = MathS.Lerp(currentSpeed, leaderStats.speed, Time.deltaTime);
					if(distanceToNext > 2f)
					{
						currentSpeed = MathS.Lerp(currentSpeed, leaderStats.speed * 2f, Time.deltaTime);
					}

					var toSlot = vSlotPosition - _cachedTransform.position;
					m_MoveDir.y = Vector3.Dot(-_cachedTransform.forward, toSlot);
					m_MoveDir.x = Vector3.Dot(_cachedTransform.right, toSlot);
					m_MoveDir.Normalize();
					SetLookDir(m_MoveDir);
					SetMoveDir(_cachedHullGraphicsTransform.forward);
					break;
				default:
					break;
			}
		}
		else
		{
			m_MoveDir.y = Vector3.Dot(-_cachedTransform.forward, _cachedHullHolderTransform.forward);
			m_MoveDir.x = Vector3.Dot(_cachedTransform.right, _cachedHullHolderTransform.forward);
			m_MoveDir.Normalize();
			SetMoveDir(_cachedHullHolderTransform.forward);
		}
	}
	
	/// <summary>
	/// The clamp keeps timeToLand between 0 and 1. The hull holder turns a little each frame so its
	/// up axis lines up with the ship's up axis.
	/// </summary>
	protected virtual void OnLanding()
	{
		timeToLand += Time.deltaTime;
		timeToLand = Mathf.Clamp(timeToLand, 0f, 1f);
		vStartLandingEuler.x = Mathf.LerpAngle(vStartLandingEuler.x, m_fTargetLandingAngle, Time.deltaTime * 1.5f);
		var tTargetRotation = Quaternion.FromToRotation(_cachedHullHolderTransform.up, _cachedTransform.up) * _cachedHullHolderTransform.rotation;
		_cachedHullHolderTransform.rotation = Quaternion.Lerp(_cachedHullHolderTransform.rotation, tTargetRotation, Time.deltaTime);
	}
	
	/// <summary>
	/// Brings the ship down to the shield. The distance eases from the true distance toward the
	/// shield radius, and the landing effect stays on the shield surface under the ship. More than
	/// 15 units out, the hull holder is turned nose-down and the landing angle is taken as 90
	/// degrees below the current pitch. Closer in, LANDING is set.
	/// </summary>
	protected virtual void OnApproach()
	{
		var tCurrentPlanet = SessionManager.Instance.CurrentPlanet;
		var tCurrentShield = tCurrentPlanet.GetCurrentShield();
		var planetsShieldRadius = tCurrentShield.radius * tCurrentPlanet._cachedTransform.localScale.x;
		var distance = Vector3.Distance(_cachedTransform.position, tCurrentPlanet.GetCenter());
		fCurrentDistanceFromShield = MathS.SmoothStep(distance, planetsShieldRadius, Time.deltaTime * 5f);
		if (landingEffect != null)
		{
			var t = landingEffect.transform;
			var direction = tCurrentPlanet.GetDirectionFromCenter(_cachedTransform.position);
			var position = tCurrentPlanet.GetCenter() + direction * planetsShieldRadius;
			t.position = position;
			t.up = direction;
			landingEffect.SetActive(true);
			landingEffect.particleSystem.Play(true);
		}
		if (fCurrentDistanceFromShield > planetsShieldRadius + 15f)
		{
			_cachedHullHolderTransform.up = _cachedTransform.forward;
			vStartLandingEuler = _cachedHullHolderTransform.localRotation.eulerAngles;
			m_fTargetLandingAngle = vStartLandingEuler.x - 90f;
			timeToLand = 0f;
		}
		else
			SetStates(STATE.LANDING);
		// At 0.15 units or less the else branch above has already set LANDING, so both flags are
		// set and RemoveStates clears them together. The distance then snaps onto the shield and
		// MOVE takes over.
		if (fCurrentDistanceFromShield <= (planetsShieldRadius + 0.15f))
		{
			RemoveStates((STATE.APPROACHING | STATE.LANDING));
			SetStates(STATE.MOVE);
			
			fCurrentDistanceFromShield = planetsShieldRadius;
			if(landingEffect)landingEffect.SetActive(false);
		}
	}
	
	protected virtual void OnAttack()
	{
	}
	
	/// <summary>
	/// A one-shot handler for the wave's init event: it clears the wait flag, applies the given
	/// state and unsubscribes itself.
	/// </summary>
	public void WaveManagerSetState(STATE state, Wave wave)
	{
		RemoveStates(STATE.WAIT_WAVE_MANAGER);
		SetStates(state);
		wave.OnAIInitEvent -= WaveManagerSetState;
	}

	/// <summary>
	/// Adds the flags; flags already set stay unchanged.
	/// </summary>
	public void SetStates(STATE flags)
	{
		if ((states & flags) != flags)
			states |= flags;
	}
	
	/// <summary>
	/// Clears the flags only when every given flag is set. For example, RemoveStates(APPROACHING |
	/// LANDING) with only APPROACHING set changes nothing.
	/// </summary>
	public void RemoveStates(STATE flags)
	{
		if ((states & flags) == flags)
			states &= ~flags;
	}

	public void ClearAllStates()
	{
		states = STATE.NULL;
	}
	
	/// <summary>
	/// Handler for the nearby target collector. Defence priority takes buildables or player-side
	/// objects other than the player ship. Player priority turns to another player-side object only
	/// when the player is beyond attack range, and takes the player ship when it appears. If no
	/// target results, the given object becomes the target anyway.
	/// </summary>
	public void AddTarget(DestroyableObject _target)
	{
		if (attackOnlyToPlayer) return;
		if (_target == null)
		{
			return;
		}
		if (attackPriority == AttackPriority.PLAYER_DEFENCE)
		{
			var tStats = _target.GetStats();
			if (_target.GetComponent<Buildable>() || tStats.isPlayer)
			{
				if (_target.GetComponent<PlayerShip>() == null)
					attackTarget = _target.CachedTransform;
			}
		}
		else if (attackPriority == AttackPriority.PLAYER)
		{
			if (attackTarget == SessionManager.Instance.PlayerShip.CachedTransform
			    || (_target.GetStats().isPlayer && _target.GetComponent<Buildable>() == null))
			{
				var tCurrentPlanet = SessionManager.Instance.CurrentPlanet;
				var vMyDir = tCurrentPlanet.GetDirectionFromCenter(_cachedTransform.position);
				var vPlayerDir = tCurrentPlanet.GetDirectionFromCenter(SessionManager.Instance.PlayerShip.CachedTransform.position);
				var distanceToPlayer = MathTools.DistanceOnSphere(vMyDir, vPlayerDir,
				                                                  tCurrentPlanet.GetCurrentShield().radius * tCurrentPlanet._cachedTransform.localScale.x);
				if (distanceToPlayer > m_stats.attackRange)
				{
					var tStats = _target.GetStats();
					if (_target.GetComponent<Buildable>() || tStats.isPlayer)
					{
						if (_target.GetComponent<PlayerShip>() == null)
						{
							attackTarget = _target.CachedTransform;
						}
					}
				}
	
			}
			else if (_target.GetComponent<PlayerShip>())
			{
				attackTarget = _target.CachedTransform;
			}
		}
		if (attackTarget == null)
			attackTarget = _target.CachedTransform;
	}
	
	public bool IsInState(STATE state)
	{
		return (states & state) == state;
	}
	
	/// <summary>
	/// When a leader leaves, the first follower becomes leader and takes over the same list object
	/// with itself removed, along with the spacing and formation. When a follower leaves, its entry
	/// is removed. In both cases the remaining slots are renumbered.
	/// </summary>
	protected void ReArrangeSquadron()
	{
		if (isLeader && squadron.list.Count > 0)
		{
			var newLeader = squadron.list[0];
			if (newLeader != null)
			{
				var aiShip = (AI)newLeader;
				aiShip.isLeader = true;
				aiShip.squadron.list = this.squadron.list;
				if (aiShip.squadron.list.Count > 0)
					aiShip.squadron.list.RemoveAt(0);
				aiShip.squardonLeader = null;
				aiShip.squadron.distanceToNext = this.squadron.distanceToNext;
				aiShip.squadron.formation = this.squadron.formation;
				StartCoroutine(SortSquadronTable(aiShip.squadron.list, aiShip));
			}
		}
		else if (squardonLeader != null && slotPosition < squardonLeader.squadron.list.Count)
		{
			squardonLeader.squadron.list.RemoveAt(slotPosition);
			StartCoroutine(SortSquadronTable(squardonLeader.squadron.list, squardonLeader));
		}
	}
	
	/// <summary>
	/// Renumbers slots to match list order and points each follower at the leader, one entry per
	/// frame; null entries keep their index, so the numbering stays aligned.
	/// </summary>
	public IEnumerator SortSquadronTable(List<Ship> list, Ship leader)
	{
		if (list != null)
		{
			if (list.Count > 0)
			{
				for (var i = 0; i < list.Count; i++)
				{
					var aiShip = (AI)list[i];
					if (aiShip != null)
					{
						aiShip.slotPosition = i;
						aiShip.squardonLeader = (AI)leader;
					}
					yield return null;
				}
			}
		}
	}
	
	/// <summary>
	/// Claims any null entry or its own entry in the leader's list, checking one entry per frame. A
	/// later match overwrites slotPosition, so the last matching index wins. If nothing matches,
	/// slotPosition stays -1 and FixedUpdate starts another search.
	/// </summary>
	private IEnumerator SearchSquadronSlot()
	{
		if (squardonLeader != null)
		{
			isSearchingSlot = true;
			for (int index = 0; index < squardonLeader.squadron.list.Count; index++)
			{
				var slot = squardonLeader.squadron.list[index];
				if (slot == null || slot.gameObject == gameObject)
				{
					squardonLeader.squadron.list[index] = this;
					slotPosition = index;
				}
				yield return new WaitForEndOfFrame();
			}
			isSearchingSlot = false;
		}
		yield return null;
	}
	
	/// <summary>
	/// The death sequence runs once, on the first hit at zero or less combined shield. It plays the
	/// die particle and explosion sound, then places and frees the money spawner, bonus boxes and
	/// debris, and ends with OnDie.
	/// </summary>
	public override void OnHit(Transform _transform, bool isImmortal)
	{
		if (m_stats.shield <= 0f && !isDeathTriggered)
		{
			isDeathTriggered = true;
			if (effects.dieEffect)
			{
				var effect = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
				if (effect != null)
				{
					// Turning the pooled effect off before moving it and back on restarts it at
					// the new position.
					effect.CachedGameObject.SetActive(false);
					effect.CachedTransform.position = _cachedTransform.position;
					effect.CachedTransform.rotation = _cachedTransform.rotation;
					effect.CachedGameObject.SetActive(true);
				}
			}
			
			if (effects.explosionSoundID != string.Empty)
				SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.explosionSoundID, _cachedTransform.position);
			
			if (moneyBoxSpawner !=null)
			{
				// Parenting and then unparenting moves the spawner onto the ship, so it stays
				// behind once this ship is disabled.
				moneyBoxSpawner.CachedTransform.parent = _cachedTransform;
				moneyBoxSpawner.CachedTransform.localRotation = Quaternion.identity;
				moneyBoxSpawner.CachedTransform.localPosition = Vector3.zero;
				moneyBoxSpawner.CachedTransform.parent = null;
				moneyBoxSpawner.CachedGameObject.SetActive(true);
			}
			
			BonusBoxManager tBoxManager = BonusBoxManager.Instance;
			if (SessionManager.Instance.CanGiveMultiplayer())
			{
				BonusBox multiplayerBox = tBoxManager.GiveMultiplier();
				if (multiplayerBox != null)
				{
					multiplayerBox.CachedTransform.position = CachedTransform.position;
					multiplayerBox.CachedTransform.rotation = CachedTransform.rotation;
					multiplayerBox.CachedGameObject.SetActive(true);
				}
			}
			if (SessionManager.Instance.CanGiveLife())
			{
				BonusBox lifeBox = tBoxManager.GiveLife();
				if (lifeBox != null)
				{
					lifeBox.CachedTransform.position = CachedTransform.position;
					lifeBox.CachedTransform.rotation = CachedTransform.rotation;
					lifeBox.CachedGameObject.SetActive(true);
				}
			}
			if (SessionManager.Instance.GiveHealthBox())
			{
				// A new health box is given only when no health box instance exists or the
				// existing one is inactive.
				if (tBoxManager.healthBoxInstance == null ||
				   (tBoxManager.healthBoxInstance != null && !tBoxManager.healthBoxInstance.CachedGameObject.activeSelf))
				{
					BonusBox healthBox = tBoxManager.GiveHealth();
					if (healthBox != null)
					{
						healthBox.CachedTransform.position = CachedTransform.position;
						healthBox.CachedTransform.rotation = CachedTransform.rotation;
						healthBox.CachedGameObject.SetActive(true);
					}
				}
			}
			if (debrisPrefab)
			{
				var debrisCollector = DebrisCollectorPool.Instance.GetFreeCollector(debrisPrefab.name);
				if (debrisCollector != null)
				{
					debrisCollector.CachedTransform.parent = _cachedTransform;
					debrisCollector.CachedTransform.localPosition = Vector3.zero;
					debrisCollector.CachedTransform.localRotation = Quaternion.identity;
					debrisCollector.CachedTransform.parent = null;
					debrisCollector.CachedGameObject.SetActive(true);
				}
			}
			
			OnDie();
		}
	}
	
	/// <summary>
	/// Only the upper bound is checked; a null slot is skipped.
	/// </summary>
	protected void ShootWeapon(int _index)
	{
		if (_index < weapons.Length)
		{
			if (weapons[_index] != null)
			{
				weapons[_index].Shoot();
			}
		}
	}
	
	/// <summary>
	/// Uses an exact type match, so weapons of a subclass of _type are not returned.
	/// </summary>
	protected WeaponBase[] GetWeaposByType(Type _type)
	{
		List<WeaponBase> lWeapons = new List<WeaponBase>();
		foreach (var weapon in weapons)
		{
			if (weapon.GetType() == _type)
			{
				lWeapons.Add(weapon);
			}
		}
		return lWeapons.ToArray();
	}
	
	/// <summary>
	/// Returns the first weapon whose exact type matches, or null when none does.
	/// </summary>
	protected WeaponBase GetWeaponOfType(Type _typeOf)
	{
		foreach (var wep in weapons)
		{
			if (wep.GetType() == _typeOf)
			{
				return wep;
			}
		}
		return null;
	}
}
