// Stand-in for the GameAnalytics SDK's design events: each event is printed, nothing is sent.
using UnityEngine;

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		Debug.Log("GA design event: " + eventName);
	}
}
