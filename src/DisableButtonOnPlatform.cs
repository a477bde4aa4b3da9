/*
 * On each enable, turns off this object's BoxCollider and BoxCollider2D, whichever exist, when the
 * running platform is listed in disableOnPlatforms. Nothing here re-enables them on other
 * platforms.
 */
using UnityEngine;

public class DisableButtonOnPlatform : MonoBehaviour
{
	public RuntimePlatform[] disableOnPlatforms;

	private void OnEnable()
	{
		BoxCollider boxCollider = base.GetComponent<BoxCollider>();
		BoxCollider2D boxCollider2D = base.GetComponent<BoxCollider2D>();
		for (int i = 0; i < this.disableOnPlatforms.Length; i++)
		{
			if (this.disableOnPlatforms[i] == Application.platform)
			{
				if (boxCollider != null)
				{
					boxCollider.enabled = false;
				}
				if (boxCollider2D != null)
				{
					boxCollider2D.enabled = false;
				}
			}
		}
	}
}
