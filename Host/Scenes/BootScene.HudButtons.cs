// The HUD's buttons: the special (press, drag to aim, release to fire), the nuke with its store, and one
// build button per defence slot (drag the defence onto the planet), the three laid out and moved in layout
// editing as one grid.
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		static void AddHudButtons(Transform hud)
		{
			UIButton specialButton = Ui.Button(hud, "Special_btn");
			specialButton.transform.localPosition = new Vector3(0.8f, -0.2f, 0f);
			specialButton.gameObject.AddComponent<Configurable>();
			ShootSpecialButton special = specialButton.gameObject.AddComponent<ShootSpecialButton>();
			special.targetButton = specialButton;
			special.iconSprite = Ui.Sprite(specialButton.transform, "SpecialIcon", "Icon_Special");

			UIButton nukeButton = Ui.Button(hud, "Nuke_btn");
			nukeButton.transform.localPosition = new Vector3(0.8f, 0.2f, 0f);
			nukeButton.gameObject.AddComponent<Configurable>();
			NukemButton nuke = nukeButton.gameObject.AddComponent<NukemButton>();
			nuke.amountLabel = Ui.Label(nukeButton.transform, "NukeCount", "0");
			nuke.background = Ui.Sprite(nukeButton.transform, "NukeCooldown", "NukeFill");
			// The reach of a nuke, meeting what the player's shots meet: NukemButton puts it round the planet and sizes it.
			SphereCollider reach = Ui.Add<SphereCollider>(nukeButton.transform, "NukeReach");
			reach.isTrigger = true;
			reach.gameObject.layer = MissionScene.PlayerShotLayer;
			nuke.triggerCollector = reach.gameObject.AddComponent<TriggerCollector>();
			reach.gameObject.SetActive(false);
			nuke.explosionEffect = MissionScene.PoolEffect("NukeExplosion").GetComponent<ParticlePlayer>();

			// The nuke store, opened by the nuke button with no nukes left; the game waits while it is open.
			GameObject store = Ui.Child(hud.parent, "NukeStore");
			store.AddComponent<UIPanel>();
			BuyNuke buy = NukeOffer(store.transform, "BuyNukes_btn");
			buy.nukesLabel = nuke.amountLabel;
			nuke.nukeStore = store;
			nuke.exitNukeStore = Ui.Button(store.transform, "NukeStoreExit_btn", "ID_BACK").gameObject;
			Shows(nuke.exitNukeStore, store, false);
			store.SetActive(false);

			// The grid's own collider, behind its buttons, takes the drag where a button is off; ConfigurableGrid keeps
			// the grid on screen by its buttons' BoxCollider2D.
			UIGrid grid = Ui.Add<UIGrid>(hud, "BuildDefences");
			grid.transform.localPosition = new Vector3(-0.8f, 0.2f, 0f);
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellHeight = 0.2f;
			grid.gameObject.AddComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 1f);
			for (int slot = 0; slot < 3; slot++)
			{
				UIButton buildButton = Ui.Button(grid.transform, "BuildDefence" + (slot + 1));
				buildButton.gameObject.AddComponent<BoxCollider2D>();
				// Off until a mission fills its slot: before that its ship is unknown.
				buildButton.isEnabled = false;
				BuildDefenceButton build = buildButton.gameObject.AddComponent<BuildDefenceButton>();
				build.slotID = slot;
				build.countLabel = Ui.Label(buildButton.transform, "DefenceCount");
				build.background = Ui.Sprite(buildButton.transform, "DefenceIcon", "Icon_Default");
			}
			grid.gameObject.AddComponent<ConfigurableGrid>();
		}
	}
}
