/*
 * Loads the playable character table from GameData/PlayerData into a static list of PlayerStruct
 * rows and answers lookups by ID or by group and grade. init keeps the asset text, releases the
 * asset and calls loadData, which parses 60 data lines after a header. Because playerID is the row
 * position, getPlayerData indexes the list directly while findPlayerID scans it. Both lookups
 * return null or -1 when the list is empty or nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStruct{
	
	
	public int	playerID;//	uint	唯一id	不重复,等于player表中的行	
	public int gradeID;// uint 等级ID
	public string playerDecribe;// string 好人描述
	public int groupID;//  int 组号
	public int weaponNum;//uint	初始武器带数目	
	public int guardNum;//  uint	守卫数目	
	public float	walkSpeed;//	uint	行走速度	
	public float 	bloodNum;//	uint	血值	Hp
	public float     bloodBase;// uint 最大血值
	public float 	shieldNum;//	uint	防御值	护盾
	public float	shieldBackSpeed;//uint 防御恢复
	public int unLockGrade;//int 解锁等级
	public int moneyType;// int 物币类型
	public int	priceNum;//	uint	兑换数值	
	public int  energyNum;// uint 总武器能量
	public int  energyBackSpeed; // 武器能量恢复速度
	public int weaponID1;// 默认初始武器
	public int weaponID2;
	public int weaponID3;
	public int specialEquipID;
	
}

public class PlayerData : MonoBehaviour {
	
    public static TextAsset playerDataFile;
    public static string playerOriginData;
    
	
	public static List<PlayerStruct> DataPlayer = new List<PlayerStruct>();
    private static int nCount = 60;
	
	public static void init()
	{
		//加读内存
		playerDataFile = Resources.Load("GameData/PlayerData") as TextAsset;
		playerOriginData = playerDataFile.text;
        Resources.UnloadAsset(playerDataFile);
        playerDataFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
		loadData();
	}
	
	public static void loadData()
    {
		DataPlayer.Clear();
        for (int i = 0; i < nCount; i++)
        {
			// Row i+1 skips the header, so the text needs at least 61 lines; each field below
			// re-splits this line on commas and reads its own column.
			string DataStr =playerOriginData.Split('\n')[i+1];
			
			PlayerStruct iDataPlayer = new PlayerStruct();
			iDataPlayer.playerID = i+1;
        
        iDataPlayer.gradeID = int.Parse(DataStr.Split(',')[1]);
        
			iDataPlayer.groupID = int.Parse(DataStr.Split(',')[2]);

        	iDataPlayer.playerDecribe = DataStr.Split(',')[3];
			iDataPlayer.weaponNum = int.Parse(DataStr.Split(',')[4]);
			// walkSpeed, blood and shield are floats but are parsed with int.Parse, so these
			// columns must hold whole numbers; text such as 1.5 throws FormatException.
			iDataPlayer.walkSpeed= int.Parse(DataStr.Split(',')[5]);
			iDataPlayer.bloodNum= int.Parse(DataStr.Split(',')[6]);
			iDataPlayer.bloodBase = int.Parse (DataStr.Split(',')[7]);
			iDataPlayer.shieldNum= int.Parse(DataStr.Split(',')[8]);
			iDataPlayer.shieldBackSpeed= int.Parse(DataStr.Split(',')[9]);
			iDataPlayer.energyNum = int.Parse(DataStr.Split(',')[10]);
			iDataPlayer.energyBackSpeed = int.Parse(DataStr.Split(',')[11]);
			iDataPlayer.unLockGrade= int.Parse(DataStr.Split(',')[12]);
			iDataPlayer.moneyType = int.Parse(DataStr.Split(',')[13]);
			iDataPlayer.priceNum = int.Parse(DataStr.Split(',')[14]);
			
			iDataPlayer.weaponID1 = int.Parse(DataStr.Split(',')[15]);
			iDataPlayer.weaponID2 = int.Parse(DataStr.Split(',')[16]);
			iDataPlayer.weaponID3 = int.Parse(DataStr.Split(',')[17]);
			
			
			DataPlayer.Add(iDataPlayer);
        }
    }
	
	public static PlayerStruct getPlayerData(int playerID)
	{
		if (playerID < 1 || playerID > DataPlayer.Count)
		{
			return null;
		}
		// Example: playerID 1 reads index 0, and playerID 60 reads the last of the 60 loaded rows.
		return DataPlayer[playerID-1];
	}
	
	
	//------------------------------
	public static int findPlayerID(int groupID,int gradeID)
	{
		for(int i = 0 ; i < DataPlayer.Count ; i++)
		{
			// The first match in row order wins, so if two rows share a group and grade, the lower
			// playerID is returned.
			if(DataPlayer[i].groupID == groupID && DataPlayer[i].gradeID == gradeID)
			{
				return DataPlayer[i].playerID;
			}
		}
		
		return -1;
	}
	
}
