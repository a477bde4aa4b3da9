// The HUD's sticks: the move stick flies the ship, the shoot stick fires the main weapon the way it points.
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		// A finger this many pixels from a stick's centre gives full speed or full aim.
		const float StickReach = 100f;

		static partial void AddHudControls(Transform hud)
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

		// Later helpers: the special, nuke and build buttons of the HUD.
		static partial void AddHudButtons(Transform hud);
	}
}
