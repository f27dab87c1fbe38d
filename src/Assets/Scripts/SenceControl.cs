/*
 * Holds scene-placed objects for a level: decoration that is hidden at worst quality, snipe routes
 * and boss points. setCurrentSnipePath clamps the index into range and copies the chosen route's
 * children, in sibling order, as its waypoints.
 */
using UnityEngine;

// 关卡场景中摆放的物体：最低画质隐藏的装饰、狙击NPC的路线、Boss的巡逻点
public class SenceControl : Singleton<SenceControl>
{
	// 最低画质时隐藏的物体
	public GameObject[] worstHideObjects = new GameObject[0];
	// 狙击NPC的路线，每条路线的子物体按顺序是路点
	public Transform[] snipePaths;
	// Boss巡逻的点
	public Transform[] bossShipPoints;
	// 灯光方向
	public Transform lightDirection;
	
	// 当前狙击路线的路点
	[HideInInspector]
	public Transform[] currentSnipePathPoints;
	
	public void HideWorstHideObject()
	{
		for (int i = 0; i < worstHideObjects.Length; i++)
		{
			worstHideObjects[i].SetActiveRecursively(false);
		}
	}
	
	// 选择狙击NPC走的路线
	public void setCurrentSnipePath(int pathIndex)
	{
		// Example: index 5 with three routes uses route 2, and -1 becomes 0.
		if (pathIndex >= snipePaths.Length)
		{
			pathIndex = snipePaths.Length - 1;
		}
		if (pathIndex < 0)
		{
			pathIndex = 0;
		}
		
		Transform path = snipePaths[pathIndex];
		currentSnipePathPoints = new Transform[path.childCount];
		for (int i = 0; i < path.childCount; i++)
		{
			currentSnipePathPoints[i] = path.GetChild(i);
		}
	}
}
