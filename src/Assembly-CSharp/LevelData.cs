/*
 * Holds per-level configuration built from text resources. init reads the LevelData table and
 * loadData appends one LevelStruct per row. loadLevelInfoFile then reads a separate "levelN" file
 * and writes the robot start pose and per-AI spawn data into that same shared LevelStruct, so init
 * must run before it. getLevelAim reads a "levelNAim" file and returns positions without touching
 * the table. Both per-level loaders overwrite the shared levelInfoOriginData on each call.
 */
using System;
using System.Text;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class LevelStruct
{
	//	for level 
	public int levelID;
	public LevelMode currentLevelMode;
	
	public string mapStr;
	public string levelName;
	public string levelIntr;
	public int rewardGoldNum;
	
	public int evaluateOneType;
	public int evaluateOneNum;
	public int evaluateTwoType;
	public int evaluateTwoNum;
	
	public int baseExperienceNum;
	public int finishGameTime;//秒
	// for player
	public Vector3 robotPosition;
	public Vector3 robotRotation;
	// for aimodel
	public int aiCount;
	
	/// <summary>
	/// Every array below is sized to aiCount, and index i describes the same AI in each of them.
	/// </summary>
	public int[] levelAiID;
	public int[] aiID;
	public int[] NPCType;
	public int[] selfGroup;
	public int[] waitSeaGroup;
	public Vector3[] spawnPosition;
	public Vector3[] spawnRotation;
	public int[] triggerTime;
}

public class LevelData : MonoBehaviour {
	
    public static TextAsset levelDataFile;
    public static string levelOriginData;
    
    public static TextAsset levelInfoFile;
    public static string levelInfoOriginData;
    
	/// <summary>
	/// The list is 0-based while level IDs are 1-based, so level n sits at index n-1.
	/// </summary>
	private static List<LevelStruct> DataLevel = new List<LevelStruct>();
	private static List<string> levelName = new List<string>();
	private static List<string> levelIntr = new List<string>();
	
    private static int nCount = 60;
	
	public static void init()
	{
		//加读内存
		levelDataFile = Resources.Load("GameData/LevelData") as TextAsset;
		levelOriginData = levelDataFile.text;
		Resources.UnloadAsset(levelDataFile);
		levelDataFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		loadData();
	}
	
	
    /// <summary>
    /// Appends rows without clearing the list first, so the list index matches the level ID only
    /// when this runs once on an empty list.
    /// </summary>
    private static void loadData()
    {
		string DataStr;
        for (int i = 0; i < nCount; i++)
        {
			
            LevelStruct iDataLevel = new LevelStruct();
			
			iDataLevel.levelID = i + 1;
			// Line i+1 skips the header line. Columns 0 and 1 are not read, and levelID comes from
			// the row's position.
			DataStr = levelOriginData.Split('\n')[i+1];
        	// Column 2 holds a number that is cast straight to LevelMode.
        	iDataLevel.currentLevelMode = (LevelMode)int.Parse(DataStr.Split(',')[2]);
			iDataLevel.mapStr = DataStr.Split(',')[3];
			iDataLevel.levelName = DataStr.Split(',')[4];
			iDataLevel.levelIntr = DataStr.Split(',')[5];
			iDataLevel.rewardGoldNum = int.Parse(DataStr.Split(',')[6]);

			iDataLevel.evaluateOneType = int.Parse(DataStr.Split(',')[7]);
			iDataLevel.evaluateOneNum = int.Parse(DataStr.Split(',')[8]);
			iDataLevel.evaluateTwoType = int.Parse(DataStr.Split(',')[9]);
			iDataLevel.evaluateTwoNum = int.Parse(DataStr.Split(',')[10]);
			iDataLevel.baseExperienceNum = int.Parse(DataStr.Split(',')[11]);

			DataLevel.Add(iDataLevel);
        }
    }
	
	public static LevelStruct getLevelData(int levelID)
	{
		if (levelID < 1 || levelID > DataLevel.Count)
		{
			return null;
		}
		return DataLevel[levelID - 1];
	}
	
