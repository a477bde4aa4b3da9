/*
 * Holds a fixed table of achievement records and makes it available through one lazily built
 * instance. Each record pairs an Apple identifier, a Google Play identifier, a description and a
 * numeric target. The private constructor fills Rows in one fixed order, and rowIds and rowNames
 * list the same names in that order, so an enum value's number is also the row's list index.
 * Callers reach the table through Instance and fetch a row with GetRow, by enum value or by name.
 * GetStringData and ToString then read a row's columns as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
    /// <summary>
    /// One achievement record; every column is stored as text except the target, which the
    /// constructor parses into an int.
    /// </summary>
    [Serializable]
    public class AchievementIDRow
    {
           public string _APPLEID;
           public string _GOOGLEPLAY;
           public string _DESC;
           public int _MAXVALUE;
    
        static Dictionary<string, int> columnIndex;
        //Constructor
        public AchievementIDRow(string __APPLEID,string __GOOGLEPLAY,string __DESC,string __MAXVALUE)
        {
            _APPLEID = __APPLEID;
            _GOOGLEPLAY = __GOOGLEPLAY;
            _DESC = __DESC;

            // The target arrives as text like the other columns; when it does not parse, for
            // example "20s", the error is logged and _MAXVALUE keeps its default of 0, so a bad
            // cell never throws here.
            int tempMAXVALUE;
             if(int.TryParse(__MAXVALUE,out tempMAXVALUE))
            {
                _MAXVALUE = tempMAXVALUE;
            }

            else
            {
                Debug.LogError("Failed To Convert MAXVALUE string: " + __MAXVALUE + " to int");
            }

        }

        /// <summary>
        /// Matches the column name without regard to case, so "desc", "Desc" and "DESC" all return
        /// _DESC; any name outside the four cases yields an empty string rather than an error.
        /// colID must not be null, because ToUpper is called on it first, and the chosen text field
        /// must be set, because ToString is called on it.
        /// </summary>
        public string GetStringData(string colID)
        {
            string retStr = string.Empty;

            switch(colID.ToUpper())
            {
            case "APPLEID":
                        retStr = _APPLEID.ToString();
                        break;
            case "GOOGLEPLAY":
                        retStr = _GOOGLEPLAY.ToString();
                        break;
            case "DESC":
                        retStr = _DESC.ToString();
                        break;
            case "MAXVALUE":
                        // The int target is formatted back to text, so a row built with "500"
                        // returns "500", and one whose target failed to parse returns "0".
                        retStr = _MAXVALUE.ToString();
                        break;
            }

                return retStr;
        }

        /// <summary>
        /// Joins all four columns into braced pairs, each followed by a space, for example
        /// "{APPLEID : PG.Achievement.Tribute} {GOOGLEPLAY : ...} {DESC : Gain 10 Medals} {MAXVALUE
        /// : 10} ".
        /// </summary>
        public override string ToString()
        {
            string retStr = string.Empty;
            retStr += "{APPLEID : " + _APPLEID.ToString() + "} ";
            retStr += "{GOOGLEPLAY : " + _GOOGLEPLAY.ToString() + "} ";
            retStr += "{DESC : " + _DESC.ToString() + "} ";
            retStr += "{MAXVALUE : " + _MAXVALUE.ToString() + "} ";
            return retStr;
        }
    }

    /// <summary>
    /// Sealed, and its constructor is private, so the object returned by Instance is the only
    /// table.
    /// </summary>
    public sealed class AchievementID
    {

        /// <summary>
        /// Names in the same order as rowIds and Rows, so rowNames[i] names Rows[i]; entries 6 and
        /// 24 end in a space, so they do not match the enum names QuiteMessy and Poking character
        /// for character.
        /// </summary>
        public string[] rowNames = new string[]
        { 
            "Firstblood", 
            "Bugstomper", 
            "TheSwatter", 
            "Exterminator", 
            "JustBrooming", 
            "CouldUseaVacuum", 
            "QuiteMessy ", 
            "Tribute", 
            "GoodWork", 
            "NationalHero", 
            "MedalHoarder", 
            "FirstBoss", 
            "SecondBoss", 
            "ThirdBoss", 
            "QueenBoss", 
            "SteadyHand", 
            "Keeneye", 
            "MasterBrewer", 
            "Bulletswarm", 
            "Stinger", 
            "Leaditrain", 
            "Spreaditover", 
            "Swipeitoff", 
            "RestinPieces", 
            "Poking ", 
            "Spearhead", 
            "Iseetroughyou", 
            "Zzap", 
            "Nicolaswetdream", 
            "RedAlert", 
            "KaBoom", 
            "SpaceDust", 
            "WhatEnemy", 
            "FieldEngineer", 
            "Fortifications", 
            "StationaryWarfare", 
            "Justpennies", 
            "BigSpender", 
            "GoldMember", 
            "Newgadgets", 
            "NoSalary", 
            "Morenisation", 
            "Muahhaa", 
            "PGSupporter", 

        };


        /// <summary>
        /// Filled once by the constructor; a row's position is the key GetRow uses, so reordering
        /// or inserting rows shifts every lookup.
        /// </summary>
        public List<AchievementIDRow> Rows = new List<AchievementIDRow>();
        /// <summary>
        /// Each member's value is its position in Rows; a new achievement must go at the same
        /// position here, in rowNames and in the constructor, or GetRow returns a different row.
        /// </summary>
        public enum rowIds
        { 
            Firstblood,  //0
            Bugstomper,  //1
            TheSwatter,  //2
            Exterminator,  //3
            JustBrooming,  //4
            CouldUseaVacuum,  //5
            QuiteMessy,  //6
            Tribute,  //7
            GoodWork,  //8
            NationalHero,  //9
            MedalHoarder,  //10
            FirstBoss,  //11
            SecondBoss,  //12
            ThirdBoss,  //13
            QueenBoss,  //14
            SteadyHand,  //15
            Keeneye,  //16
            MasterBrewer,  //17
            Bulletswarm,  //18
            Stinger,  //19
            Leaditrain,  //20
            Spreaditover,  //21
            Swipeitoff,  //22
            RestinPieces,  //23
            Poking,  //24
            Spearhead,  //25
            Iseetroughyou,  //26
            Zzap,  //27
            Nicolaswetdream,  //28
            RedAlert,  //29
            KaBoom,  //30
            SpaceDust,  //31
            WhatEnemy,  //32
            FieldEngineer,  //33
            Fortifications,  //34
            StationaryWarfare,  //35
            Justpennies,  //36
            BigSpender,  //37
            GoldMember,  //38
            Newgadgets,  //39
            NoSalary,  //40
            Morenisation,  //41
            Muahhaa,  //42
            PGSupporter,  //43

        }
        
        /// <summary>
        /// Adds one row per rowIds member, 44 in all, in enum order; each APPLEID repeats the
        /// matching rowNames entry after "PG.Achievement.", and the last argument is the target
        /// text that the row constructor parses.
        /// </summary>
        AchievementID()
        {
            Rows.Add(new AchievementIDRow("PG.Achievement.Firstblood", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_00", "First of the first. Finish the first mission", "0"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Bugstomper", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_01", "Squash 500 bugs", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.TheSwatter", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_02", "Bash 1000 bugs", "1000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Exterminator", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_03", "Exterminate 2000 bugs", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.JustBrooming", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_04", "Gain 10000 points in a single mission from destroying debris", "10000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.CouldUseaVacuum", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_05", "Gain 100000 points in a single mission from destroying debris", "100000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.QuiteMessy ", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_06", "Gain 1000000 points in a single mission from destroying debris", "1000000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Tribute", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_07", "Gain 10 Medals", "10"));
            Rows.Add(new AchievementIDRow("PG.Achievement.GoodWork", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_08", "Gain 30 Medals", "30"));
            Rows.Add(new AchievementIDRow("PG.Achievement.NationalHero", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_09", "Gain 60 Medals", "60"));
            Rows.Add(new AchievementIDRow("PG.Achievement.MedalHoarder", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_10", "Gain 90 Medals", "90"));
            Rows.Add(new AchievementIDRow("PG.Achievement.FirstBoss", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_11", "Beat the Hive Boss", "0"));
            Rows.Add(new AchievementIDRow("PG.Achievement.SecondBoss", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_12", "Beat the Tower Boss", "0"));
            Rows.Add(new AchievementIDRow("PG.Achievement.ThirdBoss", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_13", "Beat the Snake Boss", "0"));
            Rows.Add(new AchievementIDRow("PG.Achievement.QueenBoss", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_14", "Beat the Queen", "0"));
            Rows.Add(new AchievementIDRow("PG.Achievement.SteadyHand", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_15", "Destroy 500 enemies using Brewster", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Keeneye", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_16", "Destroy 2000 enemies using Brewster", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.MasterBrewer", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_17", "Destroy 5000 enemies  using Brewster", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Bulletswarm", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_18", "Destroy 500 enemies using Repeater", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Stinger", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_19", "Destroy 2000 enemies  using Repeater", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Leaditrain", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_20", "Destroy 5000 enemies using Repeater", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Spreaditover", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_21", "Destroy 500 enemies using Scattergun", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Swipeitoff", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_22", "Destroy 2000 enemies using Scattergun", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.RestinPieces", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_23", "Destroy 5000 enemies using Scattergun", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Poking ", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_24", "Destroy 500 enemies using Railgun", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Spearhead", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_25", "Destroy 2000 enemies using Railgun", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Iseetroughyou", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_26", "Destroy 5000 enemies using Railgun", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Zzap", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_27", "Destroy 500 enemies using Teslagun", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Nicolaswetdream", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_28", "Destroy 2000 enemies using Teslagun", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.RedAlert", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_29", "Destroy 5000 enemies using Teslagun", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.KaBoom", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_30", "Destroy 500 enemies using Bazooka", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.SpaceDust", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_31", "Destroy 2000 enemies using Bazooka", "2000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.WhatEnemy", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_32", "Destroy 5000 enemies using Bazooka", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.FieldEngineer", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_33", "Deploy 50 Defences", "50"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Fortifications", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_34", "Deploy 150 Defences", "150"));
            Rows.Add(new AchievementIDRow("PG.Achievement.StationaryWarfare", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_35", "Deploy 500 Defences", "500"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Justpennies", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_36", "Spend at least 1000 IGC", "1000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.BigSpender", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_37", "Spend at least 10000 IGC", "10000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.GoldMember", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_38", "Spend at least 50000 IGC", "50000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Newgadgets", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_39", "Spend at least 5000 Bucks", "5000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.NoSalary", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_40", "Spend at least 50000 Bucks", "50000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Morenisation", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_41", "Spend at least 200000 Bucks", "200000"));
            Rows.Add(new AchievementIDRow("PG.Achievement.Muahhaa", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_42", "Have a weapon boost for over 20 seconds", "20"));
            Rows.Add(new AchievementIDRow("PG.Achievement.PGSupporter", "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_43", "Purchace something from the In App Store", "0"));

        }
        
        
        /// <summary>
        /// The first read starts NestedAchievementID's type initialization, which builds the table;
        /// the runtime runs that once, so every later read returns the same object.
        /// </summary>
        public static AchievementID Instance
        {
            get
            {
                return NestedAchievementID.instance;
            }
        }


        /// <summary>
        /// Uses the enum value directly as the list index: rowIds.Tribute is 7, so this returns
        /// Rows[7], whose APPLEID is "PG.Achievement.Tribute" and whose _MAXVALUE is 10.
        /// </summary>
        public AchievementIDRow GetRow(rowIds rowID)
        {
            AchievementIDRow ret = null;
            try
            {
                ret = this.Rows[(int)rowID];
            }
            catch (KeyNotFoundException e)
            {
                Debug.LogError(rowID + " not found: " + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Turns the name into its enum value with Enum.Parse, which matches case-sensitively here,
        /// then indexes Rows like the other overload: "KaBoom" gives 30 and the row with target
        /// 500. "kaboom", an unknown name or null raises an ArgumentException or a subclass of it,
        /// which is logged and leaves the result null.
        /// </summary>
        public AchievementIDRow GetRow(string rowString)
        {
            AchievementIDRow ret = null;
            try
            {
                ret = this.Rows[(int)Enum.Parse(typeof(rowIds), rowString)];
            }
            catch (ArgumentException)
            {
                Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
            }
            return ret;
        }


        /// <summary>
        /// Holding the instance in a nested class means the table is built when Instance is first
        /// read, not earlier.
        /// </summary>
        class NestedAchievementID
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static NestedAchievementID()
            {
            }

            /// <summary>
            /// Built by the type initializer; readonly, so the reference never changes afterwards.
            /// </summary>
            internal static readonly AchievementID instance = new AchievementID();
        }
    }
}
