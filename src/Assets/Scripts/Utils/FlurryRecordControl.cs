/*
 * Turns gameplay, purchase and menu events into three-string analytics records (a category title,
 * an event name and a value) and passes them to Platform.FlurryLogEventMap. FlurryRecord
 * dispatches on the title enum to one private recorder per category. Each recorder range-checks
 * its number, picks the name and value prefix by enum index, and appends the number. Per-level
 * first-play, first-win and player-level flags, plus an entered-game flag, are held in static
 * fields and mirrored in PlayerPrefs so their one-time events fire once across sessions. init must
 * run before recording; otherwise every flag reads as zero and those events repeat.
 */
using UnityEngine;

public static class FlurryRecordControl {
	/// <summary>
	/// Each category keeps a title, a name array and a value array. The recorders index both arrays
	/// with the same enum cast to int, so the entry order here must match the member order of that
	/// enum.
	/// </summary>
	private static string strFlurryLevelTitle = "Level";
	private static string[] strFlurryLevelName = new string[]{"Level_Start", "Level_FirstWin", "Level_FirstPlay", "Level_Win", "Level_Fail", "Level_Pause"};
	private static string[] strFlurryLevelValue = new string[]{"Level_Start_", "Level_FirstWin_", "Level_FirstPlay_", "Level_Win_", "Level_Fail_", "Level_Pause_"};
	
	private static string strFlurryStarsTitle = "Stars";
	private static string[] strFlurryStarsName = new string[]{"Stars_One_Level", "Stars_Two_Level", "Stars_Three_Level"};
	private static string[] strFlurryStarsValue = new string[]{"Stars_One_Level_", "Stars_Two_Level_", "Stars_Three_Level_"};
	
	private static string strFlurryPlayerLevelTitle = "PlayerLevel";
	private static string strFlurryPlayerLevelName = "Player_Level";
	private static string strFlurryPlayerLevelValue = "Player_Level_";
	
	private static string strFlurryChargeTitle = "Charge";
	private static string[] strFlurryChargeName = new string[]{"Coin_Buy", "Diamond_Buy"};
	private static string[] strFlurryChargeValue = new string[]{"Coin_Pack_", "Diamond_Pack_"};
	
	private static string strFlurryStoreTitle = "Store";
	private static string[] strFlurryStoreName = new string[]{"Robot_Purchase", "Gun_Purchase", "Laser_Purchase", "Missile_Purchase", "SpecialEquip_Purchase"};
	private static string[] strFlurryStoreValue = new string[]{"Item_Character_", "Item_Gun_", "Item_Laser_", "Item_Missile_", "Item_SpecialEquip_"};
	
	private static string strFlurryLTOTitle = "LTO";
	private static string[] strFlurryLTOName = new string[]{"LTO_Show", "LTO_Buy", "LTO_Success", "LTO_Success_Level"};
	/// <summary>
	/// The first three values are logged as fixed strings; only the last is a prefix that gets a
	/// level number appended.
	/// </summary>
	private static string[] strFlurryLTOValue = new string[]{"LTO_Show_Value", "LTO_Buy_Value", "LTO_Success_Value", "LTO_Success_Level_"};
	
	private static string strFlurryViewTitle = "View";
	private static string[] strFlurryViewName = new string[]{"MoreGame_Click", "Daily_Bonus", "Ads_Show"};
	/// <summary>
	/// Daily_Bonus_ is a prefix for a day number from 1 to 7; the other two values are logged
	/// unchanged.
	/// </summary>
	private static string[] strFlurryViewValue = new string[]{"MoreGame_Click_Value", "Daily_Bonus_", "Ads_Show_Value"};
	
