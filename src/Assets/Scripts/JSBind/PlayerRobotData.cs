/*
 * Tracks the player's six robot records in a static list, read from a saved text file or, the
 * first time, from a bundled CSV resource that is then saved. Each record holds a group, a grade,
 * the matching player ID, weapon group IDs and a buy state. setBuyState and upgradeRobot change a
 * record and then call setSaveData, which rewrites the whole file. init has to run before the
 * getters, which index the list directly.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;

public class PlayerRobotStruct
{
	public int groupID;
	public int gradeID;
	public int playerID;
	public int weaponNum;                //机器人携带的武器数量
	public int weaponGroupID1;                //武器组ID
	public int weaponGroupID2;                //武器组ID
	public int weaponGroupID3;                //武器组ID
	public WeaponBuyState buyState;		//武器是否被购买
}

public class PlayerRobotData 
{
	public static TextAsset playerRobotDataFile;
	public static string playerRobotOriginData;
	public static List<PlayerRobotStruct> DataPlayerRobot = new List<PlayerRobotStruct>();

	private static int nCount = 6;
	private static string fileName = "PlayerRobotData";

	public static void init()
	{
		// When a saved file exists its text is used; otherwise the resource copy is parsed and
		// saved so the next launch reads the saved file.
		if (File.Exists(PublicTools.getFileDataPathTxt(fileName)))
		{
			playerRobotOriginData = PublicTools.getFileData(fileName);

			loadData();
		}
		else
		{
			Debug.Log("WarRobot 2" + Application.persistentDataPath + fileName);

			playerRobotDataFile = Resources.Load("GameData/PlayerRobotData") as TextAsset;
			playerRobotOriginData = playerRobotDataFile.text;
			Resources.UnloadAsset(playerRobotDataFile);
			playerRobotDataFile = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			loadData();

			setSaveData();
		}
	}

	public static void loadData()
	{
		DataPlayerRobot.Clear();

		for (int i = 0; i < nCount; i++)
		{
			PlayerRobotStruct prs = new PlayerRobotStruct();

			// Row i+1 skips the header. Unlike the other player data, every column here, groupID
			// included, is read from the row, and the eighth field is cast to WeaponBuyState.
			string line = playerRobotOriginData.Split('\n')[i + 1];

			prs.groupID 	    = int.Parse(line.Split(',')[0]);
			prs.gradeID	        = int.Parse(line.Split(',')[1]);
			prs.playerID        = int.Parse(line.Split(',')[2]);
			prs.weaponNum       = int.Parse(line.Split(',')[3]);
			prs.weaponGroupID1  = int.Parse(line.Split(',')[4]);
			prs.weaponGroupID2  = int.Parse(line.Split(',')[5]);
			prs.weaponGroupID3  = int.Parse(line.Split(',')[6]);
			prs.buyState        = (WeaponBuyState)(int.Parse(line.Split(',')[7]));

			DataPlayerRobot.Add(prs);
		}
	}

	public static PlayerRobotStruct getPlayerRobotData(int groupID)
	{
		// groupID is used as a 1-based list position. It only matches a record's own groupID field
		// when the rows are stored in group order.
		if (groupID < 1 || groupID > DataPlayerRobot.Count)
		{
			return null;
		}
		
		return DataPlayerRobot[groupID - 1];
	}

	public static List<PlayerRobotStruct> getPlayerRobot()
	{
		// Returns the shared list itself, so any change a caller makes alters the data that
		// setSaveData writes.
		return DataPlayerRobot;
	}

	public static void setBuyState(PlayerRobotStruct playerRobot)
	{
		if(playerRobot == null)
		{
			return;
		}

		playerRobot.buyState = WeaponBuyState.IsBuy;

		setSaveData();       
	}

	public static void upgradeRobot(PlayerRobotStruct playerRobot)
	{
		if(playerRobot == null)
		{
			return;
		}

		// The next grade's player ID is looked up in PlayerData. A result of zero or less leaves
		// the record unchanged and skips the save.
		int playerID = PlayerData.findPlayerID(playerRobot.groupID, playerRobot.gradeID + 1);

		if(playerID <= 0)
		{
			return;
		}
		
		// playerID is set before gradeID is raised, because the lookup above already used gradeID
		// + 1.
		playerRobot.playerID = playerID;
		playerRobot.gradeID++;
		
		setSaveData();
	}

	public static void setSaveData()
	{
		playerRobotOriginData = string.Empty;
		string line = "玩家武器自身ID,武器ID,武器类型,武器类型ID,当前等级, 是否购买,需要等级,金币价格,钻石价格";
		playerRobotOriginData += line + "\n";
		
		for (int i = 0; i < DataPlayerRobot.Count; i++)
		{
			// Each row ends with a comma, leaving an empty ninth field that loadData never reads.
			line = DataPlayerRobot[i].groupID + "," + 
						DataPlayerRobot[i].gradeID + "," +
						DataPlayerRobot[i].playerID + "," +
						DataPlayerRobot[i].weaponNum + "," +
						DataPlayerRobot[i].weaponGroupID1 + "," +
						DataPlayerRobot[i].weaponGroupID2 + "," +
						DataPlayerRobot[i].weaponGroupID3 + "," +
						(int)DataPlayerRobot[i].buyState + ",";

			playerRobotOriginData += line + "\n";
		}
		
		PublicTools.saveFileData(fileName, playerRobotOriginData);
		
		Debug.Log("Succeed Save PlayerRobotData1!");
	}
}
