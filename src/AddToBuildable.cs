/*
 * Polls each frame until the session manager exists, then registers this DestroyableObject as a
 * defence target.
 */
using UnityEngine;
using System.Collections;

public class AddToBuildable : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () 
	{
		while(SessionManager.Instance == null)
		{
			yield return null;
		}
		SessionManager.Instance.AddDefenceTarget(GetComponent<DestroyableObject>());
	}

}
