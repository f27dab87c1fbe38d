/*
 * Loads seven daily rewards from the GameData/SevenDayData text resource and serves them by day,
 * counted from 1. init must run first: it copies the text, unloads the asset and parses the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SevenDayStruct
{
	public int rewardType;		//奖励类型，1为金币，否则为钻石
	public int rewardNum;		//奖励数量
}

public static class SevenDayData 
{
	private static TextAsset sevenDayFile;
	private static string sevenDayOriginData;
	private static List<SevenDayStruct> DataSevenDay = new List<SevenDayStruct>();
	public static int nCount = 7;

	public static void init()
	{
		sevenDayFile = Resources.Load("GameData/SevenDayData") as TextAsset;
		sevenDayOriginData = sevenDayFile.text;
		Resources.UnloadAsset(sevenDayFile);
		sevenDayFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	
		loadData();
	}

	private static void loadData()
	{
		DataSevenDay.Clear();

		for( int i = 0; i < nCount; i++)
		{
			string line = sevenDayOriginData.Split('\n')[i + 1];

			SevenDayStruct sevenDayData = new SevenDayStruct();
			sevenDayData.rewardType = 	int.Parse(line.Split(',')[1]);
			sevenDayData.rewardNum = 	int.Parse(line.Split(',')[2]);

			DataSevenDay.Add(sevenDayData);
		}
	}

	//day从1开始
	public static SevenDayStruct getSevenDayData(int day)
	{
		// Day 1 maps to index 0; day 0, negative days, days past the loaded count and any call
		// before init return null.
		if (day <= 0 || day > DataSevenDay.Count)
		{
			return null;
		}
		return DataSevenDay[day - 1];
	}
}
