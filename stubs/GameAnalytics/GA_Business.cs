// Stand-in for the GameAnalytics SDK's business (purchase) events: each event is printed, nothing is sent.
using UnityEngine;

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		Debug.Log("GA business event: " + eventName + " " + amount + " " + currency);
	}
}
