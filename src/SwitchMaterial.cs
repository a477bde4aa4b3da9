/*
 * Swaps a material on this object's MeshRenderer, picked from materialsList by index or name;
 * switchElement picks the slot on multi-material renderers.
 */
using UnityEngine;

public class SwitchMaterial : MonoBehaviour {
	public Material[] materialsList;
	public int switchElement = 0;
	
	public void ChangeMaterialTo(int id) { 
		if (materialsList != null && id < materialsList.Length) {
			ChangeMaterial(materialsList[id]);
		}
	}
	
	/// <summary>
	/// Applies every material with a matching name in turn, so the last match wins.
	/// </summary>
	public void ChangeMaterialTo(string nameID) {
		foreach (Material m in materialsList) {
			if (m.name == nameID) {
				ChangeMaterial(m);
			}
		}
	}
	
	void ChangeMaterial(Material toMaterial) {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		if (mr != null) {
			if (!mr.enabled) {
				mr.enabled = true;
			}
			// A single-material renderer, or a switchElement past the last slot, gets its main
			// material replaced instead.
			if (mr.materials.Length > 1 && switchElement < mr.materials.Length) {
				Material[] m = new Material[mr.materials.Length];
				m = mr.materials;
				m[switchElement] = toMaterial;
				mr.materials = m;
			}
			else {
				mr.material = toMaterial;
			}
		}
	}
}
