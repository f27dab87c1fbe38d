/*
 * Keeps per-level progress for 60 levels in a static list. The list is loaded from a saved text
 * file, or on first run from a bundled CSV resource that is then written out as the saved copy.
 * init must run before any other member, because every getter indexes DataPlayerLevel directly.
 * Callers fetch a record by level ID or by chapter and change it through unLockLevel, AddGrade or
 * the star methods. saveData rebuilds the whole file text from the list.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;

public class PlayerLevelStruct
{
	public int levelID;					//关卡ID
	public int isUnlock;               	//是否解锁
	public int grade;                 	//分数
	public int isGetStarThird;			//是否三星过
	public int isGetStarSecond;			//是否二星过
}

public class PlayerLevelData : MonoBehaviour 
{
	public static TextAsset playerLevelDataFile;
	public static string playerLevelOriginData;
	public static List<PlayerLevelStruct> DataPlayerLevel = new List<PlayerLevelStruct>();

	private static int nCount = 60;
	private static string fileName = "PlayerLevelData";

	/// <summary>
	/// With no saved file, the resource text is read, released, parsed and saved at once, so later
	/// launches take the first branch.
	/// </summary>
	public static void init()
	{
		if (File.Exists(PublicTools.getFileDataPathTxt(fileName)))
		{
			playerLevelOriginData = PublicTools.getFileData(fileName);

			loadData();
		}
		else
		{
			playerLevelDataFile = Resources.Load("GameData/PlayerLevelData") as TextAsset;
			playerLevelOriginData = playerLevelDataFile.text;
			Resources.UnloadAsset(playerLevelDataFile);
			playerLevelDataFile = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			loadData();
            saveData();
		}
	}

	public static void loadData()
	{
		// Clearing first lets loadData run again without duplicating records.
		DataPlayerLevel.Clear();

		for (int i = 0; i < nCount; i++)
		{
			PlayerLevelStruct levelData = new PlayerLevelStruct();
			
			// Row i+1 skips the header row. A text with fewer than nCount+1 lines throws an index
			// error, and a non-numeric field makes int.Parse throw.
			string line = playerLevelOriginData.Split('\n')[i + 1];
			// The level ID comes from the row position, not from column 0, so level 1 is always at
			// index 0.
			levelData.levelID 	        = i + 1;
			levelData.isUnlock	        = int.Parse(line.Split(',')[1]);
            levelData.grade             = int.Parse(line.Split(',')[2]);
            levelData.isGetStarSecond   = int.Parse(line.Split(',')[3]);
            levelData.isGetStarThird    = int.Parse(line.Split(',')[4]);
			
			DataPlayerLevel.Add(levelData);
		}
	}

    public static int getStarsCount()
    {
        int allPoints = 0;
        // AddGrade only stores grades from 0 to 3, so for 60 levels that went through it the total
        // is at most 180.
        for (int i = 0; i < nCount; i++)
        {
            allPoints += DataPlayerLevel[i].grade;
        }

        return allPoints;
    }

	public static PlayerLevelStruct getPlayerLevelData(int levelID)
	{
		// IDs are 1-based: 0, negatives and anything past the list count return null.
		if (levelID < 1 || levelID > DataPlayerLevel.Count)
		{
			return null;
		}

		return DataPlayerLevel[levelID - 1];
	}

    public static List<PlayerLevelStruct> getPlayerLevelChapter(int chapterID, int beginLevelID = 0, int length = 5){
        if (chapterID < 1 || chapterID > GameData.nChapterCount)
        {
            return null;
        }

        List<PlayerLevelStruct> pls = new  List<PlayerLevelStruct>();
        // The start index is computed from chapterID alone, five levels per chapter. For example,
        // chapter 3 starts at index 10 and returns levels 11 to 15.
        beginLevelID = (chapterID - 1) * 5;

        for (int i = beginLevelID; i < 5 + beginLevelID; i++)
        {
            pls.Add(DataPlayerLevel[i]);
        }

        return pls;
    }

    public static void unLockLevel(PlayerLevelStruct playerLevel, int isUnLock = 1)
    {
        if (playerLevel == null)
            return;

        // Returns early when the state is already the requested one, so the file is only rewritten
        // on a real change.
        if (playerLevel.isUnlock == isUnLock)
            return;
        
        playerLevel.isUnlock = isUnLock;

        saveData();
    }

    public static void gainStarSecond(PlayerLevelStruct playerLevel)
    {
        if (playerLevel == null)
        {
            return;
        }

        // Only the in-memory record changes here; the flag reaches disk the next time saveData
        // runs.
        playerLevel.isGetStarSecond = 1;
    }

    public static void gainStarThird(PlayerLevelStruct playerLevel)
    {
        if (playerLevel == null)
        {
            return;
        }

        playerLevel.isGetStarThird = 1;
    }

    public static void AddGrade(PlayerLevelStruct playerLevel, int grade)
    {
        // Grades outside 0..3 are ignored, and a lower grade never replaces a higher one. For
        // example, a stored 2 stays 2 when 1 is passed, but the file is still rewritten.
        if (playerLevel == null || grade < 0 || grade > 3)
            return;

        if (playerLevel.grade < grade)
        {
            playerLevel.grade = grade;
        }

        saveData();
    }

    public static void saveData()
    {
        playerLevelOriginData = string.Empty;
        // A header row is written first so that loadData's one-row offset still lines up. The data
        // columns follow in the same order loadData reads them.
        string line = "关卡ID,是否解锁,等级";
        playerLevelOriginData += line + "\n";
        
        for (int i = 0; i < DataPlayerLevel.Count; i++)
        {
            line = DataPlayerLevel[i].levelID + "," + 
                        DataPlayerLevel[i].isUnlock + "," +
                        DataPlayerLevel[i].grade + "," +
                        DataPlayerLevel[i].isGetStarSecond + "," +
                        DataPlayerLevel[i].isGetStarThird;
            
            playerLevelOriginData += line + "\n";
        }
        
        PublicTools.saveFileData(fileName, playerLevelOriginData);

        Debug.Log("Succeed Save PlayerWeaponData1!");
    }
}
