using UnityEngine;

/// <summary>
/// Processes the PURCHASE_AS_IAP (the ones we pay real money) in game also when there is upgrade available
/// </summary>
public class IAPWindow : WindowBehaviour 
{	
	//the game object back button, so we can determine if we want to close the window or go back to the grid entry screen (for android)
	public GameObject backButton;

	
	/// <summary>
	/// The values start at 0 and follow declaration order.
	/// </summary>
	public enum CATEGORY
	{
		MONEY = 0,
		WEAPONS,
		HULLS,
		SHIELDS,
		DEFENCES
	};

	/// <summary>
	/// When there is no network nothing happens yet; the branch is empty.
	/// </summary>
	void OnEnable()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
	    {
	    }
	}	

	void OnDisable()
	{
		//if the shop window was open and closed, is it back to the IAP screen?
		if(SessionManager.Instance.CurrentSessionState == SessionManager.GameState.Game_MainMenu)
		{
			NGUIManager.singleton.ShowWindow("HangarMenu", true);
		}
	}

	void OnDestroy()
	{

	}
}
