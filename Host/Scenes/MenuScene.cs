// Scene 1, "Menu": the hangar with MainMenuCamera, what it looks at, and where the ship is shown.
using UnityEngine;

namespace Host.Scenes
{
	public static class MenuScene
	{
		public static void Build()
		{
			Transform root = new GameObject("Hangar").transform;
			// The player ship (kept from the boot) is put here by PlayerShip.OnStart.
			Transform spawn = Ui.Child(root, "PlayerSpawnPosition").transform;
			SessionManager session = Ui.Add<SessionManager>(root, "SessionManager");
			session.startingState = SessionManager.GameState.Game_MainMenu;
			session.playerSpawnPosition = spawn;

			GameObject cameraObject = Ui.Child(null, "MainMenuCamera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.position = new Vector3(0f, 3f, -12f);
			cameraObject.AddComponent<Camera>();
			cameraObject.AddComponent<Animation>().SetClipLength("GoToHangar", 2f);
			MainMenuCamera menuCamera = cameraObject.AddComponent<MainMenuCamera>();
			menuCamera.pointConfigs = new MainMenuCamera.Config[]
			{
				View(root, MainMenuCamera.TargetPoint.HULL, new Vector3(0f, 0.3f, 0f)),
				View(root, MainMenuCamera.TargetPoint.SHIELDS, new Vector3(0f, 0.5f, 0f)),
				View(root, MainMenuCamera.TargetPoint.ENGINE, new Vector3(0f, 0f, -1f)),
				View(root, MainMenuCamera.TargetPoint.WEAPON, new Vector3(0f, 0.5f, 1f)),
				View(root, MainMenuCamera.TargetPoint.DEFENCES, new Vector3(3f, 0f, 0f))
			};
		}

		// A camera point: the part's pivot in the hangar and the camera's offset from it.
		static MainMenuCamera.Config View(Transform root, MainMenuCamera.TargetPoint point, Vector3 position)
		{
			MainMenuCamera.Config config = new MainMenuCamera.Config();
			config.point = point;
			config.targetTransform = Ui.Child(root, point + "View").transform;
			config.targetTransform.position = position;
			config.offset = new Vector3(0f, 1.5f, -4f);
			config.lookAtOffset = Vector3.zero;
			return config;
		}
	}
}
