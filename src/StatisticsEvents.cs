using UnityEngine;

/// <summary>
/// Analytics of the player's gear: each fitted part is sent as a design event under the given event
/// name, e.g. "Player Died:Mission1:Wave_3:Hull:Hull_01".
/// </summary>
public static class StatisticsEvents
{
	public static void SendPlayerGear(string designName)
	{
		PlayerShip player = SessionManager.Instance.PlayerShip;
		SendPart(designName, "Hull", player.shipHull);
		SendPart(designName, "MainWeapon", player.mainWeapon);
		SendPart(designName, "Armor", player.armor);
		SendPart(designName, "Engine", player.engine);
		foreach (GameObject buildable in player.buildables)
		{
			SendPart(designName, "Defence", buildable);
		}
	}

	private static void SendPart(string designName, string slot, Object part)
	{
		// Empty slots send nothing.
		if (part != null)
		{
			GA.API.Design.NewEvent(designName + ":" + slot + ":" + part.name);
		}
	}
}
