using UnityEngine;
using System.Globalization;

namespace GoogleFu {
  /// <summary>
  /// One weapon row. The numbers are parsed from text once, at construction.
  /// </summary>
  [System.Serializable]
  public class WeaponsStatsRow
  {
    public string _NAME;
    public float _DMG;
    public float _RPM;
    
    /// <summary>
    /// A value that fails to parse is logged and left at its default of 0, so construction never
    /// throws on bad numeric text. The sheet's numbers are read with a dot as the decimal separator,
    /// whatever the machine's culture.
    /// </summary>
    public WeaponsStatsRow(string __NAME, string __DMG, string __RPM) {
      _NAME = __NAME;
      float __DMGval;
      if (float.TryParse(__DMG, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __DMGval)) {
        _DMG = __DMGval;
      }
      else {
        Debug.LogError("Failed To Convert DMG string: " + __DMG + " to float");
      }
      float __RPMval;
      if (float.TryParse(__RPM, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __RPMval)) {
        _RPM = __RPMval;
      }
      else {
        Debug.LogError("Failed To Convert RPM string: " + __RPM + " to float");
      }
    }

  /// <summary>
  /// Column lookup ignores case ("dmg" matches DMG). An unknown column returns an empty string, and
  /// a null colID throws on ToUpper.
  /// </summary>
  public string GetStringData(string colID) {
    string retString = string.Empty;
    switch(colID.ToUpper()) {
      case "NAME":
        // Throws if _NAME was constructed as null.
        retString = _NAME.ToString();
        break;
      case "DMG":
        // Formatted with the current culture, so the text can differ between machines.
        retString = _DMG.ToString();
        break;
      case "RPM":
        retString = _RPM.ToString();
        break;
    }
    return retString;
  }
  } // end class GoogleFu.WeaponsStatsRow
}
