/*
 * Keeps the auto-aim target. init copies the AI, boss and snipe controls from GameController, and
 * each frame Update marks which of them are visible and locks the one nearest the screen centre.
 * init must run again when enemies change, and before the first Update, since it also fetches the
 * camera.
 */
using UnityEngine;
using System.Collections.Generic;

//自动锁定：在屏幕内看得见的敌人中锁定离屏幕中心最近的一个
public class LockAimDetect : SingletonDontDestroy<LockAimDetect> {
	[HideInInspector]
	public NPCControl currentLockedAI;	//当前锁定的敌人，没有时为null

	List<NPCControl> lockAimList = new List<NPCControl>();	//可以被锁定的敌人
	Camera mainCamera;

	//敌人有变化时重新取可以锁定的敌人
	public void init()
	{
		mainCamera = Camera.main;
		currentLockedAI = null;
		lockAimList.Clear();
		for(int i=0; i<GameController.instance.aiCtrl.Count; i++)
		{
			lockAimList.Add(GameController.instance.aiCtrl[i]);
		}
		if(GameController.instance.bossControl)
		{
			lockAimList.Add(GameController.instance.bossControl);
		}
		if(GameController.instance.snipeControl)
		{
			lockAimList.Add(GameController.instance.snipeControl);
		}
	}

	void Update()
	{
		NPCControl lockedAI = null;
		// Starting at 1 is above any visible distance from the centre, which is at most about
		// 0.707 at a corner, so any visible enemy can win; with none visible the lock becomes
		// null.
		float minDistance = 1f;
		for(int i=0; i<lockAimList.Count; i++)
		{
			NPCControl npc = lockAimList[i];
			if(!npc)
			{
				continue;
			}
			if(!npc.gameObject.active || npc.hasDeath)
			{
				npc.isVisible = false;
				continue;
			}

			//在摄像机前面并且在屏幕内
			Vector2 viewPos = npc.getThisAiScreenViewPos();
			// A camera-local z above 0 means in front of the camera; it also has to stay within
			// the far clip plane.
			float depth = mainCamera.transform.InverseTransformPoint(npc.transform.position).z;
			npc.isVisible = depth > 0f && depth < mainCamera.farClipPlane
				&& viewPos.x > 0f && viewPos.x < 1f && viewPos.y > 0f && viewPos.y < 1f;

			if(npc.isVisible)
			{
				float distance = Vector2.Distance(viewPos, new Vector2(0.5f, 0.5f));
				if(distance < minDistance)
				{
					minDistance = distance;
					lockedAI = npc;
				}
			}
		}
		currentLockedAI = lockedAI;
	}

	//锁定敌人在屏幕上的位置(0到1)
	public Vector2 getLockedAiScreenPos()
	{
		// Only valid while currentLockedAI is non-null.
		return currentLockedAI.getThisAiScreenViewPos();
	}

	//锁定敌人在屏幕上的宽和高
	public Vector2 getLockedAiWidthAndHeight()
	{
		return currentLockedAI.getThisAiWidthAndHeight();
	}
}
