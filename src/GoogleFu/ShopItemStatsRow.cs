/*
 * Turns one row of text values into typed shop item stats and gives them back as text, either one
 * column by name or all columns together. The constructor parses eight float columns with the
 * invariant culture and one int column with the current culture, and it keeps the currency text as
 * given. A value that fails to parse is logged, and its field keeps its default of zero.
 * GetStringData and ToString read the same ten fields and format numbers with the current culture.
 */
using System.Globalization;

namespace GoogleFu {
	/// <summary>
	/// System.Serializable lets Unity serialize the public fields of this class when it is used in
	/// a serialized field.
	/// </summary>
	[System.Serializable] public class ShopItemStatsRow {
		public float _DMG;
		public float _RPM;
		public float _ROTATION;
		public float _HEALTH;
		public float _SPEED;
		public float _INERTIA;
		public float _DAMAGERANGE;
		public float _RANGE;
		public string _CURRENCY;
		public int _PRIZE;
		
		// Constructor:
		public ShopItemStatsRow(string __DMG, string __RPM, string __ROTATION, string __HEALTH, string __SPEED, string __INERTIA, string __DAMAGERANGE, string __RANGE, string __CURRENCY, string __PRIZE) {
			// The sheet writes numbers with a dot as the decimal separator, whatever the machine's culture.
			float __DMGFloatResult;
			// NumberStyles.Float allows surrounding white space, a sign, a decimal point and an
			// exponent, and AllowThousands adds comma group separators. So " 1,250.5 " parses to
			// 1250.5 and "1.5e3" parses to 1500, while "" or "abc" fail and leave _DMG at 0.
			if (float.TryParse(__DMG, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __DMGFloatResult))
			{
				this._DMG = __DMGFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert DMG string: " + __DMG + " to float");
			}
			float __RPMFloatResult;
			if (float.TryParse(__RPM, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __RPMFloatResult))
			{
				this._RPM = __RPMFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert RPM string: " + __RPM + " to float");
			}
			float __ROTATIONFloatResult;
			if (float.TryParse(__ROTATION, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __ROTATIONFloatResult))
			{
				this._ROTATION = __ROTATIONFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert ROTATION string: " + __ROTATION + " to float");
			}
			float __HEALTHFloatResult;
			if (float.TryParse(__HEALTH, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __HEALTHFloatResult))
			{
				this._HEALTH = __HEALTHFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert HEALTH string: " + __HEALTH + " to float");
			}
			float __SPEEDFloatResult;
			if (float.TryParse(__SPEED, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __SPEEDFloatResult))
			{
				this._SPEED = __SPEEDFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert SPEED string: " + __SPEED + " to float");
			}
			float __INERTIAFloatResult;
			if (float.TryParse(__INERTIA, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __INERTIAFloatResult))
			{
				this._INERTIA = __INERTIAFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert INERTIA string: " + __INERTIA + " to float");
			}
			float __DAMAGERANGEFloatResult;
			if (float.TryParse(__DAMAGERANGE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __DAMAGERANGEFloatResult))
			{
				this._DAMAGERANGE = __DAMAGERANGEFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert DAMAGERANGE string: " + __DAMAGERANGE + " to float");
			}
			float __RANGEFloatResult;
			if (float.TryParse(__RANGE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __RANGEFloatResult))
			{
				this._RANGE = __RANGEFloatResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert RANGE string: " + __RANGE + " to float");
			}
			// Stored unchanged, with no parsing or check.
			this._CURRENCY = __CURRENCY;
			int __PRIZEIntResult;
			// Unlike the float columns, this uses the current culture and the default integer
			// style. "1500" parses, while "1,500" or "12.5" fail, are logged, and leave _PRIZE at
			// 0.
			if (int.TryParse(__PRIZE, out __PRIZEIntResult))
			{
				this._PRIZE = __PRIZEIntResult;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert PRIZE string: " + __PRIZE + " to int");
			}
		}
		
		/// <summary>
		/// Upper-cases the column name, so "dmg" and "Dmg" both match "DMG", and a name with no
		/// case returns the empty string. Numbers are formatted with the current culture, so 2.5
		/// may come back as "2,5" on some machines and not parse back through the constructor's
		/// invariant parsing.
		/// </summary>
		public string GetStringData(string colID) {
			string s = string.Empty;
			switch (colID.ToUpper()){
			case "DMG":
				s = _DMG.ToString();
				break;
			case "RPM":
				s = _RPM.ToString();
				break;
			case "ROTATION":
				s = _ROTATION.ToString();
				break;
			case "HEALTH":
				s = _HEALTH.ToString();
				break;
			case "SPEED":
				s = _SPEED.ToString();
				break;
			case "INERTIA":
				s = _INERTIA.ToString();
				break;
			case "DAMAGERANGE":
				s = _DAMAGERANGE.ToString();
				break;
			case "RANGE":
				s = _RANGE.ToString();
				break;
			case "CURRENCY":
				s = _CURRENCY.ToString();
				break;
			case "PRIZE":
				s = _PRIZE.ToString();
				break;
			default:
				break;
			}
			return s;
		}
		
		private static System.Collections.Generic.Dictionary<string, int> rowNameMap;
		
		/// <summary>
		/// Concatenates one "{NAME : value} " chunk per field in declaration order, for example
		/// "{DMG : 10} {RPM : 600} ...". The result ends with a trailing space after the PRIZE
		/// chunk.
		/// </summary>
		public override string ToString() {
			string result = string.Empty;
			result += "{DMG : " + _DMG.ToString() + "} ";
			result += "{RPM : " + _RPM.ToString() + "} ";
			result += "{ROTATION : " + _ROTATION.ToString() + "} ";
			result += "{HEALTH : " + _HEALTH.ToString() + "} ";
			result += "{SPEED : " + _SPEED.ToString() + "} ";
			result += "{INERTIA : " + _INERTIA.ToString() + "} ";
			result += "{DAMAGERANGE : " + _DAMAGERANGE.ToString() + "} ";
			result += "{RANGE : " + _RANGE.ToString() + "} ";
			result += "{CURRENCY : " + _CURRENCY.ToString() + "} ";
			result += "{PRIZE : " + _PRIZE.ToString() + "} ";
			return result;
		}
	}
}