	private static string strFlurryGuideTitle = "Guide";
	private static string[] strFlurryGuideName = new string[]{"Enter_Game", "Enter_Level_1", "Finish_Level_1", "Enter_Level_2", "Finish_Level_2", "Enter_Level_3", "Finish_Level_3", "Enter_Level_5", "Finish_Level_5", "Enter_Level_8", "Finish_Level_8"};
	/// <summary>
	/// Guide values are logged as fixed strings with no number appended.
	/// </summary>
	private static string[] strFlurryGuideValue = new string[]{"Enter_Game_Value", "Enter_Level_1_Value", "Finish_Level_1_Value", "Enter_Level_2_Value", "Finish_Level_2_Value", "Enter_Level_3_Value", "Finish_Level_3_Value", "Enter_Level_5_Value", "Finish_Level_5_Value", "Enter_Level_8_Value", "Finish_Level_8_Value"};
	
	/// <summary>
	/// Bounds every level-indexed array and each level range check. Level IDs are 1-based, so level
	/// n lives at index n - 1.
	/// </summary>
	private static int LEVEL_COUNT = 60;
	/// <summary>
	/// An entry is 0 until that level's one-time event has been logged and 1 afterwards; the same
	/// holds for levelFirstWin and playerLevels.
	/// </summary>
	private static int[] levelFirstPlay = new int[LEVEL_COUNT];
	private static int[] levelFirstWin = new int[LEVEL_COUNT];
	private static int[] playerLevels = new int[LEVEL_COUNT];
	private static int isPurchaseSuccess = 0;
	
	/// <summary>
	/// Set to 1 once the Enter_Game guide event has been logged, and saved under ENTERGAME.
	/// </summary>
	private static int enterGame = 0;
	
	/// <summary>
	/// Loads the saved flags for levels 1 to LEVEL_COUNT from keys built with the 1-based level
	/// number, so index 0 reads LEVELFIRSTPLAY1. A missing key resets the entry to 0. These keys
	/// must match the ones the recorders below write.
	/// </summary>
	public static void init() {
		string strTemp = string.Empty;
		
		for(int i = 0; i < LEVEL_COUNT; i ++) {
			strTemp = "LEVELFIRSTPLAY" + (i + 1);
			if(PlayerPrefs.HasKey(strTemp) == true) {
				levelFirstPlay[i] = PlayerPrefs.GetInt(strTemp);
			}
			else {
				levelFirstPlay[i] = 0;
			}
			
			strTemp = "LEVELFIRSTWIN" + (i + 1);
			if(PlayerPrefs.HasKey(strTemp) == true) {
				levelFirstWin[i] = PlayerPrefs.GetInt(strTemp);
			}
			else {
				levelFirstWin[i] = 0;
			}
			
			strTemp = "PLAYERLEVELS" + (i + 1);
			if(PlayerPrefs.HasKey(strTemp) == true) {
				playerLevels[i] = PlayerPrefs.GetInt(strTemp);
			}
			else {
				playerLevels[i] = 0;
			}
		}
		
		if(PlayerPrefs.HasKey("ENTERGAME") == true) {
			enterGame = PlayerPrefs.GetInt("ENTERGAME");
		}
		else {
			enterGame = 0;
		}
	}
	
	/// <summary>
	/// flurryNameID is cast to the category's name enum without a check. flurryValueID carries the
	/// level, pack, item or day number and defaults to 0 where a category needs none. PlayerLevel
	/// ignores flurryNameID, and Guide ignores flurryValueID.
	/// </summary>
	public static void FlurryRecord(FlurryTitleID flurryTitleID, int flurryNameID, int flurryValueID = 0) {
		switch(flurryTitleID) {
			case FlurryTitleID.Level:
				FlurryLevelRecord((FlurryLevelNameID)flurryNameID, flurryValueID);
				break;
				
			case FlurryTitleID.Stars:
				FlurryStarsRecord((FlurryStarsNameID)flurryNameID, flurryValueID);
				break;
				
			case FlurryTitleID.PlayerLevel:
				FlurryPlayerLevelRecord(flurryValueID);
				break;
				
			case FlurryTitleID.Charge:
				FlurryChargeRecord((FlurryChargeNameID)flurryNameID, flurryValueID);
				break;
				
			case FlurryTitleID.Store:
				FlurryStoreRecord((FlurryStoreNameID)flurryNameID, flurryValueID);
				break;
				
			case FlurryTitleID.LTO:
				FlurryLTORecord((FlurryLTONameID)flurryNameID, flurryValueID);
				break;
				
			case FlurryTitleID.View:
				FlurryViewRecord((FlurryViewNameID)flurryNameID, flurryValueID);
				break;
				
			case FlurryTitleID.Guide:
				FlurryGuideRecord((FlurryGuideNameID)flurryNameID);
				break;
				
			// Reached only for a title value with no case above; nothing is logged.
			default:
				Debug.Log("Something bad has happened");
				break;
		}
	}
	
