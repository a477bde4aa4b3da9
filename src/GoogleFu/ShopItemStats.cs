/*
 * Builds one shared, read-on-demand table of 125 shop item rows. It creates the table lazily the
 * first time Instance is read and fills it in the private constructor from fixed string literals.
 * Each row's position in Rows equals the integer value of the rowIds member with the same name,
 * and that name also sits at the same index in rowNames. Both GetRow overloads turn their argument
 * into that integer and index Rows directly. Their difference is in what input they accept and
 * which failures they turn into a logged error and a null result.
 */
using System.Collections.Generic;
using GoogleFu;
using UnityEngine;
using System;

namespace GoogleFu {
  /// <summary>
  /// The constructor is private and the class is sealed, so the only instance any caller can get is
  /// the one returned by Instance.
  /// </summary>
  public sealed class ShopItemStats {
    /// <summary>
    /// Entry i here must spell the rowIds member whose value is i. Both lists run in the same
    /// order: five levels per item, items in the same sequence. Adding or reordering an item means
    /// editing this array, the enum and the constructor together.
    /// </summary>
    public string[] rowNames = {"Brewster_Level_0","Brewster_Level_1","Brewster_Level_2","Brewster_Level_3","Brewster_Level_4","Repeater_Level_0","Repeater_Level_1","Repeater_Level_2","Repeater_Level_3","Repeater_Level_4","Scattergun_Level_0","Scattergun_Level_1","Scattergun_Level_2","Scattergun_Level_3","Scattergun_Level_4","Railgun_Level_0","Railgun_Level_1","Railgun_Level_2","Railgun_Level_3","Railgun_Level_4","Teslagun_Level_0","Teslagun_Level_1","Teslagun_Level_2","Teslagun_Level_3","Teslagun_Level_4","Bazooka_Level_0","Bazooka_Level_1","Bazooka_Level_2","Bazooka_Level_3","Bazooka_Level_4","Duck_Level_0","Duck_Level_1","Duck_Level_2","Duck_Level_3","Duck_Level_4","Daisy_Level_0","Daisy_Level_1","Daisy_Level_2","Daisy_Level_3","Daisy_Level_4","Goose_Level_0","Goose_Level_1","Goose_Level_2","Goose_Level_3","Goose_Level_4","Sniper_Level_0","Sniper_Level_1","Sniper_Level_2","Sniper_Level_3","Sniper_Level_4","Bronson_Level_0","Bronson_Level_1","Bronson_Level_2","Bronson_Level_3","Bronson_Level_4","Shield_MKI_Level_0","Shield_MKI_Level_1","Shield_MKI_Level_2","Shield_MKI_Level_3","Shield_MKI_Level_4","Shield_MKII_Level_0","Shield_MKII_Level_1","Shield_MKII_Level_2","Shield_MKII_Level_3","Shield_MKII_Level_4","Shield_MKIII_Level_0","Shield_MKIII_Level_1","Shield_MKIII_Level_2","Shield_MKIII_Level_3","Shield_MKIII_Level_4","Cannon_Turret_Level_0","Cannon_Turret_Level_1","Cannon_Turret_Level_2","Cannon_Turret_Level_3","Cannon_Turret_Level_4","Grenade_Turret_Level_0","Grenade_Turret_Level_1","Grenade_Turret_Level_2","Grenade_Turret_Level_3","Grenade_Turret_Level_4","Missile_Turret_Level_0","Missile_Turret_Level_1","Missile_Turret_Level_2","Missile_Turret_Level_3","Missile_Turret_Level_4","Minigun_Turret_Level_0","Minigun_Turret_Level_1","Minigun_Turret_Level_2","Minigun_Turret_Level_3","Minigun_Turret_Level_4","Engine40cyl_Level_0","Engine40cyl_Level_1","Engine40cyl_Level_2","Engine40cyl_Level_3","Engine40cyl_Level_4","Engine50cyl_Level_0","Engine50cyl_Level_1","Engine50cyl_Level_2","Engine50cyl_Level_3","Engine50cyl_Level_4","Engine70cyl_Level_0","Engine70cyl_Level_1","Engine70cyl_Level_2","Engine70cyl_Level_3","Engine70cyl_Level_4","Engine90cyl_Level_0","Engine90cyl_Level_1","Engine90cyl_Level_2","Engine90cyl_Level_3","Engine90cyl_Level_4","Mine_Level_0","Mine_Level_1","Mine_Level_2","Mine_Level_3","Mine_Level_4","RecruitTank_Level_0","RecruitTank_Level_1","RecruitTank_Level_2","RecruitTank_Level_3","RecruitTank_Level_4","Railgun_Turret_Level_0","Railgun_Turret_Level_1","Railgun_Turret_Level_2","Railgun_Turret_Level_3","Railgun_Turret_Level_4"};
    /// <summary>
    /// Values run from 0 to 124 in steps of one, five per item. Item k at level L therefore has the
    /// value 5k + L. For example, Railgun is the fourth item (k = 3), so Railgun_Level_2 = 3*5 + 2
    /// = 17. GetRow uses this value unchanged as a list index, so no gaps or explicit renumbering
    /// may be introduced.
    /// </summary>
    public enum rowIds {Brewster_Level_0 = 0, Brewster_Level_1 = 1, Brewster_Level_2 = 2, Brewster_Level_3 = 3, Brewster_Level_4 = 4, Repeater_Level_0 = 5, Repeater_Level_1 = 6, Repeater_Level_2 = 7, Repeater_Level_3 = 8, Repeater_Level_4 = 9, Scattergun_Level_0 = 10, Scattergun_Level_1 = 11, Scattergun_Level_2 = 12, Scattergun_Level_3 = 13, Scattergun_Level_4 = 14, Railgun_Level_0 = 15, Railgun_Level_1 = 16, Railgun_Level_2 = 17, Railgun_Level_3 = 18, Railgun_Level_4 = 19, Teslagun_Level_0 = 20, Teslagun_Level_1 = 21, Teslagun_Level_2 = 22, Teslagun_Level_3 = 23, Teslagun_Level_4 = 24, Bazooka_Level_0 = 25, Bazooka_Level_1 = 26, Bazooka_Level_2 = 27, Bazooka_Level_3 = 28, Bazooka_Level_4 = 29, Duck_Level_0 = 30, Duck_Level_1 = 31, Duck_Level_2 = 32, Duck_Level_3 = 33, Duck_Level_4 = 34, Daisy_Level_0 = 35, Daisy_Level_1 = 36, Daisy_Level_2 = 37, Daisy_Level_3 = 38, Daisy_Level_4 = 39, Goose_Level_0 = 40, Goose_Level_1 = 41, Goose_Level_2 = 42, Goose_Level_3 = 43, Goose_Level_4 = 44, Sniper_Level_0 = 45, Sniper_Level_1 = 46, Sniper_Level_2 = 47, Sniper_Level_3 = 48, Sniper_Level_4 = 49, Bronson_Level_0 = 50, Bronson_Level_1 = 51, Bronson_Level_2 = 52, Bronson_Level_3 = 53, Bronson_Level_4 = 54, Shield_MKI_Level_0 = 55, Shield_MKI_Level_1 = 56, Shield_MKI_Level_2 = 57, Shield_MKI_Level_3 = 58, Shield_MKI_Level_4 = 59, Shield_MKII_Level_0 = 60, Shield_MKII_Level_1 = 61, Shield_MKII_Level_2 = 62, Shield_MKII_Level_3 = 63, Shield_MKII_Level_4 = 64, Shield_MKIII_Level_0 = 65, Shield_MKIII_Level_1 = 66, Shield_MKIII_Level_2 = 67, Shield_MKIII_Level_3 = 68, Shield_MKIII_Level_4 = 69, Cannon_Turret_Level_0 = 70, Cannon_Turret_Level_1 = 71, Cannon_Turret_Level_2 = 72, Cannon_Turret_Level_3 = 73, Cannon_Turret_Level_4 = 74, Grenade_Turret_Level_0 = 75, Grenade_Turret_Level_1 = 76, Grenade_Turret_Level_2 = 77, Grenade_Turret_Level_3 = 78, Grenade_Turret_Level_4 = 79, Missile_Turret_Level_0 = 80, Missile_Turret_Level_1 = 81, Missile_Turret_Level_2 = 82, Missile_Turret_Level_3 = 83, Missile_Turret_Level_4 = 84, Minigun_Turret_Level_0 = 85, Minigun_Turret_Level_1 = 86, Minigun_Turret_Level_2 = 87, Minigun_Turret_Level_3 = 88, Minigun_Turret_Level_4 = 89, Engine40cyl_Level_0 = 90, Engine40cyl_Level_1 = 91, Engine40cyl_Level_2 = 92, Engine40cyl_Level_3 = 93, Engine40cyl_Level_4 = 94, Engine50cyl_Level_0 = 95, Engine50cyl_Level_1 = 96, Engine50cyl_Level_2 = 97, Engine50cyl_Level_3 = 98, Engine50cyl_Level_4 = 99, Engine70cyl_Level_0 = 100, Engine70cyl_Level_1 = 101, Engine70cyl_Level_2 = 102, Engine70cyl_Level_3 = 103, Engine70cyl_Level_4 = 104, Engine90cyl_Level_0 = 105, Engine90cyl_Level_1 = 106, Engine90cyl_Level_2 = 107, Engine90cyl_Level_3 = 108, Engine90cyl_Level_4 = 109, Mine_Level_0 = 110, Mine_Level_1 = 111, Mine_Level_2 = 112, Mine_Level_3 = 113, Mine_Level_4 = 114, RecruitTank_Level_0 = 115, RecruitTank_Level_1 = 116, RecruitTank_Level_2 = 117, RecruitTank_Level_3 = 118, RecruitTank_Level_4 = 119, Railgun_Turret_Level_0 = 120, Railgun_Turret_Level_1 = 121, Railgun_Turret_Level_2 = 122, Railgun_Turret_Level_3 = 123, Railgun_Turret_Level_4 = 124}

