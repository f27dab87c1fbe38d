/*
 * Defines a chapter reward record (chapter, money type, amount) and a component that holds a
 * private static list of these records.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterRewaedStruct{
	public int chapterID;
	public int moneyType;
	public int rewardNum;
}

public class ChapterRewardData : MonoBehaviour {
	
    public static TextAsset chapterRewardDataFile;
	
	private static List<ChapterRewaedStruct> DataChapterReward = new List<ChapterRewaedStruct>();
	
	public static void init()
	{
	}
	
	private static void loadData()
	{
	}
	
	public static void getChapterRewardData(){
		
	}
}