	/// <summary>
	/// Level IDs outside 1..LEVEL_COUNT are dropped before any array access.
	/// </summary>
	private static void FlurryLevelRecord(FlurryLevelNameID flurryLevelNameID, int levelID) {
		if(levelID < 1 || levelID > LEVEL_COUNT) {
			return;
		}
		
		// First-play logs once per level. For example, level 3 sends value Level_FirstPlay_3, sets
		// index 2 and saves LEVELFIRSTPLAY3 = 1.
		if(flurryLevelNameID == FlurryLevelNameID.Level_FirstPlay) {
			if(levelFirstPlay[levelID - 1] == 0) {
				string strTempTitle = strFlurryLevelTitle;
				string strTempName = strFlurryLevelName[(int)flurryLevelNameID];
				string strTempValue = strFlurryLevelValue[(int)flurryLevelNameID] + levelID;
				Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);

				string strTemp = string.Empty;
				strTemp = "LEVELFIRSTPLAY" +(levelID);
				levelFirstPlay[levelID - 1] = 1;
				PlayerPrefs.SetInt(strTemp, levelFirstPlay[levelID - 1]);

				// Only levels 1, 2, 3, 5 and 8 have guide entries; other levels log nothing extra
				// here.
				if(levelID == 1) {
					FlurryGuideRecord(FlurryGuideNameID.Enter_Level_1);
				}
				else if(levelID == 2) {
					FlurryGuideRecord(FlurryGuideNameID.Enter_Level_2);
				}
				else if(levelID == 3) {
					FlurryGuideRecord(FlurryGuideNameID.Enter_Level_3);
				}
				else if(levelID == 5) {
					FlurryGuideRecord(FlurryGuideNameID.Enter_Level_5);
				}
				else if(levelID == 8) {
					FlurryGuideRecord(FlurryGuideNameID.Enter_Level_8);
				}
			}
		}
		else if(flurryLevelNameID == FlurryLevelNameID.Level_FirstWin) {
			// Mirrors the first-play path, using the LEVELFIRSTWIN key and the Finish_Level guide
			// events.
			if(levelFirstWin[levelID - 1] == 0) {
				string strTempTitle = strFlurryLevelTitle;
				string strTempName = strFlurryLevelName[(int)flurryLevelNameID];
				string strTempValue = strFlurryLevelValue[(int)flurryLevelNameID] + levelID;
				Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
				
				levelFirstWin[levelID - 1] = 1;
				string strTemp = string.Empty;
				strTemp = "LEVELFIRSTWIN" +(levelID);
				PlayerPrefs.SetInt(strTemp, levelFirstWin[levelID - 1]);

				if(levelID == 1) {
					FlurryGuideRecord(FlurryGuideNameID.Finish_Level_1);
				}
				else if(levelID == 2) {
					FlurryGuideRecord(FlurryGuideNameID.Finish_Level_2);
				}
				else if(levelID == 3) {
					FlurryGuideRecord(FlurryGuideNameID.Finish_Level_3);
				}
				else if(levelID == 5) {
					FlurryGuideRecord(FlurryGuideNameID.Finish_Level_5);
				}
				else if(levelID == 8) {
					FlurryGuideRecord(FlurryGuideNameID.Finish_Level_8);
				}
				
				// The key exists once an LTO_Success event has been recorded in any session, so
				// every later first win also logs the level as LTO_Success_Level_ followed by the
				// level number.
				if(PlayerPrefs.HasKey("ISPURCHASESUCCESS") == true) {
					FlurryLTORecord(FlurryLTONameID.LTO_Success_Level, levelID);
				}
			}
		}
		else {				
			// Any other level event is logged on every call.
			string strTempTitle = strFlurryLevelTitle;
			string strTempName = strFlurryLevelName[(int)flurryLevelNameID];
			string strTempValue = strFlurryLevelValue[(int)flurryLevelNameID] + levelID;
			Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);

