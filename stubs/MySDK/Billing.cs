// Stand-in for the MySDK billing SDK's MySDKCaller.Billing: purchases answer unpaid (the purchase check stays in force).
using UnityEngine;

namespace MySDKCaller
{
	public class Billing
	{
		public static Billing Instance { get; } = new Billing();

		// Host-facing: true once InitializeApp has run.
		public bool AppInitialized { get; private set; }

		// Host-facing, for tests only: when true, DoBilling answers paid. Nothing else sets it.
		public bool AnswerPaid { get; set; }

		public void InitializeApp()
		{
			AppInitialized = true;
		}

		// Answers at once, by SendMessage to the active object of that name, with the result text
		// that MySDK.MySDKBillingResult parses.
		public void DoBilling(string productId, string gameObjectName, string callbackMethod)
		{
			int code = AnswerPaid ? MySDK.MySDKBillingResult.BILLING_RESULT_SUCCESS : MySDK.MySDKBillingResult.BILLING_RESULT_FAILED;
			Debug.Log("Billing: " + productId + (AnswerPaid ? " paid" : " not paid"));
			Callback(gameObjectName, callbackMethod, "{\"ResultCode\":" + code + ",\"BillingIndex\":\"" + productId + "\"}");
		}

		// Asks whether to leave the game; the player here always confirms ("1").
		public void Exit(string gameObjectName, string callbackMethod)
		{
			Debug.Log("Billing: exit the game? confirmed");
			Callback(gameObjectName, callbackMethod, "1");
		}

		private static void Callback(string gameObjectName, string callbackMethod, string result)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go == null)
			{
				Debug.Log("Billing: no active object named " + gameObjectName + " for " + callbackMethod);
				return;
			}
			go.SendMessage(callbackMethod, result);
		}
	}
}
