// Stand-in for the MySDK SDK's MySDK.MySDKBillingResult: parses ResultCode and BillingIndex from a billing result text.
using System.Text.RegularExpressions;

namespace MySDK
{
	public class MySDKBillingResult
	{
		public const int BILLING_RESULT_SUCCESS = 0;
		public const int BILLING_RESULT_CANCELLED = 1;
		public const int BILLING_RESULT_FAILED = 2;
		public const int BILLING_RESULT_NONE = 3;

		public int ResultCode = BILLING_RESULT_NONE;
		public string BillingIndex = string.Empty;

		public MySDKBillingResult(string json)
		{
			Match code = Regex.Match(json, "\"ResultCode\"\\s*:\\s*(-?\\d+)");
			if (code.Success)
			{
				ResultCode = int.Parse(code.Groups[1].Value);
			}
			Match index = Regex.Match(json, "\"BillingIndex\"\\s*:\\s*\"([^\"]*)\"");
			if (index.Success)
			{
				BillingIndex = index.Groups[1].Value;
			}
		}
	}
}
