// A mission's bonus boxes (BonusBoxManager's pools), the special weapons they give, the debris that killed
// enemies scatter, the special collectable, the colony's ground, and what the defences need in the field.
using UnityEngine;

namespace Host.Scenes
{
	public static partial class MissionScene
	{
		static void AddBonusesAndDefences(Transform root)
		{
			SpecialWeapon bomb = SpecialBomb<SpecialBomb>("SpecialBomb", 100f);
			SpecialWeapon emp = SpecialBomb<SpecialEmp>("SpecialEmp", 0f);
			SpecialWeapon decoy = SpecialDecoy();

			BonusBoxManager boxes = root.GetComponentInChildren<BonusBoxManager>();
			boxes.lifeBonusBox = Box<LifeBonusBox>("LifeBox");
			boxes.multiplierBonusBox = Box<MultiplierBonusBox>("MultiplierBox");
			boxes.healthBonusBox = Box<HealthBonusBox>("HealthBox");
			boxes.moneyBoxes.Add(Money(MoneyBonusBox.Size.TINY, 1, 3));
			boxes.moneyBoxes.Add(Money(MoneyBonusBox.Size.SMALL, 3, 6));
			boxes.moneyBoxes.Add(Money(MoneyBonusBox.Size.MEDIUM, 6, 12));
			boxes.moneyBoxes.Add(Money(MoneyBonusBox.Size.HIGH, 12, 25));
			boxes.moneyPoolSize = new int[] { 10, 20, 30, 20 };
			ScoreBonusBox score = Box<ScoreBonusBox>("ScoreBox");
			score.minValue = 100;
			score.maxValue = 500;
			DecoyBonusBox decoyBox = Box<DecoyBonusBox>("DecoyBox");
			decoyBox.decoyPrefab = decoy.gameObject;
			BonusBox upgrade = Box<WeaponUpgradeBox>("WeaponUpgradeBox"), ammo = Box<AmmoBonusBox>("AmmoBox"), empBox = Box<EMPBonusBox>("EMPBox");
			BonusBox bombSpecial = SpecialBox(bomb), empSpecial = SpecialBox(emp), decoySpecial = SpecialBox(decoy);
			// The pools hand out every kind by its prefab name: the life, multiplier and health boxes too.
			boxes.specialBonusBoxes = new BonusBox[]
			{
				boxes.lifeBonusBox, boxes.multiplierBonusBox, boxes.healthBonusBox, score, upgrade, decoyBox, bombSpecial, empSpecial, decoySpecial, ammo, empBox,
			};

			// Debris: a roll of 0..99 picks the last entry at or below it, so below 40 a piece drops nothing.
			float[] chances = { 0f, 40f, 55f, 65f, 72f, 79f, 86f, 91f, 95f };
			BonusBox[] drops = { null, score, ammo, bombSpecial, empSpecial, decoySpecial, upgrade, decoyBox, empBox };
			Debris.Collactable[] list = new Debris.Collactable[chances.Length];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = new Debris.Collactable();
				list[i].bonusBox = drops[i];
				list[i].probability = chances[i];
			}
			GameObject debris = DebrisCollector(list);
			DebrisCollectorPool pool = root.GetComponentInChildren<DebrisCollectorPool>();
			pool.collectorPrefabs.Add(debris.GetComponent<DebrisCollector>());
			pool.bufferSize = new int[] { 10 };
			Ui.Add<Rigidbody>(root, "DebrisController").gameObject.AddComponent<DebrisController>();
			foreach (Wave wave in root.GetComponentInChildren<WaveManager>().waves)
			{
				foreach (Wave.ObjectsToSpawn spawn in wave.objectsList)
				{
					AI ai = spawn.spawn.GetComponent<AI>();
					if (ai != null && ai.debrisPrefab == null)
					{
						ai.debrisPrefab = debris;
					}
				}
			}

			AddCollactable(root);
			AddGround(root.GetComponentInChildren<Planet>());
			FitDefences();
		}

