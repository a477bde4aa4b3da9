using UnityEngine;

public class MapBackButton : MonoBehaviour 
{
	private void OnClick()
	{	
		// Close this window and turn back to the menus if done from the main menu
		if (SessionManager.Instance.CurrentSessionState == (SessionManager.GameState.Game_MainMenu))
		{
			NGUIManager.singleton.ShowWindow("HangarMenu", true);
		}
			

	}
}
