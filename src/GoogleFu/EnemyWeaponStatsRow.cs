/*
 * Stores two float columns, DMG and RPM, parsed from strings in the constructor, and reads them
 * back either by column name through GetStringData or together through ToString.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace GoogleFu
{
	 /// <summary>
	 /// Auto generated
	 /// </summary>

     [Serializable]
	 public class EnemyWeaponStatsRow  
	 {
		 public float _DMG;
		 public float _RPM;
		
		 static Dictionary<String, int> columnIndex;
		
		/// <summary>
		/// Each value goes through float.TryParse with the current culture; text that fails to
		/// parse is logged and leaves its field at 0.
		/// </summary>
		public EnemyWeaponStatsRow( string __DMG, string __RPM)
		{
			var outDMG = 0f;
			if(float.TryParse(__DMG, out outDMG))
				_DMG = outDMG;
			else
				Debug.LogError("Failed To Convert DMG string: " + __DMG + " to float");
			var outRPM = 0f;
			if(float.TryParse(__RPM, out outRPM))
				_RPM = outRPM;
			else
				Debug.LogError("Failed To Convert RPM string: " + __RPM + " to float");
		}
		
		public string GetStringData ( string colID)
		{
			var returnValue = string.Empty;
			// Upper-casing makes the match case-insensitive, so "dmg" finds DMG; any other name
			// returns an empty string.
			switch(colID.ToUpper())
			{
				default:						
					break;
				case "DMG":
					returnValue = _DMG.ToString();
					break;
				case "RPM":
					returnValue = _RPM.ToString();
					break;
			}
			
			return returnValue;
		}
		
		public override string ToString ()
         {
			 var returnValue = string.Empty;
			 returnValue += "{DMG : " + _DMG.ToString() + "} ";
			 returnValue += "{RPM : " + _RPM.ToString() + "} ";
             return returnValue;
         }
		
	 }
	
}
