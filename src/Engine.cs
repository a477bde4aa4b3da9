/*
 * Applies engine upgrade values to speed and inertia and spawns the current level's thruster
 * object as a child. Start looks up UpgradeInfo and creates a sound pool primed with the current
 * level's explosion sound, so explosionSoundIDPerLevel needs an entry at that index. StartThruster
 * replaces any earlier thruster, and GetSpeed returns the value StartThruster computed, which
 * stays zero until it runs.
 */
using UnityEngine;

[RequireComponent(typeof(UpgradeInfo))]
public class Engine : MonoBehaviour {
	public float speed = 2.0f;
	public float inertia = 1.0f;
	public string[] explosionSoundIDPerLevel;
	public GameObject[] explosionParticlePerLevel;

	private float currentSpeed;
	private GameObject currentThruster;
	private UpgradeInfo upgradeInfo;
	
	private GameObject explosionObject;
	private SoundPool explosionSoundPool;
	private ParticleSystem explosionParticle;

	void Awake() {

	}

	void Start () {

		if(upgradeInfo == null) 
			upgradeInfo = GetComponent <UpgradeInfo>();

		GameObject poolObject = new GameObject("Engine Pool");
		explosionSoundPool = poolObject.AddComponent<SoundPool>();
		explosionSoundPool.FillUpCache(explosionSoundIDPerLevel[upgradeInfo.currentLevel], 1);
		if(explosionObject)
			Destroy (explosionObject);
	}

	public float GetSpeed() {
		return currentSpeed;
	}

	public void StartThruster() {
		if(currentThruster != null) {
			Destroy(currentThruster.gameObject);
		}

		if(upgradeInfo) {
			UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
			if(upgrade != null) {
				foreach (UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values){
					if(value.valueName.CompareTo("Speed") == 0) {
						// Speed is the base plus the upgrade bonus, while Inertia replaces the
						// field outright; for example, speed 2 with a bonus of 1.5 gives 3.5.
						currentSpeed = speed + value.upgradeValue;
					} else if(value.valueName.CompareTo("Inertia") == 0) {
						inertia = value.upgradeValue;
					}

				}
				if(upgrade.upgradeObject != null) {
					currentThruster = (GameObject)Instantiate(upgrade.upgradeObject, this.transform.position, Quaternion.identity);
					currentThruster.transform.parent = this.transform;
				}

			}
		}
	}

	void OnEnable() {
		if(explosionParticle) {
			explosionParticle.transform.parent = this.transform;
			explosionParticle.transform.localPosition = Vector3.zero;
			explosionParticle.transform.localRotation = Quaternion.identity;
		}
	}

	public void DoExplosion() {
		if(explosionParticle != null) {
			// Detaching the particle keeps the explosion in world space, apart from the engine;
			// OnEnable reparents it at the local origin.
			explosionParticle.transform.parent = null;
			explosionParticle.Play();
		}
	}
}