		// A box: a trigger the ship flies into, its graphics, and a time to be picked up in.
		static T Box<T>(string name) where T : BonusBox
		{
			GameObject go = EngineHost.CreatePrefab(name);
			go.AddComponent<BoxCollider>().isTrigger = true;
			T box = go.AddComponent<T>();
			box.graphicsHolder = Graphics(go);
			box.timer.enable = true;
			box.timer.timeToPickUp = 20f;
			return box;
		}

		static MoneyBonusBox Money(MoneyBonusBox.Size size, int min, int max)
		{
			MoneyBonusBox box = Box<MoneyBonusBox>("MoneyBox_" + size);
			box.size = size;
			box.minValue = min;
			box.maxValue = max;
			return box;
		}

		static SpecialBonusBox SpecialBox(SpecialWeapon special)
		{
			SpecialBonusBox box = Box<SpecialBonusBox>(special.name + "Box");
			box.specialWeaponObject = special;
			return box;
		}

		// An effect that plays when switched on and goes once played.
		static GameObject OnceEffect(string name)
		{
			GameObject go = PoolEffect(name);
			go.AddComponent<DestroyParticleAfterPlay>();
			return go;
		}

		static T Special<T>(string name) where T : SpecialWeapon
		{
			GameObject go = EngineHost.CreatePrefab(name);
			go.AddComponent<Stats>().isPlayer = true;
			T special = go.AddComponent<T>();
			special.timeToActivate = 1.5f;
			return special;
		}

		// The bomb blinks, then damages what is in reach; the EMP stuns the ships there instead.
		static SpecialWeapon SpecialBomb<T>(string name, float damage) where T : SpecialBomb
		{
			T bomb = Special<T>(name);
			bomb.bombGraphics = EngineHost.CreatePrefab("BombGraphics", bomb.transform).AddComponent<MeshRenderer>();
			bomb.explosionEffect = OnceEffect(name + "Explosion");
			bomb.triggerCollector = Collector(bomb.gameObject, "Reach", 3f, PlayerShotLayer);
			bomb.damage = damage;
			bomb.peepSoundID = "Bomb_Peep";
			bomb.explosionSoundID = "Explosion_Bomb";
			return bomb;
		}

		// The decoy: a copy of the ship that flies over the shield and draws the enemies that come near.
		static SpecialWeapon SpecialDecoy()
		{
			SpecialDecoy special = Special<SpecialDecoy>("SpecialDecoy");
			special.activateSoundID = "Decoy";
			GameObject go = special.gameObject;
			Decoy decoy = go.AddComponent<Decoy>();
			go.GetComponent<Stats>().speed = 2f;
			decoy.shipHullHolder = EngineHost.CreatePrefab("HullHolder", go.transform);
			decoy.hullGraphics = EngineHost.CreatePrefab("Hull", decoy.shipHullHolder.transform);
			decoy.hullGraphics.AddComponent<MeshRenderer>();
			decoy.topParticleSystem = EngineHost.CreatePrefab("Top", decoy.hullGraphics.transform).AddComponent<ParticleSystemRenderer>();
			decoy.bottomParticleSystem = EngineHost.CreatePrefab("Bottom", decoy.hullGraphics.transform).AddComponent<ParticleSystemRenderer>();
			decoy.closestTargetsCollector = Collector(go, "Reach", 12f, PlayerShotLayer);
			decoy.particleOnDestory = OnceEffect("DecoyGone");
			return special;
		}

