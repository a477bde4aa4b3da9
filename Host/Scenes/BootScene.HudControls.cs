// The HUD's sticks: the move stick flies the ship, the shoot stick fires the main weapon the way it points; and
// what the ship needs to fight.
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		// A finger this many pixels from a stick's centre gives full speed or full aim.
		const float StickReach = 100f;

		static void AddHudControls(Transform hud)
		{
			MoveStick move = Ui.Add<MoveStick>(hud, "MoveStick");
			move.gameObject.AddComponent<BoxCollider>();
			move.transform.localPosition = new Vector3(-0.8f, -0.6f, 0f);
			move.background = Ui.Sprite(move.transform, "MoveBackground", "StickBackground");
			move.indicator = Ui.Sprite(move.transform, "MoveIndicator", "StickIndicator");
			move.maxDistance = StickReach;

			ShootStick shoot = Ui.Add<ShootStick>(hud, "ShootStick");
			shoot.gameObject.AddComponent<BoxCollider>();
			shoot.transform.localPosition = new Vector3(0.8f, -0.6f, 0f);
			shoot.background = Ui.Sprite(shoot.transform, "ShootBackground", "StickBackground").transform;
			shoot.indicator = Ui.Sprite(shoot.transform, "ShootIndicator", "StickIndicator").transform;
			shoot.maxDistance = StickReach;
			AddHudButtons(hud);
		}

		// The hull holder takes the hits (it is hidden while the ship is dead); the collector holds what the blast of
		// its explosion reaches.
		static void AddPlayerCombat(PlayerShip ship)
		{
			SphereCollider hit = ship.shipHullHolder.AddComponent<SphereCollider>();
			hit.isTrigger = true;
			hit.radius = MissionScene.PlayerHitRadius;
			hit.gameObject.layer = MissionScene.PlayerHitLayer;
			ship.shipHullHolder.AddComponent<CollisionInfo>().targetObject = ship;
			SphereCollider reach = EngineHost.CreatePrefab("BlastReach", ship.transform).AddComponent<SphereCollider>();
			reach.isTrigger = true;
			reach.radius = 3f;
			ship.closestTargetsCollector = reach.gameObject.AddComponent<TriggerCollector>();
			ship.GetComponent<Effects>().dieEffect = MissionScene.PoolEffect("Explosion");
		}
	}
}
