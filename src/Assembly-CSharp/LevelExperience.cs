/*
 * Loads the level experience table from GameData/levelExperience and keeps one entry per grade in
 * a static list. init keeps the asset text, releases the asset and calls loadData. loadData builds
 * 50 entries from the lines after the header. getLevelExperienceData then indexes that list by
 * 1-based grade and returns null outside 1 to Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelExperienceStruct 
{
    public int gradeID;
    public int experienceNum;
}	

public class LevelExperience : MonoBehaviour 
{
    public static TextAsset levelExperienceDataFile;
    public static string levelExperienceOriginData;
    
    public static List<LevelExperienceStruct> DataLevelExperience = new List<LevelExperienceStruct>();
    private static int nCount = 50;
    
    public static void init()
    {
        //加读内存
        levelExperienceDataFile = Resources.Load("GameData/levelExperience") as TextAsset;
        levelExperienceOriginData = levelExperienceDataFile.text;
        Resources.UnloadAsset(levelExperienceDataFile);
        levelExperienceDataFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadData();
		
    }
    
	public static void loadData()
    {
		DataLevelExperience.Clear();
        for (int i = 0; i < nCount; i++)
        {
            LevelExperienceStruct iDataLevelExperience = new LevelExperienceStruct();
            string[] DataStr = levelExperienceOriginData.Split('\n')[i + 1].Split(',');

            // Grade comes from row order and only column 1 is read, so the first data line becomes
            // grade 1 and the text needs at least 51 lines.
            iDataLevelExperience.gradeID = i + 1;
            iDataLevelExperience.experienceNum = int.Parse(DataStr[1]);
           

            DataLevelExperience.Add(iDataLevelExperience);
			
			
			
        }
    }

    public static LevelExperienceStruct getLevelExperienceData(int gradeID)
    {
        if (gradeID < 1 || gradeID > DataLevelExperience.Count)
        {
            return null;
        }

        return DataLevelExperience[gradeID - 1];
    }
}
