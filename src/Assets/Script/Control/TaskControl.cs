/*
 * Holds three daily tasks and eight day counters, all mirrored in PlayerPrefs. init loads the task
 * IDs, claim states and counters, and redraws the tasks through newDay if any stored ID doesn't
 * resolve. Each counter setter stores and saves its value, then calls lookOverTaskState. That
 * method recomputes progress and completion from the counters and raises
 * UIEveryDayTask.hasTaskOver while a finished task is unclaimed. setGetReward pays a task's gold
 * at most once per day.
 */
using UnityEngine;
using System.Collections.Generic;

//每日任务控制：每天从任务表(dailyMission)中随机抽取3个不同的任务，当天内不变
//跨天(DateTimeControl.init)时重新抽取任务，当天的统计和领奖状态清零
public static class TaskControl {
	private const int taskCount = 3;//每日任务个数
	/// <summary>
	/// Slots are null until init or newDay fills them, which is why the loops below check for null.
	/// </summary>
	public static TaskStruct[] tasks = new TaskStruct[taskCount];
	public static int[] currentTaskRecord = new int[taskCount];//任务进度
	public static int[] currentOverTaskState = new int[taskCount];//是否完成，1为完成
	public static int[] currentGetTaskState = new int[taskCount];//是否领取奖励，1为已领取
	
	//当天的统计
	public static int killNPCNum = 0;//击落NPC（机器人和飞行NPC）
	public static int killNPCRobotNum = 0;//击落NPC机器人
	public static int killNPCFlyNum = 0;//击落飞行NPC
	public static int overLevelNum = 0;//通关
	public static int overWipeOutNum = 0;//通关歼灭模式
	public static int overDefenseNum = 0;//通关防守模式
	public static int overSnipeNum = 0;//通关狙击模式
	public static int overBossNum = 0;//通关Boss模式
	
	public static void init(){
		bool hasTasks = true;
		for(int i=0;i<taskCount;i++){
			// Keys 1 to 3 map to slots 0 to 2. A missing key reads as 0, and if the lookup returns
			// null the slot stays empty and a redraw follows.
			tasks[i] = TaskData.getTaskData(PlayerPrefs.GetInt("TASKID"+(i+1)));
			if(tasks[i] == null){
				hasTasks = false;
			}
			currentGetTaskState[i] = PlayerPrefs.GetInt("TASKGETSTATE"+(i+1));
		}
		
		killNPCNum = PlayerPrefs.GetInt("KILLNPCNUM");
		killNPCRobotNum = PlayerPrefs.GetInt("KILLNPCROBOTNUM");
		killNPCFlyNum = PlayerPrefs.GetInt("KILLNPCFLYNUM");
		overLevelNum = PlayerPrefs.GetInt("OVERLEVELNUM");
		overWipeOutNum = PlayerPrefs.GetInt("OVERWIPEOUTNUM");
		overDefenseNum = PlayerPrefs.GetInt("OVERDEFENSENUM");
		overSnipeNum = PlayerPrefs.GetInt("OVERSNIPENUM");
		overBossNum = PlayerPrefs.GetInt("OVERBOSSNUM");
		
		// Counters are loaded before this point, so lookOverTaskState computes progress from the
		// saved totals.
		if(!hasTasks){
			newDay();
		}else{
			lookOverTaskState();
		}
	}
	
	//新的一天：重新抽取任务，统计和领奖状态清零
	public static void newDay(){
		// Working on a copy and removing each pick keeps the three tasks distinct. The table needs
		// at least three entries.
		List<TaskStruct> pool = new List<TaskStruct>(TaskData.DataTask);
		for(int i=0;i<taskCount;i++){
			// The int overload excludes the upper bound, so index runs from 0 to Count-1.
			int index = Random.Range(0, pool.Count);
			tasks[i] = pool[index];
			pool.RemoveAt(index);
			PlayerPrefs.SetInt("TASKID"+(i+1), tasks[i].taskID);
			
			currentGetTaskState[i] = 0;
			PlayerPrefs.SetInt("TASKGETSTATE"+(i+1), 0);
		}
		
		// Each setter saves its value and re-evaluates, so after these calls the completion flags
		// match the new tasks with zero progress.
		setKillNPCNum(0);
		setKillNPCRobotNum(0);
		setKillNPCFlyNum(0);
		setOverLevelNum(0);
		setOverWipeOutNum(0);
		setOverDefenseNum(0);
		setOverSnipeNum(0);
		setOverBossNum(0);
	}
	
