/*
 * Chooses which of the current level's AIs appear, group by group. init picks the smallest
 * non-zero selfGroup as the first group and puts its AIs, plus every group-0 AI, into
 * m_appearGroup. OnSeaAI records each AI passed in. Once every member of the current group is
 * recorded, it gathers the AIs whose waitSeaGroup equals that group, makes their group current,
 * replaces m_appearGroup and returns true.
 */
using UnityEngine;
using System.Collections.Generic;

// 当前关卡AI的分组出场：selfGroup为0的AI等待时间或地点触发，其余AI按组出场，
// 一组全部进入天界后出场等待这一组(waitSeaGroup)的下一组
public static class AILevelData
{
	// 这次要出场的AI(关卡中的序号，从1开始)
	public static List<int> m_appearGroup = new List<int>();
	// 当前关所有AI数量
	public static int m_aiCount;
	
	// 当前出场的组
	private static int currentGroup;
	// 已进入天界的AI
	private static List<int> seaAiID = new List<int>();
	
	public static void init()
	{
		LevelStruct level = LeveLControl.m_level;
		
		m_aiCount = level.aiCount;
		seaAiID.Clear();
		
		// 最先出场的组
		currentGroup = 0;
		for (int i = 0; i < level.aiCount; i++)
		{
			// Example: selfGroup {0,2,1,2} gives currentGroup 1. If every entry is 0, currentGroup
			// stays 0 and all AIs are listed below.
			if (level.selfGroup[i] != 0 && (currentGroup == 0 || level.selfGroup[i] < currentGroup))
			{
				currentGroup = level.selfGroup[i];
			}
		}
		
		// 第一组和等待触发的AI一开始就创建
		m_appearGroup = new List<int>();
		for (int i = 0; i < level.aiCount; i++)
		{
			if (level.selfGroup[i] == 0 || level.selfGroup[i] == currentGroup)
			{
				// Stores levelAiID values, not array indexes.
				m_appearGroup.Add(level.levelAiID[i]);
			}
		}
	}
	
	// 重新开始本关
	public static void reset()
	{
		init();
	}
	
	// AI进入天界：这一组全部进入天界并且有下一组时返回true，m_appearGroup为下一组
	public static bool OnSeaAI(int levelAiID)
	{
		LevelStruct level = LeveLControl.m_level;
		
		seaAiID.Add(levelAiID);
		
		for (int i = 0; i < level.aiCount; i++)
		{
			if (level.selfGroup[i] == currentGroup && !seaAiID.Contains(level.levelAiID[i]))
			{
				return false;
			}
		}
		
		List<int> nextGroup = new List<int>();
		int nextGroupID = 0;
		for (int i = 0; i < level.aiCount; i++)
		{
			if (level.selfGroup[i] != 0 && level.waitSeaGroup[i] == currentGroup)
			{
				nextGroup.Add(level.levelAiID[i]);
				// If the followers carry different selfGroup values, the last one read becomes the
				// current group.
				nextGroupID = level.selfGroup[i];
			}
		}
		
		// With no following group, m_appearGroup keeps the old group and the caller gets false.
		if (nextGroup.Count == 0)
		{
			return false;
		}
		
		currentGroup = nextGroupID;
		m_appearGroup = nextGroup;
		return true;
	}
}
