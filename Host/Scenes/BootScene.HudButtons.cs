// The HUD's buttons: the special (press, drag to aim, release to fire), the nuke with its store, and one
// build button per defence slot (drag the defence onto the planet).
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		static void AddHudButtons(Transform hud)
		{
			UIButton specialButton = Ui.Button(hud, "Special_btn");
			specialButton.transform.localPosition = new Vector3(0.8f, -0.2f, 0f);
			ShootSpecialButton special = specialButton.gameObject.AddComponent<ShootSpecialButton>();
			special.targetButton = specialButton;
			special.iconSprite = Ui.Sprite(specialButton.transform, "SpecialIcon", "Icon_Special");

			UIButton nukeButton = Ui.Button(hud, "Nuke_btn");
			nukeButton.transform.localPosition = new Vector3(0.8f, 0.2f, 0f);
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

			for (int slot = 0; slot < 3; slot++)
			{
				UIButton buildButton = Ui.Button(hud, "BuildDefence" + (slot + 1));
				buildButton.transform.localPosition = new Vector3(-0.8f, -0.2f + 0.2f * slot, 0f);
				BuildDefenceButton build = buildButton.gameObject.AddComponent<BuildDefenceButton>();
				build.slotID = slot;
				build.countLabel = Ui.Label(buildButton.transform, "DefenceCount");
				build.background = Ui.Sprite(buildButton.transform, "DefenceIcon", "Icon_Default");
			}
		}
	}
}