	//领取奖励（金币），taskNo从1开始
	public static void setGetReward(int taskNo){
		// taskNo 1 maps to slot 0 and to key TASKGETSTATE1.
		int i = taskNo - 1;
		// Out-of-range numbers, empty slots and already-claimed tasks return without paying gold.
		if(i < 0 || i >= taskCount || tasks[i] == null || currentGetTaskState[i] == 1){
			return;
		}
		
		GameData.AddGold(tasks[i].taskReward);
		currentGetTaskState[i] = 1;
		PlayerPrefs.SetInt("TASKGETSTATE"+taskNo, 1);
	}
	
	//根据统计刷新任务进度和完成状态，有完成未领取的任务则显示提示
	public static void lookOverTaskState(){
		UIEveryDayTask.hasTaskOver = false;
		for(int i=0;i<taskCount;i++){
			if(tasks[i] == null){
				continue;
			}
			
			currentTaskRecord[i] = getTaskRecord((TaskType)tasks[i].taskType);
			// Example: taskNum 5 and a counter of 7 give progress 7 and state 1. Progress isn't
			// capped at taskNum.
			currentOverTaskState[i] = currentTaskRecord[i] >= tasks[i].taskNum ? 1 : 0;
			
			if(currentOverTaskState[i] == 1 && currentGetTaskState[i] == 0){
				UIEveryDayTask.hasTaskOver = true;
			}
		}
	}
	
	private static int getTaskRecord(TaskType taskType){
		switch(taskType){
		case TaskType.KillNPC:
			return killNPCNum;
		case TaskType.KillNPCRobot:
			return killNPCRobotNum;
		case TaskType.KillNPCFly:
			return killNPCFlyNum;
		case TaskType.OverLevel:
			return overLevelNum;
		case TaskType.OverWipeOut:
			return overWipeOutNum;
		case TaskType.OverDefense:
			return overDefenseNum;
		case TaskType.OverSnipe:
			return overSnipeNum;
		case TaskType.OverBoss:
			return overBossNum;
		}
		// A task type not listed counts 0 progress, so such a task is complete only when its
		// taskNum is 0 or less.
		return 0;
	}
	
	/// <summary>
	/// Each setter takes the new total, not an increment.
	/// </summary>
	public static void setKillNPCNum(int num){
		killNPCNum = num;
		PlayerPrefs.SetInt("KILLNPCNUM", num);
		lookOverTaskState();
	}
	
	public static void setKillNPCRobotNum(int num){
		killNPCRobotNum = num;
		PlayerPrefs.SetInt("KILLNPCROBOTNUM", num);
		lookOverTaskState();
	}
	
	public static void setKillNPCFlyNum(int num){
		killNPCFlyNum = num;
		PlayerPrefs.SetInt("KILLNPCFLYNUM", num);
		lookOverTaskState();
	}
	
	public static void setOverLevelNum(int num){
		overLevelNum = num;
		PlayerPrefs.SetInt("OVERLEVELNUM", num);
		lookOverTaskState();
	}
	
	public static void setOverWipeOutNum(int num){
		overWipeOutNum = num;
		PlayerPrefs.SetInt("OVERWIPEOUTNUM", num);
		lookOverTaskState();
	}
	
	public static void setOverDefenseNum(int num){
		overDefenseNum = num;
		PlayerPrefs.SetInt("OVERDEFENSENUM", num);
		lookOverTaskState();
	}
	
	public static void setOverSnipeNum(int num){
		overSnipeNum = num;
		PlayerPrefs.SetInt("OVERSNIPENUM", num);
		lookOverTaskState();
	}
	
	public static void setOverBossNum(int num){
		overBossNum = num;
		PlayerPrefs.SetInt("OVERBOSSNUM", num);
		lookOverTaskState();
	}
}
