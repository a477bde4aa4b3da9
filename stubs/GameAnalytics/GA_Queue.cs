// Stand-in for the GameAnalytics SDK's event queue: events are printed as they come, so there is nothing to submit.
using UnityEngine;

public static class GA_Queue
{
	public static void ForceSubmit()
	{
		Debug.Log("GA submit: nothing is sent");
	}
}
