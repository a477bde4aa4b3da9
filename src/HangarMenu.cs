/*
 * Hangar window that, each time it is enabled, shows the player's IGC and space buck balances and,
 * when a player ship exists, its nuke count. It then turns off NGUI multi-touch once a UI camera
 * exists. Escape returns the main menu camera to its initial screen unless TutorialIsOn has
 * flagged a tutorial.
 */
using UnityEngine;
using System.Collections;

public class HangarMenu : WindowBehaviour 
{

	public UILabel igcLabel;
	public UILabel bucksLabel;
	public UILabel nukesLabel;
	private bool isTutorialOn;

	void OnEnable()
	{
		igcLabel.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank.ToString();
		bucksLabel.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank.ToString();
		if(nukesLabel != null && SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null)
		{
			nukesLabel.text = SessionManager.Instance.PlayerShip.nukeCount.ToString();
		}	
			StartCoroutine(WaitForUICamera());
	}

	void Update()
	{
		if(isTutorialOn == false && Input.GetKeyDown(KeyCode.Escape) && Input.GetKey(KeyCode.Escape) && MainMenuCamera.Instance != null)
		{
			MainMenuCamera.Instance.GoToInitialScreen();
		}
	}
		IEnumerator WaitForUICamera()
		{
			while (UICamera.current == null)
			{
				yield return null;
			}
			UICamera.current.allowMultiTouch = false;
		}

	public void TutorialIsOn(bool isOn)
	{
		Debug.Log("Tutorials Are On: " + isOn);
		isTutorialOn = isOn;
	}
}
