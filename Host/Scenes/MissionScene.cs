// Mission scenes: one setup serves every scene name of the CampaignMissions and BonusMissions rows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class MissionScene
	{
		/// <summary>
		/// Every distance in the scene derives from this: it is the planet collider's radius, the
		/// height of the player's spawn and the surface parts, a quarter of the camera distance
		/// (40), and 20 less than the spawners' distance (30).
		/// </summary>
		public const float ShieldRadius = 10f;

		// The enemy kinds: EnemyStats row names (without "_Level<n>") and the class that flies them, added to a prefab.
		public static readonly Dictionary<string, Func<GameObject, DestroyableObject>> EnemyKinds = new Dictionary<string, Func<GameObject, DestroyableObject>>
		{
			{ "Hunter_Fighter", g => g.AddComponent<HunterAI>() },
			{ "Hunter_Diver", g => g.AddComponent<HunterDiverAI>() },
			{ "Kamikaze", g => g.AddComponent<KamiKazeAI>() },
			{ "Defender_Basic", g => g.AddComponent<DefenderAI>() },
			{ "Bomber", g => g.AddComponent<BomberAI>() },
			{ "Fregate_Ringular", g => g.AddComponent<Fregate>() },
			{ "Bug_Builder", g => g.AddComponent<FregateBuilder>() },
			{ "Fregate_Modular", g => g.AddComponent<FregateModular>() },
			{ "Boss_HiveBoss", g => g.AddComponent<HiveBoss>() },
			{ "Boss_Tower", g => g.AddComponent<TowerBossAI>() },
			{ "Boss_Snake", g => g.AddComponent<SnakeBoss>() },
			{ "Boss_Queen", g => g.AddComponent<QueenBoss>() },
		};

		// The waves of a scene: waves split by '|', each "Kind*count" entries split by ','. A leading "kills:"
		// starts each later wave at the kill percentage of the one before (else at its time), "timer:" wins
		// by surviving survivalTimer, "infinite:" restarts the waves. mission_11..30 repeat mission_1..10.
		public static readonly Dictionary<string, string> Plans = new Dictionary<string, string>
		{
			{ "mission_1", "Hunter_Fighter*2|Hunter_Fighter*3" },
			{ "mission_2", "kills:Hunter_Fighter*3|Kamikaze*3" },
			{ "mission_3", "Hunter_Diver*3|Kamikaze*2,Hunter_Fighter*2" },
			{ "mission_4", "kills:Bomber*1,Defender_Basic*2|Hunter_Fighter*3" },
			{ "mission_5", "Fregate_Ringular*1|Hunter_Diver*3" },
			{ "mission_6", "kills:Bug_Builder*1|Fregate_Modular*1" },
			{ "mission_7", "Hunter_Fighter*3|Boss_HiveBoss*1" },
			{ "mission_8", "kills:Hunter_Diver*3|Boss_Tower*1" },
			{ "mission_9", "Kamikaze*3|Boss_Snake*1" },
			{ "mission_10", "kills:Hunter_Fighter*3|Boss_Queen*1" },
			{ "mission_bonus_1", "timer:Hunter_Fighter*3|Kamikaze*3|Hunter_Diver*3" },
			{ "mission_bonus_2", "infinite:Hunter_Fighter*3|Kamikaze*3" },
			{ "mission_bonus_3", "kills:Defender_Basic*2,Bomber*1|Fregate_Ringular*1" },
		};

		public static void Register()
		{
			// Each row's scene name gets its own registration, first the campaign rows and then
			// the bonus rows.
			foreach (GoogleFu.CampaignMissionsRow row in GoogleFu.CampaignMissions.Instance.Rows)
			{
				Register(row._SCENE);
			}
			foreach (GoogleFu.BonusMissionsRow row in GoogleFu.BonusMissions.Instance.Rows)
			{
				Register(row._SCENE);
			}
		}

		static void Register(string scene)
		{
			// The lambda captures this call's own parameter, so each registered scene builds with
			// its own name.
			EngineHost.RegisterScene(scene, () => Build(scene));
		}

		public static string PlanOf(string scene)
		{
			string plan;
			if (Plans.TryGetValue(scene, out plan))
			{
				return plan;
			}
			// A name missing from Plans is mapped by the number after its last underscore, e.g.
			// "mission_23" gives n = 23 and (22 % 10) + 1 = 3, so mission_3's plan. A name whose
			// tail is not a number makes int.Parse throw.
			int n = int.Parse(scene.Substring(scene.LastIndexOf('_') + 1));
			return Plans["mission_" + ((n - 1) % 10 + 1)];
		}

		static void Build(string scene)
		{
			// All objects hang under one root, so the scene's setup is a single tree.
			Transform root = new GameObject("Mission").transform;
			SessionManager session = Ui.Add<SessionManager>(root, "SessionManager");
			// The planet is built before the waves because BuildWaves adds planet.colony to the
			// objects to defend.
			Planet planet = BuildPlanet(root);
			GameObject spawn = Ui.Child(root, "PlayerSpawnPosition");
			// The player starts on top of the shield sphere, at (0, 10, 0).
			spawn.transform.position = Vector3.up * ShieldRadius;
			WaveManager waveManager = BuildWaves(root, scene, planet);
			session.currentSessionPlanet = planet;
			session.waveManager = waveManager;
			session.playerSpawnPosition = spawn.transform;

			GameObject holder = Ui.Child(root, "CameraHolder");
			GameObject cameraObject = Ui.Child(holder.transform, "Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<Camera>();
			// The camera orbits at four shield radii, 40 units.
			cameraObject.AddComponent<MainCamera>().distance = ShieldRadius * 4f;

			Ui.Child(root, "VictoryElements");
			Ui.Add<ObjectPool>(root, "ObjectPool");
			Ui.Add<ParticlePool>(root, "ParticlePool");
			Ui.Add<DebrisCollectorPool>(root, "DebrisCollectorPool");
			Ui.Add<BonusBoxManager>(root, "BonusBoxManager");
			AddWeaponsAndPools(root);
			AddBonusesAndDefences(root);
		}

		// The planet: its shield sphere, the shield generator and the colony on the surface.
		static Planet BuildPlanet(Transform root)
		{
			GameObject go = Ui.Child(root, "Planet");
			go.AddComponent<SphereCollider>().radius = ShieldRadius;
			go.AddComponent<Stats>().health = 1000f;
			Planet planet = go.AddComponent<Planet>();
			planet.forceField = Ui.Child(go.transform, "ForceField");
			planet.shieldGenerator = Surface<DestroyableObject>(go.transform, "ShieldGenerator", Vector3.down);
			Colony colony = Surface<Colony>(go.transform, "Colony", Vector3.forward);
			planet.colony = colony;
			return planet;
		}

		static T Surface<T>(Transform planet, string name, Vector3 direction) where T : DestroyableObject
		{
			GameObject go = Ui.Child(planet, name);
			go.transform.position = direction * ShieldRadius;
			go.transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);
			// The player's side: the ship's own blast and bolts spare it.
			Stats stats = go.AddComponent<Stats>();
			stats.health = 500f;
			stats.isPlayer = true;
			go.AddComponent<SphereCollider>().radius = 1f;
			T target = go.AddComponent<T>();
			go.AddComponent<CollisionInfo>().targetObject = target;
			return target;
		}

		// The WaveManager with the scene's waves, spawned from four spawn points around the planet.
		static WaveManager BuildWaves(Transform root, string scene, Planet planet)
		{
			string plan = PlanOf(scene);
			// Each Option call strips only a leading prefix, so the later checks and the wave
			// split see the rest. Prefixes combine only in this order, e.g. "kills:timer:".
			bool byKills = Option(ref plan, "kills:");
			bool timer = Option(ref plan, "timer:");
			bool infinite = Option(ref plan, "infinite:");
			// Substring(8) skips "mission_". Campaign scenes 1..10 give tier 0, 11..20 give 1 and
			// 21..30 give 2, and higher numbers stay at 2, e.g. mission_15 gives 14 / 10 = 1.
			// Bonus scenes are tier 0.
			int tier = scene.StartsWith("mission_bonus") ? 0 : Math.Min((int.Parse(scene.Substring(8)) - 1) / 10, 2);

			GameObject go = Ui.Child(root, "WaveManager");
			WaveManager waveManager = go.AddComponent<WaveManager>();
			waveManager.defendBeam = Ui.Child(root, "DefendBeam").transform;
			waveManager.startNextWaveByKillCount = byKills;
			waveManager.winLoseConfig.objectToDefend.Add(planet.colony);
			if (timer)
			{
				waveManager.winLoseConfig.winByKillingAll = false;
				waveManager.winLoseConfig.timerCondition = WaveManager.WinLoseConfig.TimeBased.WIN_BY_TIMER;
				// A timer plan is won by surviving 90 seconds rather than by killing every enemy.
				waveManager.winLoseConfig.survivalTimer = 90f;
			}
			waveManager.infiniteMode.enabled = infinite;
			waveManager.infiniteMode.aiMaxLevel = 2;

			Spawner[] spawners = new Spawner[4];
			Vector3[] directions = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
			for (int i = 0; i < spawners.Length; i++)
			{
				spawners[i] = Ui.Add<Spawner>(go.transform, "SpawnPoint" + (i + 1));
				// The four spawners sit 30 units out along the horizontal axes, turned so their up
				// points away from the planet.
				spawners[i].transform.position = directions[i] * (ShieldRadius + 20f);
				spawners[i].transform.rotation = Quaternion.FromToRotation(Vector3.up, directions[i]);
			}

			// Caches prefabs by kind, so a kind used in several waves or entries is built once per
			// scene.
			Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
			string[] waves = plan.Split('|');
			for (int w = 0; w < waves.Length; w++)
			{
				Wave wave = Ui.Add<Wave>(go.transform, "Wave" + (w + 1));
				// In kill mode the first wave starts at 0 and every later one at 3. Otherwise
				// waves start 20 seconds apart, e.g. the third at 40.
				wave.startSpawningAt = byKills ? (w == 0 ? 0f : 3f) : w * 20f;
				// Bosses fight at the level of their rows (the tower's beam has a Level1 row only).
				wave.aiLevel = waves[w].Contains("Boss_Tower") ? 1 : waves[w].Contains("Boss_") ? 0 : tier;
				wave.aiMaxLevel = 2;
				string[] entries = waves[w].Split(',');
				for (int e = 0; e < entries.Length; e++)
				{
					string[] parts = entries[e].Split('*');
					GameObject prefab;
					if (!prefabs.TryGetValue(parts[0], out prefab))
					{
						// Enemy throws for a kind that EnemyKinds lacks.
						prefab = prefabs[parts[0]] = Enemy(parts[0]);
					}
					Wave.ObjectsToSpawn spawn = new Wave.ObjectsToSpawn();
					spawn.spawn = prefab;
					// The spawner rotates with both wave and entry, e.g. wave 2 (w = 1) puts entry
					// 0 at SpawnPoint2 and entry 1 at SpawnPoint3.
					spawn.spawner = spawners[(w + e) % spawners.Length];
					spawn.squadronFormation = AI.Squadron_Formation.NONE;
					// An entry without "*count" has no parts[1] and throws here.
					spawn.quantity = int.Parse(parts[1]);
					// Entries of a wave are staggered 2 seconds apart, with each unit one second
					// after the previous.
					spawn.timeToSpawn = e * 2f;
					spawn.timeBetweenSpawns = 1f;
					wave.objectsList.Add(spawn);
				}
				waveManager.waves.Add(wave);
			}
			// Infinite mode restarts after as many waves as the plan holds.
			waveManager.infiniteMode.totalWaves = waves.Length;
			return waveManager;
		}

		static bool Option(ref string plan, string option)
		{
			// Leaves plan untouched when the prefix is absent, so the checks can run in any order
			// without losing text.
			if (!plan.StartsWith(option))
			{
				return false;
			}
			plan = plan.Substring(option.Length);
			return true;
		}

		// An enemy prefab of a kind: its class with Stats, Effects and a Rigidbody, a hull holder with the
		// hull (renderer and hit collider); the class reads its EnemyStats row when the wave spawns it.
		public static GameObject Enemy(string kind)
		{
			GameObject go = EngineHost.CreatePrefab(kind);
			go.AddComponent<Stats>();
			go.AddComponent<Effects>();
			go.AddComponent<Rigidbody>();
			// The EnemyKinds factory adds the kind's class to the prefab, so the hull below can
			// point its CollisionInfo at it.
			DestroyableObject enemy = EnemyKinds[kind](go);
			GameObject holder = Part(go, "HullHolder", Vector3.zero);
			GameObject hull = Part(holder, "Hull", Vector3.zero);
			hull.AddComponent<MeshRenderer>();
			// The hull collider is a trigger, and CollisionInfo routes its hits to the enemy
			// component.
			hull.AddComponent<SphereCollider>().isTrigger = true;
			hull.AddComponent<CollisionInfo>().targetObject = enemy;
			AI ai = enemy as AI;
			// Only kinds whose class derives from AI get a name and hull references; the others
			// keep just the collider link.
			if (ai != null)
			{
				ai.shipName = kind;
				ai.shipHullHolder = holder;
				ai.hullGraphics = hull;
			}
			// Dressing runs last, after the hull holder and hull exist.
			DressEnemy(go, kind);
			return go;
		}
	}
}
