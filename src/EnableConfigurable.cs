/*
 * When clicked, sets isConfigOn to enableConfig on every non-null Configurable in the list.
 */
using UnityEngine;

public class EnableConfigurable : MonoBehaviour {
	public bool enableConfig;
	public Configurable[] configurables;

	void OnClick(){
		foreach (var conf in configurables) {
			if(conf!=null)
			conf.isConfigOn = enableConfig;
		}
	}
}