			// A start also runs the first-play path, and a win runs the first-win path. So one
			// Level_Start call for a new guide level sends two level events and a guide event.
			if(flurryLevelNameID == FlurryLevelNameID.Level_Start) {
				FlurryLevelRecord(FlurryLevelNameID.Level_FirstPlay, levelID);
			}
			
			if(flurryLevelNameID == FlurryLevelNameID.Level_Win) {
				FlurryLevelRecord(FlurryLevelNameID.Level_FirstWin, levelID);
			}
		}
	}
	
	/// <summary>
	/// Logs on every call with no once-only flag; the value is the star prefix followed by the
	/// level number.
	/// </summary>
	private static void FlurryStarsRecord(FlurryStarsNameID flurryStarsNameID, int levelID) {
		if(levelID < 1 || levelID > LEVEL_COUNT) {
			return;
		}
		
		string strTempTitle = strFlurryStarsTitle;
		string strTempName = strFlurryStarsName[(int)flurryStarsNameID];
		string strTempValue = strFlurryStarsValue[(int)flurryStarsNameID] + levelID;
		Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
	}
	
	/// <summary>
	/// Logs each player level once, in the same way as first-play, saving the flag under
	/// PLAYERLEVELS followed by the level number. Player levels share the LEVEL_COUNT bound.
	/// </summary>
	private static void FlurryPlayerLevelRecord(int levelID) {
		if(levelID < 1 || levelID > LEVEL_COUNT) {
			return;
		}
		
		if(playerLevels[levelID - 1] == 0) {
			string strTempTitle = strFlurryPlayerLevelTitle;
			string strTempName = strFlurryPlayerLevelName;
			string strTempValue = strFlurryPlayerLevelValue + levelID;
			Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
			
			playerLevels[levelID - 1] = 1;
			string strTemp = "PLAYERLEVELS" + (levelID);
			PlayerPrefs.SetInt(strTemp, playerLevels[levelID - 1]);
		}
	}
	
	/// <summary>
	/// Pack numbers 1 to 6 are accepted. For example, Coin_Buy with pack 2 sends value Coin_Pack_2.
	/// </summary>
	private static void FlurryChargeRecord(FlurryChargeNameID flurryChargeNameID, int packID) {
		if(packID < 1 || packID > 6) {
			return;
		}
		
		string strTempTitle = strFlurryChargeTitle;
		string strTempName = strFlurryChargeName[(int)flurryChargeNameID];
		string strTempValue = strFlurryChargeValue[(int)flurryChargeNameID] + packID;
		Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
	}
	
	/// <summary>
	/// Each item type has its own accepted range. Laser and missile IDs are shifted first, so the
	/// logged number counts from the start of that type.
	/// </summary>
	private static void FlurryStoreRecord(FlurryStoreNameID flurryStoreNameID, int purchaseID) {
		switch(flurryStoreNameID) {
			case FlurryStoreNameID.Robot_Purchase:
				if(purchaseID < 2 || purchaseID > 6) {
					return;
				}
				break;
				
			case FlurryStoreNameID.Gun_Purchase:
				if(purchaseID < 2 || purchaseID > 8) {
					return;
				}
				break;
				
			case FlurryStoreNameID.Laser_Purchase:
				// Laser IDs 9 to 14 become 1 to 6; for example, 10 logs Item_Laser_2.
				purchaseID = purchaseID - 8;
				if(purchaseID < 1 || purchaseID > 6) {
					return;
				}
				break;
				
			case FlurryStoreNameID.Missile_Purchase:
				// Missile IDs 16 to 20 become 2 to 6. An ID of 15 maps to 1 and is dropped by the
				// lower bound.
				purchaseID = purchaseID - 14;
				if(purchaseID < 2 || purchaseID > 6) {
					return;
				}
				break;
				
			case FlurryStoreNameID.SpecialEquip_Purchase:
				if(purchaseID < 2 || purchaseID > 8) {
					return;
				}
				break;
		}
		
		// A name with no case above skips every range check and is logged with the number as
		// given.
		string strTempTitle = strFlurryStoreTitle;
		string strTempName = strFlurryStoreName[(int)flurryStoreNameID];
		string strTempValue = strFlurryStoreValue[(int)flurryStoreNameID] + purchaseID;
		Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
	}

	private static void FlurryLTORecord(FlurryLTONameID flurryLTONameID, int LTO_levelID) {		
		// The success flag is saved before logging, so the first-win path in FlurryLevelRecord
		// sees it from this call on.
		if(flurryLTONameID == FlurryLTONameID.LTO_Success) {
			PlayerPrefs.SetInt("ISPURCHASESUCCESS", 1);
		}
		
		string strTempTitle = strFlurryLTOTitle;
		string strTempName = strFlurryLTOName[(int)flurryLTONameID];
		string strTempValue = string.Empty;
		
		switch(flurryLTONameID) {
			case FlurryLTONameID.LTO_Show:
			case FlurryLTONameID.LTO_Buy:
			case FlurryLTONameID.LTO_Success:
				strTempValue = strFlurryLTOValue[(int)flurryLTONameID];
				break;
				
			case FlurryLTONameID.LTO_Success_Level:
				// Out-of-range levels return here without logging, although an LTO_Success call
				// has already saved its flag above.
				if(LTO_levelID < 1 || LTO_levelID > LEVEL_COUNT) {
					return;
				}
				strTempValue = strFlurryLTOValue[(int)flurryLTONameID] + LTO_levelID;
				break;
		}
		
		Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
	}
	
	/// <summary>
	/// daily_bonusID is used only by Daily_Bonus; the other view events log a fixed value.
	/// </summary>
	private static void FlurryViewRecord(FlurryViewNameID flurryViewNameID, int daily_bonusID) {
		string strTempTitle = strFlurryViewTitle;
		string strTempName = strFlurryViewName[(int)flurryViewNameID];
		string strTempValue = string.Empty;
		
		switch(flurryViewNameID) {
			case FlurryViewNameID.MoreGame_Click:
				strTempValue = strFlurryViewValue[(int)flurryViewNameID];
				break;
				
			case FlurryViewNameID.Daily_Bonus:
				// Days outside 1..7 are dropped; day 3 logs Daily_Bonus_3.
				if(daily_bonusID < 1 || daily_bonusID > 7) {
					return;
				}
				strTempValue = strFlurryViewValue[(int)flurryViewNameID] + daily_bonusID;
				break;
				
			case FlurryViewNameID.Ads_Show:
				strTempValue = strFlurryViewValue[(int)flurryViewNameID];
				break;
		}
		
		Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
	}
	
	/// <summary>
	/// Enter_Game is gated by enterGame, so once its flag is saved it is not logged again. Every
	/// other guide event is logged on each call and relies on the first-play and first-win gates in
	/// FlurryLevelRecord to fire once.
	/// </summary>
	private static void FlurryGuideRecord(FlurryGuideNameID flurryGuideNameID) {
		if(flurryGuideNameID == FlurryGuideNameID.Enter_Game) {
			if(enterGame == 0) {
				string strTempTitle = strFlurryGuideTitle;
				string strTempName = strFlurryGuideName[(int)flurryGuideNameID];
				string strTempValue = strFlurryGuideValue[(int)flurryGuideNameID];
				Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
				
				enterGame = 1;
				PlayerPrefs.SetInt("ENTERGAME", enterGame);
			}
		}
		else {
			string strTempTitle = strFlurryGuideTitle;
			string strTempName = strFlurryGuideName[(int)flurryGuideNameID];
			string strTempValue = strFlurryGuideValue[(int)flurryGuideNameID];
			Platform.FlurryLogEventMap(strTempTitle, strTempName, strTempValue);
		}
	}
}
