// Stand-in for the MySDK SDK's MySDKCaller.Features: a toast message is printed.
using UnityEngine;

namespace MySDKCaller
{
	public class Features
	{
		public static Features Instance { get; } = new Features();

		public void ShowToastMessage(string msg)
		{
			Debug.Log("Toast: " + msg);
		}
	}
}
