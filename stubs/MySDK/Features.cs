// Stand-in for the MySDK SDK's MySDKCaller.Features: a toast message is printed.
using UnityEngine;

namespace MySDKCaller
{
	public class Features
	{
		private static Features instance;

		public static Features Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Features();
				}
				return instance;
			}
		}

		public void ShowToastMessage(string msg)
		{
			Debug.Log("Toast: " + msg);
		}
	}
}
