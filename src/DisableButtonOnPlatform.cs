using UnityEngine;

public class DisableButtonOnPlatform : MonoBehaviour
{
	public RuntimePlatform[] disableOnPlatforms;

	/// <summary>
	/// On each enable, turns off both the 3D and 2D collider on listed platforms so input stops
	/// reaching the button.
	/// </summary>
	private void OnEnable()
	{
		BoxCollider component = base.GetComponent<BoxCollider>();
		BoxCollider2D component2 = base.GetComponent<BoxCollider2D>();
		for (int i = 0; i < this.disableOnPlatforms.Length; i++)
		{
			if (this.disableOnPlatforms[i] == Application.platform)
			{
				if (component != null)
				{
					component.enabled = false;
				}
				if (component2 != null)
				{
					component2.enabled = false;
				}
			}
		}
	}
}
