/*
 * Loads the player's current level layout file, then caches that level's table entry in m_level.
 */
using UnityEngine;

// 当前关卡：进入关卡时读取关卡表和关卡布局文件(机器人出生点、AI出场信息)
public static class LeveLControl
{
	public static LevelStruct m_level;

	public static void init()
	{
		int levelID = GameData.currentPlayerLevel.levelID;

		LevelData.loadLevelInfoFile(levelID);
		m_level = LevelData.getLevelData(levelID);
	}
}
