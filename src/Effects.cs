using UnityEngine;

/// <summary>
/// Per-object effect prefabs and sound IDs. OnDie plays dieEffect through the particle pool.
/// </summary>
public class Effects : MonoBehaviour {
	
	public GameObject dieEffect;
	public GameObject respawnEffect;
	public GameObject landingEffect;
	
	public string explosionSoundID;
	public string respawnSoundID;
	
	void Start () {
	
	}
}
