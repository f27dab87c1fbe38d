/*
 * Tracks UTC Unix seconds and spots a new day by comparing today's day index with the saved
 * LASTDAY value. If they differ, it stores the new day and resets the daily tasks.
 */
using UnityEngine;

//日期时间控制：当前时间（秒），以及跨天检测
//天数的划分与每日奖励(Platform)相同：Unix秒数 / 一天的秒数
public static class DateTimeControl {
	private const long XDAY = 24 * 60 * 60;
	private static System.DateTime unixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

	//刷新今天，与上次保存的日期不同则为新的一天，刷新每日任务
	public static void init(){
		// Day 1 begins at 86400 s, so days roll over at UTC midnight, not at local midnight.
		int today = (int)(getNowTimeSeconds() / XDAY);
		
		if(PlayerPrefs.GetInt("LASTDAY", -1) != today){
			PlayerPrefs.SetInt("LASTDAY", today);
			TaskControl.newDay();
		}
	}

	//当前时间，Unix秒数（不能调用Platform.GetServerTime，它在没有activity时会调用这里）
	public static long getNowTimeSeconds(){
		return (long)(System.DateTime.UtcNow - unixEpoch).TotalSeconds;
	}
}
