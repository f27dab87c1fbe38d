/*
 * Loads 40 task definitions from the bundled dailyMission CSV resource into a static list. Each
 * task has description text, a type, a numeric parameter and a reward. Lookup is by a 1-based task
 * ID, which is the task's row position in the file.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class TaskStruct
{
    public int taskID;            //任务sid
    public string taskInfo;          //任务描述
    public int taskType;          //任务内容( 通关，死亡炸弹，消灭其他动物，获得攻击';发射';导弹，水果碎片，空投砸人，获得金币，总共时间，得分）
    public int taskNum;           //任务参数
    public int taskReward;        //奖励
}

public class TaskData : MonoBehaviour 
{
    public static TextAsset taskDataFile;
    public static string taskOriginData;

    public static List<TaskStruct> DataTask = new List<TaskStruct>();

    /// <summary>
    /// nCount is public, so other code can read it or change how many rows the next loadData
    /// parses.
    /// </summary>
    public static int nCount = 40;

    public static void init()
    {
        taskDataFile = Resources.Load("GameData/dailyMission") as TextAsset;
        taskOriginData = taskDataFile.text;
        Resources.UnloadAsset(taskDataFile);
        taskDataFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadData();
    }

    public static void loadData()
    {
        DataTask.Clear();

        for (int i = 0; i < nCount; i++)
        {
            TaskStruct tempData = new TaskStruct();
            string line = taskOriginData.Split('\n')[i + 1];

            tempData.taskID = i + 1;
            // taskInfo is a plain comma-split field, so a description containing a comma would
            // shift the later columns.
            tempData.taskInfo = line.Split(',')[1];
            tempData.taskType = int.Parse(line.Split(',')[2]);
            tempData.taskNum = int.Parse(line.Split(',')[3]);
            tempData.taskReward = int.Parse(line.Split(',')[4]);

            DataTask.Add(tempData);
        }
    }

    public static TaskStruct getTaskData(int taskID = 1)
    {
        // Any ID from 1 to the list count is valid; others, including 0, return null. With no
        // argument, task 1 is returned.
        if (taskID <= 0 || taskID > DataTask.Count)
        {
            return null;
        }
        return DataTask[taskID - 1];
    }

}
