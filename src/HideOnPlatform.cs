/*
 * On each enable, deactivates its own object when the running platform is listed in
 * hideOnPlatforms.
 */
using UnityEngine;

public class HideOnPlatform : MonoBehaviour
{
	public RuntimePlatform[] hideOnPlatforms;

	private void OnEnable()
	{
		for (int i = 0; i < this.hideOnPlatforms.Length; i++)
		{
			if (this.hideOnPlatforms[i] == Application.platform)
			{
				base.gameObject.SetActive(false);
			}
		}
	}
}
