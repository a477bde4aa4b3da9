/*
 * Declares a component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class AudioInfo : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
