// The fighting in a mission: the pools (ammo, weapons, effects), a projectile prefab for every weapon kind,
// each enemy kind's weapons, parts and animation events, and the ammo the shop's weapons and defences fire.
//
// The project's collision matrix lets a shot touch only what the other side is hit on: the player's shots (layer
// 12, WeaponBase's default) the enemies' hit colliders (layer 9) and debris (14), the enemies' shots (13) the
// player's (8); every reach and every other shot stays out of their way, and debris meets only the player's side.
using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class MissionScene
	{
		public const int PlayerHitLayer = 8, EnemyHitLayer = 9, PlayerShotLayer = 12, EnemyShotLayer = 13, DebrisLayer = 14;
		const float ShotRadius = 0.15f, HullRadius = 0.6f;
		public const float PlayerHitRadius = 0.8f;
		// The hit spheres of the kinds (and boss parts) bigger than a fighter's hull, as their models would be: a
		// frigate's reaches its side guns, a boss's covers what it carries, the hive's the muzzle of a ship it sits on,
		// and the snake's tail parts (held straight behind it, so rising off the shield) the shots passing under them.
		// The rest take HullRadius.
		static readonly Dictionary<string, float> HitRadii = new Dictionary<string, float>
		{
			{ "Bomber", 1f }, { "Fregate_Ringular", 1.2f }, { "Bug_Builder", 1.2f }, { "Fregate_Modular", 1.2f },
			{ "Boss_HiveBoss", 2f }, { "Boss_Tower", 1.5f }, { "Boss_Snake", 1.2f }, { "Boss_Snake_Tailpart", 1f },
			{ "Boss_Queen", 1.5f }, { "Queen_LeftArm", 1f }, { "Queen_RightArm", 1f }, { "Queen_Head", 1.2f },
		};
		// Where shots leave a gun: ahead of the hull, the enemies' a little over the shield (their ships fly on it).
		internal static readonly Vector3 PlayerMuzzle = new Vector3(0f, 0f, 1.4f), EnemyMuzzle = new Vector3(0f, 0.3f, 1.2f);

		// The enemy guns of this scene's prefabs, whose ammo the WeaponPool keeps (filled by DressEnemy, used once).
		static readonly List<WeaponBase> pooledGuns = new List<WeaponBase>();

		static void AddWeaponsAndPools(Transform root)
		{
			ParticlePool particles = root.GetComponentInChildren<ParticlePool>();
			foreach (string effect in new[] { "Explosion", "Hit" })
			{
				particles.particlePrefabs.Add(PoolEffect(effect).GetComponent<ParticlePlayer>());
				particles.bufferSize.Add(10);
			}
			WeaponPool weapons = Ui.Add<WeaponPool>(root, "WeaponPool");
			foreach (WeaponBase gun in pooledGuns)
			{
				weapons.weapons.Add(gun);
				weapons.bufferSize.Add(2);
			}
			pooledGuns.Clear();
		}

		// An effect the ParticlePool hands out: a particle system played by a ParticlePlayer.
		internal static GameObject PoolEffect(string name)
		{
			GameObject go = EngineHost.CreatePrefab(name);
			go.AddComponent<ParticleSystem>();
			go.AddComponent<ParticlePlayer>();
			return go;
		}

		static GameObject Part(GameObject parent, string name, Vector3 at)
		{
			GameObject go = EngineHost.CreatePrefab(name, parent.transform);
			go.transform.localPosition = at;
			return go;
		}

		static GameObject Graphics(GameObject parent)
		{
			GameObject go = Part(parent, "Graphics", Vector3.zero);
			go.AddComponent<MeshRenderer>();
			return go;
		}

		static T Trigger<T>(GameObject parent, string name, Vector3 at, float radius) where T : Component
		{
			GameObject go = Part(parent, name, at);
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = radius;
			return go.AddComponent<T>();
		}

		// Something of the enemies' that takes hits: its trigger and the CollisionInfo that maps the trigger back to it.
		static void Hittable(GameObject go, DestroyableObject target, float radius)
		{
			go.layer = EnemyHitLayer;
			SphereCollider sphere = go.GetComponent<SphereCollider>() ?? go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = radius;
			(go.GetComponent<CollisionInfo>() ?? go.AddComponent<CollisionInfo>()).targetObject = target;
		}

		static float HitRadius(string kind)
		{
			float radius;
			return HitRadii.TryGetValue(kind, out radius) ? radius : HullRadius;
		}

		// A projectile: the moving root with its trigger, and the holder that points the way it flies. Its body makes
		// a blast collector under it a part of it: what the collector touches reaches the shot too.
		static T Shot<T>(string name, float speed) where T : ProjectileBase
		{
			GameObject go = EngineHost.CreatePrefab(name);
			go.AddComponent<Rigidbody>();
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = ShotRadius;
			T shot = go.AddComponent<T>();
			shot.projectileHolder = Graphics(go);
			shot.onHitParticle = PoolEffect("Hit");
			shot.onHitSoundID = "Explosion";
			shot.TTL = 1f;
			shot.speedFactorIncrease = speed;
			return shot;
		}

		static GameObject Bullet(float speed)
		{
			return Shot<ProjectileBase>("Bullet", speed).gameObject;
		}

		// The ammo of a shop part: missiles for the bazooka (counting its kills) and the missile turret, arcing
		// grenades for the grenade turret, bullets for the rest.
		internal static GameObject Ammo(string part)
		{
			switch (part)
			{
				case "Bazooka":
					return Missile(true, false, PlayerShotLayer);
				case "Missile_Turret":
					return Missile(false, true, PlayerShotLayer);
				case "Grenade_Turret":
					return ArcGrenade();
				default:
					return Bullet(1f);
			}
		}

		// A blast collector of a shot, on its side's shot layer: it holds only what the shot may hit.
		static TriggerCollector Blast(ProjectileBase shot, float radius, int layer)
		{
			return Collector(shot.gameObject, "Blast", radius, layer);
		}

		// A trigger sphere on a shot layer that collects what that side's shots may hit.
		static TriggerCollector Collector(GameObject owner, string name, float radius, int layer)
		{
			TriggerCollector collector = Trigger<TriggerCollector>(owner, name, Vector3.zero, radius);
			collector.gameObject.layer = layer;
			return collector;
		}

		// A missile that explodes on whatever it meets (or at its end), hurting all its collector holds.
		static GameObject Missile(bool isPlayer, bool homing, int layer)
		{
			MissleProjectile missile = Shot<MissleProjectile>("Missile", 1f);
			missile.TTL = 2f;
			missile.moveSpeed = 0.3f;
			missile.isPlayer = isPlayer;
			missile.homing = homing;
			missile.collector = Blast(missile, 0.5f, layer);
			return missile.gameObject;
		}

		// A grenade thrown in an arc that bursts on the shield, hurting all its collector holds. The collector is a body
		// of its own, so what comes into its reach waits for the burst rather than bursting the grenade in the air.
		static GameObject ArcGrenade()
		{
			GrenadeProjectile grenade = Shot<GrenadeProjectile>("Grenade", 1f);
			grenade.TTL = 3f;
			grenade.targetCollector = Blast(grenade, 1.5f, PlayerShotLayer);
			grenade.targetCollector.gameObject.AddComponent<Rigidbody>();
			grenade.gameObject.AddComponent<ArcLine>().target = grenade.projectileHolder.transform;
			return grenade.gameObject;
		}

		// The tesla gun's boost: a slow ball that zaps up to five targets in its reach with bolts.
		internal static GameObject LightningBall(GameObject bolt)
		{
			BallLighting ball = Shot<BallLighting>("BallLightning", 1f);
			ball.TTL = 3f;
			ball.defaultDamage = 1f;
			ball.penetrating = true;
			ball.teslaProjectileTemplate = bolt.GetComponent<TeslaProjectile>();
			ball.targetCollector = Blast(ball, 0.5f, PlayerShotLayer);
			return ball.gameObject;
		}

		// A gun of an enemy, named for its EnemyWeaponStats rows, turning on its holder and firing its shots (kept
		// by the WeaponPool) from ahead of the hull.
		static T Gun<T>(GameObject holder, string name, GameObject ammo, Vector3 at) where T : WeaponBase
		{
			T gun = Part(holder, name, at).AddComponent<T>();
			gun.GetComponent<UpgradeInfo>().currentLevel = 0;
			gun.shootAutomatic = true;
			gun.shootSoundID = "EnemyShoot";
			gun.collisionLayer = EnemyShotLayer;
			gun.barrell = Part(gun.gameObject, "Barrel", EnemyMuzzle);
			gun.defaultAmmo = ammo;
			if (ammo != null)
			{
				gun.useSharedWeaponPool = true;
				pooledGuns.Add(gun);
			}
			return gun;
		}

		static WeaponBase Gun(GameObject holder, string name, Vector3 at)
		{
			return Gun<WeaponBase>(holder, name, Bullet(0.5f), at);
		}

		// A launcher firing two rows of two missiles, then reloading.
		static MissleTurret Launcher(GameObject holder, string name, Vector3 at, bool homing)
		{
			MissleTurret launcher = Gun<MissleTurret>(holder, name, Missile(false, homing, EnemyShotLayer), at);
			launcher.misslePositions = new MissleTurret.MissleRow[2];
			for (int r = 0; r < 2; r++)
			{
				launcher.misslePositions[r] = new MissleTurret.MissleRow();
				launcher.misslePositions[r].missleRowObject = Part(launcher.gameObject, "Row" + r, Vector3.zero);
				launcher.misslePositions[r].position = new[]
				{
					Part(launcher.misslePositions[r].missleRowObject, "Tube", EnemyMuzzle + Vector3.left * 0.3f),
					Part(launcher.misslePositions[r].missleRowObject, "Tube", EnemyMuzzle + Vector3.right * 0.3f),
				};
			}
			return launcher;
		}

		// A laser that burns its target: what enters the reach ahead of it, or else the target its ship gives it.
		static EnemyLaser Laser(GameObject holder, string name, Vector3 at, bool reach)
		{
			EnemyLaser laser = Gun<EnemyLaser>(holder, name, null, at);
			laser.shootAutomatic = false;
			GameObject beam = Part(laser.gameObject, "Beam", Vector3.zero);
			beam.AddComponent<LineRenderer>();
			laser.laserEffect = beam.AddComponent<LaserProjectile>();
			if (reach)
			{
				laser.triggerCollector = Trigger<TriggerCollector>(laser.gameObject, "Reach", Vector3.forward * 4f, 3.5f);
			}
			return laser;
		}

		// A beam that burns the shield generator or the colony it is set on.
		static BeamerWeapon Beamer(GameObject holder, string name)
		{
			BeamerWeapon beamer = Gun<BeamerWeapon>(holder, name, null, Vector3.zero);
			beamer.shootAutomatic = false;
			beamer.damagePerSecond = 5f;
			beamer.beamer = Part(beamer.gameObject, "Beam", Vector3.zero).AddComponent<LineRenderer>();
			return beamer;
		}

		// An animator resting in its default state; each parameter given leads to the state after it.
		static Animator States(GameObject go, string defaultState, params string[] parameterStates)
		{
			Animator animator = go.AddComponent<Animator>();
			animator.defaultState = defaultState;
			for (int i = 0; i < parameterStates.Length; i += 2)
			{
				animator.MapState(parameterStates[i], parameterStates[i + 1]);
			}
			return animator;
		}

		static void DressEnemy(GameObject prefab, string kind)
		{
			Effects effects = prefab.GetComponent<Effects>();
			effects.explosionSoundID = "Explosion";
			effects.dieEffect = PoolEffect("Explosion");
			CollisionInfo hull = prefab.GetComponentInChildren<CollisionInfo>();
			Hittable(hull.gameObject, hull.targetObject, HitRadius(kind));
			AI ai = prefab.GetComponent<AI>();
			GameObject holder = hull.transform.parent.gameObject;
			switch (kind)
			{
				case "Hunter_Fighter":
					ai.weapons = new[] { Gun(holder, "Hunter_Fighter_Weapon", Vector3.zero) };
					break;
				case "Hunter_Diver":
					ai.weapons = new WeaponBase[] { Gun<Repeater>(holder, "Hunter_Diver_Weapon", Bullet(0.5f), Vector3.zero) };
					break;
				case "Kamikaze":
					// It brakes while its spotted clip plays, then attacks.
					Animator spotting = States(prefab, "Kamikaze_idle", "Spottedplayer", "Kamikaze_spotted");
					spotting.ChainState("Kamikaze_spotted", "Kamikaze_attack");
					((KamiKazeAI)ai).animator = spotting;
					break;
				case "Defender_Basic":
					ai.weapons = new[] { Gun(holder, "Defender_Basic_Weapon", Vector3.zero) };
					break;
				case "Bomber":
					// The beam for the planet's buildings, and bombs dropped on the ship ahead.
					Bomb bomb = Gun<Bomb>(holder, "Bomber_turtle_turrets_Turret", Shot<Grenade>("Bomb", 1f).gameObject, Vector3.zero);
					bomb.barrell.transform.localPosition = new Vector3(0f, 0.1f, 1.2f);
					ai.weapons = new WeaponBase[] { Beamer(holder, "Bomber_MainWeapon"), bomb };
					// The bombs' reach, meeting what the enemies' shots meet.
					ai.closestTargetsCollector = Collector(prefab, "Reach", 2f, EnemyShotLayer);
					break;
				case "Fregate_Ringular":
					ai.weapons = new WeaponBase[]
					{
						Gun<ScatterGun>(holder, "Fregate_Ringular_Cannon_left1", Bullet(0.5f), Vector3.left),
						Gun<ScatterGun>(holder, "Fregate_Ringular_Cannon_right1", Bullet(0.5f), Vector3.right),
					};
					break;
				case "Bug_Builder":
					DressBuilder((FregateBuilder)ai, holder);
					break;
				case "Fregate_Modular":
					DressModular((FregateModular)ai, holder);
					break;
				case "Boss_HiveBoss":
					DressHive((HiveBoss)ai, holder);
					break;
				case "Boss_Tower":
					DressTower((TowerBossAI)ai, holder);
					break;
				case "Boss_Snake":
					DressSnake((SnakeBoss)ai, holder);
					break;
				case "Boss_Queen":
					DressQueen(prefab.GetComponent<QueenBoss>());
					break;
			}
		}

		// Builds larva turrets: a build starts in Builder_idle; the clip sends CreateTurret, then PlaceBuildable at its end.
		static void DressBuilder(FregateBuilder builder, GameObject holder)
		{
			builder.animator = States(builder.gameObject, "Builder_idle", "_StartBuild", "Builder_Build");
			builder.buildableSpawnPosition = Part(holder, "BuildPoint", Vector3.back).transform;
			ClipEvents events = ClipEvents.Add(builder.gameObject, builder.animator);
			events.On("Builder_Build", 0.2f, "CreateTurret").On("Builder_Build", -1f, "PlaceBuildable");

			GameObject go = EngineHost.CreatePrefab("Bug_mantis_larva_Level0");
			go.AddComponent<Stats>().attackRange = 15f;
			go.AddComponent<Effects>().explosionSoundID = "Explosion";
			EnemyTurret turret = go.AddComponent<EnemyTurret>();
			turret.turretGraphics = Graphics(go);
			turret.hitFlashRenderer = turret.turretGraphics.renderer;
			turret.weaponObject = Gun(go, "Bug_Turret_weapon", Vector3.zero);
			Hittable(go, turret, HullRadius);
			builder.buildablePrefab = turret;
		}

		// A laser ship whose tail, an own HunterAI, breaks away after a while and hunts on its own.
		static void DressModular(FregateModular fregate, GameObject holder)
		{
			fregate.weapons = new WeaponBase[] { Laser(holder, "Fregate_Modular_laser", Vector3.zero, true) };
			GameObject go = Part(fregate.gameObject, "Fregate_Modular_tail", Vector3.back * 2.5f);
			go.AddComponent<Stats>();
			go.AddComponent<Effects>().explosionSoundID = "Explosion";
			go.AddComponent<Rigidbody>();
			HunterAI tail = go.AddComponent<HunterAI>();
			tail.shipName = "Fregate_Modular_tail";
			tail.shipHullHolder = Part(go, "HullHolder", Vector3.zero);
			tail.hullGraphics = Graphics(tail.shipHullHolder);
			Hittable(tail.hullGraphics, tail, HullRadius);
			tail.debrisPrefab = EngineHost.CreatePrefab("Debris");
			tail.weapons = new[] { Gun(tail.shipHullHolder, "Fregate_Modular_tail_Turret", Vector3.zero) };
			fregate.tailAI = tail;
		}

		// Shielded while it moves; HiveBoss_StartLoad ends by opening it up to load the main weapon, HiveBoss_EndLoad
		// by closing it again.
		static void DressHive(HiveBoss hive, GameObject holder)
		{
			Push push = Gun<Push>(holder, "Boss_HiveBoss_MainWeapon", null, Vector3.zero);
			push.shootAutomatic = false;
			UpgradeInfo upgrade = push.GetComponent<UpgradeInfo>();
			upgrade.upgrades = new[] { new UpgradeInfo.Upgrade() };
			upgrade.upgrades[0].upgradeObject = Bullet(1f);
			upgrade.upgrades[0].values = new[] { Value("PushRange", 5f), Value("PushForce", 10f) };
			WeaponBase left = Gun<Repeater>(holder, "Boss_HiveBoss_Laser_turret", Bullet(0.5f), Vector3.left);
			WeaponBase right = Gun<Repeater>(holder, "Boss_HiveBoss_Laser_turret", Bullet(0.5f), Vector3.right);
			left.shootAutomatic = right.shootAutomatic = false;
			hive.weapons = new[] { push, left, right };
			hive.leftHandWeapon = left;
			hive.rightHandWeapon = right;
			hive.shieldObject = Part(holder, "Shield", Vector3.zero);
			hive.loadMainWeaponParticle = Part(holder, "Load", Vector3.zero);
			hive.loadMainWeaponParticle.AddComponent<ParticleSystem>().duration = 3f;
			hive.timeToShootMainWeapon = 6f;
			Animation clips = hive.hullGraphics.AddComponent<Animation>();
			clips.SetClipLength("HiveBoss_Death", 1.5f);
			ClipEnd(hive.gameObject, clips, "HiveBoss_StartLoad", "EnableMainWeaponLoading");
			ClipEnd(hive.gameObject, clips, "HiveBoss_EndLoad", "DisableMainWeaponLoading");
		}

		static void ClipEnd(GameObject go, Animation clips, string clip, string message)
		{
			ClipEndEvent clipEnd = go.AddComponent<ClipEndEvent>();
			clipEnd.clipOwner = clips;
			clipEnd.clip = clip;
			clipEnd.message = message;
		}

		static UpgradeInfo.Upgrade.UpgradeValue Value(string name, float value)
		{
			UpgradeInfo.Upgrade.UpgradeValue v = new UpgradeInfo.Upgrade.UpgradeValue();
			v.valueName = name;
			v.upgradeValue = value;
			return v;
		}

		// Drives at the shield generator and beams it; its idle clip switches the gun pairs, turns the four lasers
		// (set on the ship's target) on and off and stuns the ships in its reach; a weak point takes hits as the hull
		// does.
		static void DressTower(TowerBossAI tower, GameObject holder)
		{
			tower.attackOnlyToPlayer = true;
			List<WeaponBase> weapons = new List<WeaponBase>();
			// At level 1; the first gun is set up before the wave gives the level, at 0.
			string[] pairs = { "Boss_Tower_Weapon1", "Boss_Tower_Weapon2", "Boss_Tower_Weapon4", "Boss_Tower_Weapon2" };
			for (int i = 0; i < pairs.Length; i++)
			{
				weapons.Add(Gun(holder, pairs[i], Quaternion.Euler(0f, 90f * i, 0f) * Vector3.forward));
			}
			tower.laserProjectile = new ProjectileBase[4];
			for (int i = 0; i < 4; i++)
			{
				EnemyLaser laser = Laser(holder, "Boss_Tower_Laser", Vector3.up * 0.5f, false);
				laser.transform.localRotation = Quaternion.Euler(0f, 90f * i, 0f);
				tower.laserProjectile[i] = laser.laserEffect;
				weapons.Add(laser);
			}
			weapons.Add(Beamer(holder, "Boss_Tower_MainWeapon"));
			tower.weapons = weapons.ToArray();
			tower.pushEffect = Part(holder, "Push", Vector3.zero).AddComponent<ParticleSystem>();
			tower.closestTargetsCollector = Trigger<TriggerCollector>(tower.gameObject, "StunReach", Vector3.zero, 8f);
			WeakPoint weakPoint = Trigger<WeakPoint>(holder, "WeakPoint", Vector3.forward * 0.6f, 0.4f);
			weakPoint.ownerShip = tower;
			weakPoint.gameObject.layer = EnemyHitLayer;
			tower.animator = States(tower.gameObject, "Tower_Idle", "onDie", "Tower_Death", "isRotating_CCW", "Tower_Idle");
			ClipEvents.Add(tower.gameObject, tower.animator).On("Tower_Idle", 3f, "ChangeBottomWeapons").On("Tower_Idle", 5f, "StopShooting")
				.On("Tower_Idle", 7f, "ShootSpecial").On("Tower_Idle", 8f, "StartShooting").On("Tower_Idle", 9f, "ChangeRotationDirection");
		}

		// A head with guns, side turrets and launchers, and a tail whose parts die one after another before the
		// head can be hurt; it curls up to fire its turrets and missiles.
		static void DressSnake(SnakeBoss snake, GameObject holder)
		{
			snake.GetStats().isImmortal = true;
			snake.headTransform = holder.transform;
			snake.animator = States(snake.gameObject, "Snake_Move", "Curl", "Snake_Curl", "Dead", "Snake_Death");
			snake.animator.SetClipLength("Snake_Death", 2f);
			WeaponBase[] weapons = new WeaponBase[16];
			weapons[0] = Gun<ScatterGun>(holder, "Boss_Snake_FrontGun", Bullet(0.5f), Vector3.left * 0.5f);
			weapons[1] = Gun<ScatterGun>(holder, "Boss_Snake_FrontGun", Bullet(0.5f), Vector3.right * 0.5f);
			for (int i = (int)SnakeBoss.WeaponIndex.SIDETURRET_START; i <= (int)SnakeBoss.WeaponIndex.SIDETURRET_END; i++)
			{
				weapons[i] = Gun(holder, "Boss_Snake_SideTurret", new Vector3(i % 2 == 0 ? -1f : 1f, 0f, -i * 0.2f));
				weapons[i].shootAutomatic = false;
			}
			for (int i = (int)SnakeBoss.WeaponIndex.ROCKETLAUNCHER_START; i <= (int)SnakeBoss.WeaponIndex.ROCKETLAUNCHER_END; i++)
			{
				weapons[i] = Launcher(holder, "Boss_Snake_Missile_Launcher", Vector3.back, true);
				weapons[i].shootAutomatic = false;
			}
			snake.weapons = weapons;
			for (int i = 3; i > 0; i--)
			{
				DestroyablePart part = TailPart(snake.gameObject, "Boss_Snake_Tailpart", Vector3.back * 1.5f * i);
				part.GetStats().isImmortal = i < 3;
				snake.tailParts.Add(part);
			}
		}

		static DestroyablePart TailPart(GameObject parent, string name, Vector3 at)
		{
			GameObject go = Part(parent, name, at);
			go.AddComponent<Stats>();
			go.AddComponent<Effects>().explosionSoundID = "Explosion";
			DestroyablePart part = go.AddComponent<DestroyablePart>();
			part.partGraphics = Graphics(go).renderer;
			part.debrisPrefab = EngineHost.CreatePrefab("Debris");
			Hittable(go, part, HitRadius(name));
			return part;
		}

		// Rests on the shield; her idle clip fires the right hand, the missiles, the head's guns and gives birth;
		// the arms must die before the head can be hurt, and the head's death ends her (Dead, then the die event).
		static void DressQueen(QueenBoss queen)
		{
			GameObject go = queen.gameObject;
			queen.GetStats().isImmortal = true;
			go.AddComponent<HoverOverSurface>();
			queen.leftArm = TailPart(go, "Queen_LeftArm", new Vector3(-2f, 0.1f, 0.5f));
			queen.rightArm = TailPart(go, "Queen_RightArm", new Vector3(2f, 0.1f, 0.5f));
			queen.head = TailPart(go, "Queen_Head", new Vector3(0f, 0.1f, 1.5f));
			queen.rightHandWeapon = Gun(queen.rightArm.gameObject, "Queen_Righthand_weapon", Vector3.zero);
			queen.missileWeapon = Launcher(go, "Boss_Queen_Missilelauncher_Turret", Vector3.zero, true);
			queen.headWeapons = new[] { Gun(queen.head.gameObject, "Queen_Head_Gun", Vector3.left * 0.5f), Gun(queen.head.gameObject, "Queen_Head_Gun", Vector3.right * 0.5f) };
			foreach (WeaponBase gun in go.GetComponentsInChildren<WeaponBase>(true))
			{
				// Her guns fire when her clip says, straight ahead (none has an owner to turn by), from pools of their own.
				gun.shootAutomatic = false;
				gun.allowRotation = false;
				gun.fireRate = 120f;
				gun.useSharedWeaponPool = false;
				pooledGuns.Remove(gun);
			}
			queen.leftHandSwing = Trigger<SwingWeapon>(queen.leftArm.gameObject, "Queen_Lefthand_swing", Vector3.forward, 1f);
			queen.crushTrigger = Trigger<TriggerCollector>(go, "CrushReach", Vector3.forward * 3f, 1.5f);
			queen.birthCanal = Part(go, "BirthCanal", Vector3.back).AddComponent<Spawner>();
			queen.wound = Part(go, "Wound", Vector3.zero).AddComponent<Wave>();
			Wave.ObjectsToSpawn babies = new Wave.ObjectsToSpawn();
			babies.spawn = Enemy("Hunter_Fighter");
			babies.spawner = queen.birthCanal;
			babies.squadronFormation = AI.Squadron_Formation.NONE;
			babies.quantity = 2;
			queen.wound.objectsList.Add(babies);
			queen.dieEventPatcher = Part(go, "DieEvent", Vector3.zero).AddComponent<QueenDieEvent>();
			queen.animator = States(go, "Queen_Idle", "Crush", "Queen_Crush");
			ClipEvents.Add(go, queen.animator).On("", 1f, "ShootRightHand").On("", 2f, "ShootMissile").On("", 3f, "GiveBabys")
				.On("", 4f, "EnableHeadWeapons").On("", 6f, "DisableHeadWeapons").On("Queen_Crush", 0.5f, "EnableCrush").On("Hurt_Head 0", 1f, "Dead");
		}

		// Stands in for the events that the animator clips of the bosses and the builder send to their scripts: each
		// entry sends its message once its state has run its time, a negative time as the state ends; an entry with
		// no state runs on the object's own loop of Cycle seconds.
		public sealed class ClipEvents : MonoBehaviour
		{
			const float Cycle = 8f;
			public Animator animator;
			public List<string> states = new List<string>();
			public List<float> times = new List<float>();
			public List<string> messages = new List<string>();
			bool[] fired, running;
			float[] last;
			float clock;

			public static ClipEvents Add(GameObject go, Animator animator)
			{
				ClipEvents events = go.AddComponent<ClipEvents>();
				events.animator = animator;
				return events;
			}

			public ClipEvents On(string state, float time, string message)
			{
				states.Add(state);
				times.Add(time);
				messages.Add(message);
				return this;
			}

			void Update()
			{
				if (fired == null)
				{
					fired = new bool[states.Count];
					running = new bool[states.Count];
					last = new float[states.Count];
				}
				clock += Time.deltaTime;
				for (int i = 0; i < states.Count; i++)
				{
					bool on;
					float t;
					if (states[i].Length == 0)
					{
						on = true;
						t = clock % Cycle;
					}
					else
					{
						AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
						on = info.IsName(states[i]);
						t = info.normalizedTime;
					}
					if (!on || t < last[i])
					{
						fired[i] = false;
					}
					if (on && times[i] >= 0f && t >= times[i] && !fired[i])
					{
						fired[i] = true;
						gameObject.SendMessage(messages[i]);
					}
					else if (!on && running[i] && times[i] < 0f)
					{
						gameObject.SendMessage(messages[i]);
					}
					running[i] = on;
					last[i] = t;
				}
			}
		}
	}

	public static partial class Catalogue
	{
		// The shop's weapons and the defences' guns: the ammo they fire, from a barrel ahead of the hull. A hull and
		// its weapon mount have meshes, which the decoy copies.
		static void FitForMissions(GameObject part, Inventory.ITEM_TYPE category)
		{
			if (category == Inventory.ITEM_TYPE.HULL)
			{
				part.AddComponent<MeshFilter>();
				part.transform.GetChild(0).gameObject.AddComponent<MeshFilter>();
			}
			foreach (WeaponBase gun in part.GetComponentsInChildren<WeaponBase>(true))
			{
				gun.barrell.transform.localPosition = MissionScene.PlayerMuzzle;
				TeslaWeapon tesla = gun as TeslaWeapon;
				MissleTurret launcher = gun as MissleTurret;
				if (tesla != null)
				{
					// The gun's reach, where its bolts find their targets.
					SphereCollider reach = tesla.gameObject.AddComponent<SphereCollider>();
					reach.isTrigger = true;
					reach.radius = 5f;
					tesla.weaponBoost.boostObject = MissionScene.LightningBall(tesla.defaultAmmo);
					continue;
				}
				if (launcher != null)
				{
					launcher.misslePositions = new MissleTurret.MissleRow[] { new MissleTurret.MissleRow() };
					launcher.misslePositions[0].missleRowObject = gun.barrell;
					launcher.misslePositions[0].position = new[] { gun.barrell };
				}
				gun.defaultAmmo = MissionScene.Ammo(part.name);
			}
		}
	}
}
