using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Empty behaviour: Start, Update and dealloc do nothing.
/// </summary>
public class Demo : MonoBehaviour
{
		// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void dealloc() {
	}
}
