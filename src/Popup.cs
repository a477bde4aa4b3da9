using UnityEngine;

/// <summary>
/// Message box that is shown by activating it after its text is set; a tap on it closes it.
/// </summary>
public class Popup : MonoBehaviour
{
	public UILabel textLabel;

	void OnClick()
	{
		gameObject.SetActive(false);
	}
}
