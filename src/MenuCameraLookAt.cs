/*
 * When the object receives an OnClick message, it points the main menu camera at the inspector-set
 * lookAt target.
 */
using UnityEngine;

public class MenuCameraLookAt : MonoBehaviour
{
	public MainMenuCamera.TargetPoint lookAt;

	private void OnClick()
	{
		MainMenuCamera.Instance.SetTargetPoint(lookAt);
	}
}
