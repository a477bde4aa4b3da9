/*
 * Every frame, writes the stat chosen by statsToCheck into label as text: nukes from the player
 * ship, and medals, IGC and bucks from ProgressManager.
 */
using UnityEngine;

public class UIStatsIcon : MonoBehaviour {
	
	public enum Stats {
		NUKES,
		BUCKS,
		IGC,
		MEDALS
	}
	public UILabel label;
	public Stats statsToCheck;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Leaves the label untouched until a session and a player ship exist.
		if (SessionManager.Instance == null) return;
		if (SessionManager.Instance.PlayerShip == null) return;
		
		PlayerShip ps = SessionManager.Instance.PlayerShip;
		
		switch (statsToCheck) {
		case Stats.NUKES:
			label.text = ps.nukeCount.ToString();
			break;
		case Stats.MEDALS:
			// The medal count shown here comes from GetCurrentStarCount.
			label.text = ProgressManager.singleton.GetCurrentStarCount().ToString();
			break;
		case Stats.IGC:
			label.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank.ToString();
			break;
		case Stats.BUCKS:
			label.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank.ToString();
			break;
		default:
			break;
		}
	}
}