    /// <summary>
    /// This list is filled once, in the constructor, and lookups read it purely by position. It is
    /// a public, mutable List, so any Add, Insert or Remove by outside code shifts which row every
    /// later rowIds value returns.
    /// </summary>
    public List<ShopItemStatsRow> Rows = new List<ShopItemStatsRow>();
    /// <summary>
    /// This holder class exists so the table is built only when Instance is first read, not when
    /// ShopItemStats itself is first touched. The runtime runs a type's static initialization once,
    /// even under concurrent first access.
    /// </summary>
    private class NestedShopItemStats {
        /// <summary>
        /// An explicit static constructor, even an empty one, stops the runtime from running the
        /// field initializer below earlier than the first access to the holder.
        /// </summary>
        static NestedShopItemStats() {
        }
        /// <summary>
        /// Being readonly fixes only the reference. The list inside the instance can still be
        /// changed by anyone holding it.
        /// </summary>
        internal static readonly ShopItemStats instance = new ShopItemStats();
    }

    /// <summary>
    /// Every read returns the same object. The first read pays for building all 125 rows.
    /// </summary>
    public static ShopItemStats Instance {
        // Touching the holder's field here is what triggers its one-time initialization.
        get { return NestedShopItemStats.instance; }
    }

    /// <summary>
    /// The order of the Add calls is the lookup contract: the nth call becomes the row for rowIds
    /// value n. Every call passes ten strings, and the ninth is always either "SPACE_BUCK" or
    /// "IGC".
    /// </summary>
    private ShopItemStats() {
      // Index 0, read by Brewster_Level_0. Each following call is one index higher; the call sites
      // below that start a new item are marked.
      Rows.Add(new ShopItemStatsRow("6","190","0","0","0","0","0","0","SPACE_BUCK", "0"));
      Rows.Add(new ShopItemStatsRow("8","220","0","0","0","0","0","0","SPACE_BUCK", "900"));
      Rows.Add(new ShopItemStatsRow("12","240","0","0","0","0","0","0","SPACE_BUCK", "2250"));
      Rows.Add(new ShopItemStatsRow("20","300","0","0","0","0","0","0","SPACE_BUCK", "5500"));
      Rows.Add(new ShopItemStatsRow("27","350","0","0","0","0","0","0","SPACE_BUCK", "12000"));
      Rows.Add(new ShopItemStatsRow("4","650","0","0","0","0","0","0","SPACE_BUCK", "1100"));
      Rows.Add(new ShopItemStatsRow("9","675","0","0","0","0","0","0","SPACE_BUCK", "2000"));
      Rows.Add(new ShopItemStatsRow("12","700","0","0","0","0","0","0","SPACE_BUCK", "3500"));
      Rows.Add(new ShopItemStatsRow("14","710","0","0","0","0","0","0","SPACE_BUCK", "7000"));
      Rows.Add(new ShopItemStatsRow("15","745","0","0","0","0","0","0","SPACE_BUCK", "15000"));
      Rows.Add(new ShopItemStatsRow("6","120","0","0","0","0","0","0","SPACE_BUCK", "1000"));
      Rows.Add(new ShopItemStatsRow("6","125","0","0","0","0","0","0","SPACE_BUCK", "1500"));
      Rows.Add(new ShopItemStatsRow("7","135","0","0","0","0","0","0","SPACE_BUCK", "3000"));
      Rows.Add(new ShopItemStatsRow("8","140","0","0","0","0","0","0","SPACE_BUCK", "8000"));
      Rows.Add(new ShopItemStatsRow("9","150","0","0","0","0","0","0","SPACE_BUCK", "17000"));
      // Index 15, the first of the five Railgun levels (15 to 19).
      Rows.Add(new ShopItemStatsRow("25","120","0","0","0","0","0","0","IGC", "1200"));
      Rows.Add(new ShopItemStatsRow("30","130","0","0","0","0","0","0","IGC", "1400"));
      Rows.Add(new ShopItemStatsRow("38","135","0","0","0","0","0","0","IGC", "1800"));
      Rows.Add(new ShopItemStatsRow("46","140","0","0","0","0","0","0","IGC", "2400"));
      Rows.Add(new ShopItemStatsRow("48","150","0","0","0","0","0","0","IGC", "3400"));
      // Index 20, the first of the five Teslagun levels.
      Rows.Add(new ShopItemStatsRow("150","175","0","0","0","0","0","5","IGC", "1000"));
      Rows.Add(new ShopItemStatsRow("180","175","0","0","0","0","0","10","IGC", "1200"));
      Rows.Add(new ShopItemStatsRow("200","175","0","0","0","0","0","15","IGC", "1400"));
      Rows.Add(new ShopItemStatsRow("220","175","0","0","0","0","0","20","IGC", "2000"));
      Rows.Add(new ShopItemStatsRow("250","175","0","0","0","0","0","25","IGC", "2800"));
      Rows.Add(new ShopItemStatsRow("27","150","0","0","0","0","0","50","IGC", "1500"));
      Rows.Add(new ShopItemStatsRow("34","155","0","0","0","0","0","50","IGC", "1700"));
      Rows.Add(new ShopItemStatsRow("40","155","0","0","0","0","0","50","IGC", "2000"));
      Rows.Add(new ShopItemStatsRow("48","160","0","0","0","0","0","50","IGC", "2800"));
      Rows.Add(new ShopItemStatsRow("57","160","0","0","0","0","0","50","IGC", "4000"));
      // Index 30, the first Duck level. From here through index 54, the first two arguments are
      // zero in every row.
      Rows.Add(new ShopItemStatsRow("0","0","13","10","9","3","0","0","SPACE_BUCK", "0"));
      Rows.Add(new ShopItemStatsRow("0","0","15","13","9","3","0","0","SPACE_BUCK", "1000"));
      Rows.Add(new ShopItemStatsRow("0","0","16","16","10","4","0","0","SPACE_BUCK", "2500"));
      Rows.Add(new ShopItemStatsRow("0","0","17","18","10","4","0","0","SPACE_BUCK", "6000"));
      Rows.Add(new ShopItemStatsRow("0","0","18","22","11","4","0","0","SPACE_BUCK", "12000"));
      Rows.Add(new ShopItemStatsRow("0","0","16","8","10","3","0","0","SPACE_BUCK", "1100"));
      Rows.Add(new ShopItemStatsRow("0","0","18","10","11","3","0","0","SPACE_BUCK", "2000"));
      Rows.Add(new ShopItemStatsRow("0","0","20","12","12","4","0","0","SPACE_BUCK", "4000"));
      Rows.Add(new ShopItemStatsRow("0","0","22","14","12","4","0","0","SPACE_BUCK", "9000"));
      Rows.Add(new ShopItemStatsRow("0","0","24","18","13","4","0","0","SPACE_BUCK", "17500"));
      Rows.Add(new ShopItemStatsRow("0","0","12","15","8","4","0","0","SPACE_BUCK", "1100"));
      Rows.Add(new ShopItemStatsRow("0","0","14","20","8","4","0","0","SPACE_BUCK", "2800"));
      Rows.Add(new ShopItemStatsRow("0","0","16","25","9","5","0","0","SPACE_BUCK", "4500"));
      Rows.Add(new ShopItemStatsRow("0","0","18","27","9","5","0","0","SPACE_BUCK", "8000"));
      Rows.Add(new ShopItemStatsRow("0","0","19","28","10","6","0","0","SPACE_BUCK", "15000"));
      Rows.Add(new ShopItemStatsRow("0","0","30","8","11","3","0","0","IGC", "1200"));
      Rows.Add(new ShopItemStatsRow("0","0","32","15","12","4","0","0","IGC", "1600"));
      Rows.Add(new ShopItemStatsRow("0","0","34","18","13","5","0","0","IGC", "2200"));
      Rows.Add(new ShopItemStatsRow("0","0","36","23","13","5","0","0","IGC", "3000"));
      Rows.Add(new ShopItemStatsRow("0","0","38","25","14","6","0","0","IGC", "4000"));
      Rows.Add(new ShopItemStatsRow("0","0","16","20","9","4","0","0","IGC", "1200"));
      Rows.Add(new ShopItemStatsRow("0","0","18","28","10","5","0","0","IGC", "1600"));
      Rows.Add(new ShopItemStatsRow("0","0","20","34","10","6","0","0","IGC", "2200"));
      Rows.Add(new ShopItemStatsRow("0","0","22","38","11","7","0","0","IGC", "3000"));
      Rows.Add(new ShopItemStatsRow("0","0","23","40","11","7","0","0","IGC", "4000"));
      // Index 55, the first of fifteen shield rows (Shield_MKI, MKII and MKIII, five levels each,
      // ending at 69). In each of them only the fourth argument and the last one are nonzero.
      Rows.Add(new ShopItemStatsRow("0","0","0","15","0","0","0","0","SPACE_BUCK", "0"));
      Rows.Add(new ShopItemStatsRow("0","0","0","20","0","0","0","0","SPACE_BUCK", "1200"));
      Rows.Add(new ShopItemStatsRow("0","0","0","25","0","0","0","0","SPACE_BUCK", "3000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","30","0","0","0","0","SPACE_BUCK", "6000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","38","0","0","0","0","SPACE_BUCK", "12000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","30","0","0","0","0","SPACE_BUCK", "5000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","38","0","0","0","0","SPACE_BUCK", "6000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","45","0","0","0","0","SPACE_BUCK", "8000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","50","0","0","0","0","SPACE_BUCK", "12000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","55","0","0","0","0","SPACE_BUCK", "18000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","48","0","0","0","0","SPACE_BUCK", "10000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","55","0","0","0","0","SPACE_BUCK", "12500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","60","0","0","0","0","SPACE_BUCK", "16500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","63","0","0","0","0","SPACE_BUCK", "22500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","65","0","0","0","0","SPACE_BUCK", "30000"));
      // Index 70, the first of the four turret groups, which run Cannon, Grenade, Missile and
      // Minigun through index 89.
      Rows.Add(new ShopItemStatsRow("8","180","0","80","4","0","1","0","SPACE_BUCK", "1250"));
      Rows.Add(new ShopItemStatsRow("10","210","0","120","4","0","3","0","SPACE_BUCK", "2500"));
      Rows.Add(new ShopItemStatsRow("12","240","0","150","4","0","4","0","SPACE_BUCK", "3500"));
      Rows.Add(new ShopItemStatsRow("16","300","0","160","4","0","5","0","SPACE_BUCK", "5000"));
      Rows.Add(new ShopItemStatsRow("20","350","0","180","4","0","6","0","SPACE_BUCK", "8000"));
      Rows.Add(new ShopItemStatsRow("12","110","0","70","1","0","2","0","SPACE_BUCK", "1500"));
      Rows.Add(new ShopItemStatsRow("18","130","0","110","1","0","3","0","SPACE_BUCK", "3000"));
      Rows.Add(new ShopItemStatsRow("25","160","0","140","2","0","4","0","SPACE_BUCK", "5000"));
      Rows.Add(new ShopItemStatsRow("28","175","0","160","2","0","5","0","SPACE_BUCK", "8000"));
      Rows.Add(new ShopItemStatsRow("35","185","0","170","3","0","6","0","SPACE_BUCK", "12500"));
      Rows.Add(new ShopItemStatsRow("9","80","0","45","1","0","2","0","SPACE_BUCK", "1600"));
      Rows.Add(new ShopItemStatsRow("11","90","0","90","1","0","3","0","SPACE_BUCK", "4000"));
      Rows.Add(new ShopItemStatsRow("14","95","0","120","1","0","4","0","SPACE_BUCK", "7000"));
      Rows.Add(new ShopItemStatsRow("16","110","0","145","1","0","4","0","SPACE_BUCK", "10000"));
      Rows.Add(new ShopItemStatsRow("18","120","0","150","2","0","5","0","SPACE_BUCK", "15000"));
      Rows.Add(new ShopItemStatsRow("5","600","0","90","5","0","1","0","IGC", "1800"));
      Rows.Add(new ShopItemStatsRow("8","620","0","130","5","0","2","0","IGC", "2050"));
      Rows.Add(new ShopItemStatsRow("10","640","0","180","6","0","3","0","IGC", "2550"));
      Rows.Add(new ShopItemStatsRow("11","670","0","200","6","0","4","0","IGC", "3000"));
      Rows.Add(new ShopItemStatsRow("12","695","0","250","7","0","5","0","IGC", "4000"));
      // Index 90, the first of twenty engine rows (Engine40cyl to Engine90cyl, ending at 109). In
      // each of them only the fifth and sixth arguments and the last one are nonzero.
      Rows.Add(new ShopItemStatsRow("0","0","0","0","9","3","0","0","SPACE_BUCK", "1000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","10","4","0","0","SPACE_BUCK", "1200"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","11","6","0","0","SPACE_BUCK", "1500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","12","8","0","0","SPACE_BUCK", "2000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","13","10","0","0","SPACE_BUCK", "2500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","14","2","0","0","SPACE_BUCK", "3000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","15","4","0","0","SPACE_BUCK", "1500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","16","6","0","0","SPACE_BUCK", "1600"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","17","8","0","0","SPACE_BUCK", "1700"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","18","10","0","0","SPACE_BUCK", "2000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","19","2","0","0","SPACE_BUCK", "5000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","20","4","0","0","SPACE_BUCK", "2300"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","21","6","0","0","SPACE_BUCK", "2500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","22","8","0","0","SPACE_BUCK", "2700"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","23","10","0","0","SPACE_BUCK", "3000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","24","2","0","0","SPACE_BUCK", "7000"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","25","4","0","0","SPACE_BUCK", "2400"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","26","6","0","0","SPACE_BUCK", "2500"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","27","8","0","0","SPACE_BUCK", "2600"));
      Rows.Add(new ShopItemStatsRow("0","0","0","0","28","10","0","0","SPACE_BUCK", "2800"));
      // Index 110, the first Mine level.
      Rows.Add(new ShopItemStatsRow("50","0","0","0","28","10","1","2","SPACE_BUCK", "0"));
      Rows.Add(new ShopItemStatsRow("70","0","0","0","28","10","2","2","SPACE_BUCK", "1250"));
      Rows.Add(new ShopItemStatsRow("90","0","0","0","28","10","3","2","SPACE_BUCK", "1800"));
      Rows.Add(new ShopItemStatsRow("110","0","0","0","28","10","4","2","SPACE_BUCK", "3500"));
      Rows.Add(new ShopItemStatsRow("130","0","0","0","28","10","5","2","SPACE_BUCK", "5000"));
      // Index 115, the first RecruitTank level.
      Rows.Add(new ShopItemStatsRow("18","240","12","10","9","0","0","0","IGC", "1200"));
      Rows.Add(new ShopItemStatsRow("25","240","14","13","10","0","0","0","IGC", "1400"));
      Rows.Add(new ShopItemStatsRow("30","240","16","16","10","0","0","0","IGC", "1600"));
      Rows.Add(new ShopItemStatsRow("35","240","18","18","10","0","0","0","IGC", "2000"));
      Rows.Add(new ShopItemStatsRow("40","240","19","20","11","0","0","0","IGC", "2400"));
      // Index 120, the first Railgun_Turret level. The call at index 124 must stay last, to match
      // the final enum value.
      Rows.Add(new ShopItemStatsRow("25","120","0","70","4","0","1","0","IGC", "1700"));
      Rows.Add(new ShopItemStatsRow("30","130","0","100","4","0","2","0","IGC", "2000"));
      Rows.Add(new ShopItemStatsRow("38","135","0","130","5","0","3","0","IGC", "2300"));
      Rows.Add(new ShopItemStatsRow("46","140","0","150","5","0","4","0","IGC", "2700"));
      Rows.Add(new ShopItemStatsRow("48","150","0","160","6","0","5","0","IGC", "3500"));
    }

