/*
 * Reads 36 star reward rows from a bundled CSV resource into a private list. Each row gives a
 * currency type and an amount, and the rows are reachable only through a 1-based lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class StarAwardStruct
{
    public int starAwardID;
    public int moneyType;     //类型
    public int moneyNum;   //拥有数目
}

public class StarAwardData 
{
    public static TextAsset starAwardFile;
    public static string starAwardOriginData;

    private static int nCount = 36;

    private static List<StarAwardStruct> DataStarAward = new List<StarAwardStruct>();

    public static void init()
    {
        starAwardFile = Resources.Load("GameData/StarAward") as TextAsset;
        starAwardOriginData = starAwardFile.text;
        Resources.UnloadAsset(starAwardFile);
        starAwardFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadData();
    }

    private static void loadData()
    {
        DataStarAward.Clear();

        string line = string.Empty;
        for (int i = 0; i < nCount; i++)
        {
            StarAwardStruct tempData = new StarAwardStruct();
            // Row i+1 skips the header. The award ID comes from the row position, so column 0 is
            // not used.
            line = starAwardOriginData.Split('\n')[i + 1];

            tempData.starAwardID = i + 1;
            tempData.moneyType = int.Parse(line.Split(',')[1]);
            tempData.moneyNum = int.Parse(line.Split(',')[2]);

            DataStarAward.Add(tempData);
        }
    }

    public static StarAwardStruct getStarAwardData(int index = 1)
    {
        // The index is 1-based: 0, negatives and values past the list count return null. With no
        // argument the first award is returned.
        if (index < 1 || index > DataStarAward.Count)
        {
            return null;
        }

        return DataStarAward[index - 1];
    }
}
