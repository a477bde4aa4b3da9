using UnityEngine;

/// <summary>
/// Empty behaviour; Start does nothing.
/// </summary>
public class TestTransformSpeed : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
}
