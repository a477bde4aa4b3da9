using UnityEngine;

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
    /// throws on bad numeric text. float.TryParse uses the current culture, so "1.5" may fail where
    /// the decimal separator is a comma.
    /// </summary>
    public WeaponsStatsRow(string __NAME, string __DMG, string __RPM) {
      _NAME = __NAME;
      float __DMGval;
      if (float.TryParse(__DMG, out __DMGval)) {
        _DMG = __DMGval;
      }
      else {
        Debug.LogError("Failed To Convert DMG string: " + __DMG + " to float");
      }
      float __RPMval;
      if (float.TryParse(__RPM, out __RPMval)) {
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