		// Four pieces, each shot down for hit score and perhaps a box, on the debris layer: pieces born at one spot
		// must not strike each other (the layer matrix keeps them apart).
		static GameObject DebrisCollector(Debris.Collactable[] drops)
		{
			GameObject go = EngineHost.CreatePrefab("Debris");
			go.AddComponent<DebrisCollector>();
			for (int i = 0; i < 4; i++)
			{
				GameObject piece = EngineHost.CreatePrefab("DebrisPiece" + (i + 1), go.transform);
				Stats stats = piece.AddComponent<Stats>();
				stats.health = 10f;
				stats.score = 10;
				stats.speed = 1f;
				stats.rotationSpeed = 30f;
				piece.AddComponent<Effects>().explosionSoundID = "Explosion";
				piece.AddComponent<Rigidbody>();
				piece.AddComponent<SphereCollider>().radius = 0.3f;
				piece.layer = DebrisLayer;
				Debris debris = piece.AddComponent<Debris>();
				piece.AddComponent<CollisionInfo>().targetObject = debris;
				debris.debrisGraphics = Graphics(piece);
				debris.collactables.enable = true;
				debris.collactables.probabilityList = drops;
			}
			return go;
		}

		// A shootable thing circling the planet over the shield; shot down it drops a multiplier box.
		static void AddCollactable(Transform root)
		{
			GameObject go = Ui.Child(root, "SpecialCollactable");
			go.transform.position = Vector3.back * ShieldRadius;
			// As hard as its health: a nuke's blow (its max health) brings it down.
			go.AddComponent<Stats>().SetHealth(35f);
			go.AddComponent<SphereCollider>().isTrigger = true;
			go.layer = EnemyHitLayer;
			SpecialCollactable collactable = go.AddComponent<SpecialCollactable>();
			collactable.collactableType = SpecialCollactable.TYPE.MULTIPLIER;
			collactable.graphicsObject = Ui.Add<MeshRenderer>(go.transform, "Graphics").gameObject;
			collactable.explosionParticle = OnceEffect("CollactableExplosion");
			collactable.explosionSoundID = "Explosion";
			go.AddComponent<CollisionInfo>().targetObject = collactable;
		}

		// The planet's ground (layer 10, tagged "Ground") under the shield: the colony and the shield generator
		// hover one unit over it, on the shield, are the defences that enemies seek, and take their shots.
		static void AddGround(Planet planet)
		{
			GameObject ground = Ui.Child(planet.transform, "Ground");
			ground.tag = "Ground";
			ground.layer = 10;
			ground.AddComponent<SphereCollider>().radius = ShieldRadius - 1f;
			foreach (DestroyableObject building in new DestroyableObject[] { planet.colony, planet.shieldGenerator })
			{
				building.gameObject.layer = PlayerHitLayer;
				building.gameObject.AddComponent<HoverOverSurface>();
				building.gameObject.AddComponent<AddToBuildable>();
			}
		}

		// What the defence prefabs need in the field: they are the player's, their guns' turn and reach, and the mine's
		// arming clip ending with its StopAnimation event.
		static void FitDefences()
		{
			foreach (string name in new string[] { "Cannon_Turret", "Grenade_Turret", "Missile_Turret", "Railgun_Turret", "Minigun_Turret", "Mine", "RecruitTank" })
			{
				GameObject prefab = (GameObject)Resources.Load("Items/Defences/" + name);
				Stats stats = prefab.GetComponent<Stats>();
				stats.isPlayer = true;
				// Guns turn this fast and fire at what is nearer than the range, over the shield.
				stats.rotationSpeed = 90f;
				stats.attackRange = 6f;
				Mine mine = prefab.GetComponent<Mine>();
				if (mine != null && prefab.GetComponent<ClipEndEvent>() == null)
				{
					ClipEnd(prefab, mine.animationComponent, "Mine_arm", "StopAnimation");
				}
			}
		}

		// Stands in for an animation event at the end of a clip: sends its message when the clip stops playing.
		sealed class ClipEndEvent : MonoBehaviour
		{
			public Animation clipOwner;
			public string clip;
			public string message;
			bool playing;

			void Update()
			{
				bool now = clipOwner.IsPlaying(clip);
				if (playing && !now)
				{
					gameObject.SendMessage(message);
				}
				playing = now;
			}
		}
	}
}
