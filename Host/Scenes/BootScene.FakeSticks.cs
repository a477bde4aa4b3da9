using UnityEngine;
namespace Host.Scenes
{
	public static partial class BootScene
	{
		static partial void AddHudControls(Transform hud)
		{
			MoveStick move = Ui.Add<MoveStick>(hud, "MoveStick");
			move.gameObject.AddComponent<BoxCollider>();
			move.transform.localPosition = new Vector3(-0.8f, -0.6f, 0f);
			move.background = Ui.Sprite(move.transform, "MoveBackground");
			move.indicator = Ui.Sprite(move.transform, "MoveIndicator");
			ShootStick shoot = Ui.Add<ShootStick>(hud, "ShootStick");
			shoot.background = Ui.Child(shoot.transform, "ShootBackground").transform;
			shoot.indicator = Ui.Child(shoot.transform, "ShootIndicator").transform;
		}
	}
}