    /// <summary>
    /// Casts the enum to int and reads that list slot directly, so lookup cost does not depend on
    /// table size. For example, Teslagun_Level_1 (value 21) returns the 22nd row added by the
    /// constructor.
    /// </summary>
    public ShopItemStatsRow GetRow (rowIds rowID) {
      // Starting from null means a caught failure falls through and returns null, so callers have
      // to be ready for a null row.
      ShopItemStatsRow tmpRow = null;
      try {
        tmpRow = Rows[(int)rowID];
      }
      catch(KeyNotFoundException e) {
        Debug.LogError(rowID + " not found: " + e.Message);
      }
      // Returns the indexed row, or null if the catch above ran.
      return tmpRow;
    }

    /// <summary>
    /// Looks up a row by its member name as text, such as "Mine_Level_3". Enum.Parse without the
    /// ignore-case flag matches names case-sensitively, so "mine_level_3" fails. It also accepts a
    /// numeric string: "17" parses to 17 and returns the Railgun_Level_2 row.
    /// </summary>
    public ShopItemStatsRow GetRow (string rowString) {
      // As in the enum overload, null is what a caught failure returns.
      ShopItemStatsRow tmpRow = null;
      try {
        // The string is parsed first, then the result is cast and indexed. A failure at either
        // step surfaces as an ArgumentException. A null, empty or unknown name throws
        // ArgumentException or ArgumentNullException. A numeric string outside 0 to 124, such as
        // "200", parses but then makes the list indexer throw ArgumentOutOfRangeException. Both of
        // those types derive from ArgumentException, so this catch handles them.
        tmpRow = Rows[(int)System.Enum.Parse( typeof( rowIds ), rowString )];
      }
      catch(ArgumentException e) {
        // The same text is logged for every caught case, including null input and an out-of-range
        // number. The exception's own message is not added to it.
        Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
      }
      // Returns the matching row, or null if parsing or indexing failed.
      return tmpRow;
    }
    
  }
}