	public static void loadLevelInfoFile(int levelID)
	{
		StringBuilder strBuilder = new StringBuilder("GameData/LevelInfo/level");
		strBuilder.Append(levelID.ToString());
		
		// For level 5 the path is "GameData/LevelInfo/level5".
		levelInfoFile = Resources.Load(strBuilder.ToString()) as TextAsset;
		levelInfoOriginData = levelInfoFile.text;
		Resources.UnloadAsset(levelInfoFile);
		levelInfoFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		string DataStr = levelInfoOriginData.Split('\n')[0];
		string[] position = DataStr.Split(',');
		// Floats are parsed with InvariantCulture, so a decimal point is expected whatever the
		// device locale.
		DataLevel[levelID - 1].robotPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), float.Parse(position[2], CultureInfo.InvariantCulture));
		
		DataStr = levelInfoOriginData.Split('\n')[1];
		string[] rotation = DataStr.Split(',');
		DataLevel[levelID - 1].robotRotation = new Vector3(float.Parse(rotation[0], CultureInfo.InvariantCulture), float.Parse(rotation[1], CultureInfo.InvariantCulture), float.Parse(rotation[2], CultureInfo.InvariantCulture));

		DataStr = levelInfoOriginData.Split('\n')[2];
		int aiCount = int.Parse(DataStr);
		DataLevel[levelID-1].aiCount = aiCount;
		DataLevel[levelID - 1].aiID = new int[aiCount];
		DataLevel[levelID - 1].levelAiID = new int[aiCount];
		DataLevel[levelID - 1].selfGroup = new int[aiCount];
		DataLevel[levelID - 1].waitSeaGroup = new int[aiCount];
		DataLevel[levelID - 1].spawnPosition = new Vector3[aiCount];
		DataLevel[levelID - 1].spawnRotation = new Vector3[aiCount];
		DataLevel[levelID - 1].triggerTime = new int[aiCount];
		
		for (int i = 0; i < aiCount; i++)
		{			
			// The first line of each block is fetched but its contents are not used. levelAiID is
			// simply the AI's 1-based position in the file.
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 3];
			DataLevel[levelID-1].levelAiID[i] = i + 1;
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 4];
			DataLevel[levelID - 1].aiID[i] = int.Parse(DataStr);
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 5];
			DataLevel[levelID - 1].selfGroup[i] = int.Parse(DataStr);
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 6];
			DataLevel[levelID - 1].waitSeaGroup[i] = int.Parse(DataStr);
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 7];
			string[] AiPosition = DataStr.Split(',');
			DataLevel[levelID - 1].spawnPosition[i] = new Vector3(float.Parse(AiPosition[0], CultureInfo.InvariantCulture), float.Parse(AiPosition[1], CultureInfo.InvariantCulture), float.Parse(AiPosition[2], CultureInfo.InvariantCulture));
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 8];
			string[] AiRotation = DataStr.Split(',');
			DataLevel[levelID - 1].spawnRotation[i] = new Vector3(float.Parse(AiRotation[0], CultureInfo.InvariantCulture), float.Parse(AiRotation[1], CultureInfo.InvariantCulture), float.Parse(AiRotation[2], CultureInfo.InvariantCulture));
			DataStr = levelInfoOriginData.Split('\n')[i * 7 + 9];
			DataLevel[levelID - 1].triggerTime[i] = int.Parse(DataStr);
		}
	}
	
	public static Vector3[] getLevelAim(int levelID)
	{
		StringBuilder strBuilder = new StringBuilder("GameData/LevelInfo/level");
		strBuilder.Append(levelID.ToString()+"Aim");
		levelInfoFile = Resources.Load(strBuilder.ToString()) as TextAsset;
		levelInfoOriginData = levelInfoFile.text;
		Resources.UnloadAsset(levelInfoFile);
		levelInfoFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		string DataStr;
		
		DataStr = levelInfoOriginData.Split('\n')[0];
		
		int aimCount = int.Parse(DataStr);	
		
		Vector3[] aimPositions=new Vector3[aimCount];
		for (int i = 0; i < aimCount; i++)
		{				
			DataStr = levelInfoOriginData.Split('\n')[i + 1];
			string[] AiPosition = DataStr.Split(',');
			aimPositions[i] = new Vector3(float.Parse(AiPosition[0], CultureInfo.InvariantCulture), float.Parse(AiPosition[1], CultureInfo.InvariantCulture), float.Parse(AiPosition[2], CultureInfo.InvariantCulture));
		}
		return aimPositions;
	}
	
	
}
