/*
 * Loads the enemy table from the GameData/AIData text asset and keeps it as a static list of
 * AIStruct rows. init reads the asset's text into aiOriginData, releases the asset, then calls
 * loadData. loadData parses nCount comma-separated rows that follow a header line. getAIData and
 * getAiModelID look rows up by 1-based ID, which equals row position. Called before init, they see
 * an empty list and take their out-of-range branches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//AI struct
public class AIStruct 
{
    public int aiID;
    public string strAiDescribe;
    public int aiModelID;
    public string aiModelPath;
    public int bloodNum;
    public int bloodBase;
    public int shieldNum;
    public int shieldBackSpeed;
    public int walkSpeed;
    public int aiWeapon1ID;
    public int aiWeapon2ID;
    public int aiWeapon3ID;
    public int aiType;
    public int eludeRatio;
    public int eludeCDTime;
}

public class AIData : MonoBehaviour 
{
    public static TextAsset aiDataFile;
    public static string aiOriginData;
    
    public static List<AIStruct> DataAI = new List<AIStruct>();
    /// <summary>
    /// loadData parses this many data rows, so the text must hold at least nCount+1 lines or the
    /// row index throws.
    /// </summary>
    public static int nCount = 200;//目前敌人数目

    //数据初识化
    public static void init()
    {
        //加读内存
        aiDataFile = Resources.Load("GameData/AIData") as TextAsset;
        aiOriginData = aiDataFile.text;
        Resources.UnloadAsset(aiDataFile);
        aiDataFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadData();
    }

    public static void loadData()
    {
        DataAI.Clear();
        for (int i = 0; i < nCount; ++i)
        {
            AIStruct iDataAI = new AIStruct();
            // The ID comes from row position, not from column 0, which is never read; line i+1,
            // after the header, becomes aiID i+1.
            iDataAI.aiID = i + 1;

            string[] DataStr = aiOriginData.Split('\n')[i+1].Split(',');

            iDataAI.strAiDescribe = DataStr[1];
            iDataAI.aiModelID = int.Parse(DataStr[2]);
            iDataAI.aiModelPath = DataStr[3];
            // Columns are not in field order: the shield values sit in columns 4-5, ahead of blood
            // in columns 6-7.
            iDataAI.shieldNum = int.Parse(DataStr[4]);
            iDataAI.shieldBackSpeed = int.Parse(DataStr[5]);
            iDataAI.bloodNum = int.Parse(DataStr[6]);
            iDataAI.bloodBase = int.Parse(DataStr[7]);
            iDataAI.walkSpeed = int.Parse(DataStr[8]);
            iDataAI.aiWeapon1ID = int.Parse(DataStr[9]);
            iDataAI.aiWeapon2ID = int.Parse(DataStr[10]);
            iDataAI.aiWeapon3ID = int.Parse(DataStr[11]);
            iDataAI.aiType = int.Parse(DataStr[12]);
            iDataAI.eludeRatio = int.Parse(DataStr[13]);
            iDataAI.eludeCDTime = int.Parse(DataStr[14]);
            DataAI.Add(iDataAI); 
        }
    }

    public static AIStruct getAIData(int aiID)
    {
        // Example: with 200 rows, aiID 200 maps to index 199, while 0 or 201 returns null.
        if(aiID < 1 || aiID > DataAI.Count)
        {
            return null;
        }

        return DataAI[aiID - 1];
    }
    
    //---------------------------------------------------------
    public static int getAiModelID(int aiID)
    {

        if (aiID < 1 || aiID > DataAI.Count)
        {
            Debug.LogError("load aiData error ...");
            return 0;
        }
        return DataAI[aiID - 1].aiModelID;
    }

}
