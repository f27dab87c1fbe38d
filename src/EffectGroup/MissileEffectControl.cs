/*
 * Keeps a pool of the MissileEffect children. Awake deactivates each one and links it back here.
 * play moves the first free effect to a position and starts it, and recycle or recycleAll
 * deactivate effects and return them to the free list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissileEffectControl : MonoBehaviour {

	[HideInInspector]
	public List<MissileEffect> usingList = new List<MissileEffect>();		//已使用的列表
	[HideInInspector]
	public List<MissileEffect> useableList = new List<MissileEffect>();		//可用的列表

	void Awake(){
		//初始化两个列表，包括已使用和可用的
		MissileEffect[] effects = transform.GetComponentsInChildren<MissileEffect>();
		for(int i=0; i<effects.Length; i++){
			useableList.Add(effects[i]);
			effects[i].gameObject.SetActiveRecursively(false);
			effects[i].effectCtrl = this;
		}
	}

	/// <summary>
	/// Nothing plays on low quality or when every pooled effect is busy, since no new effect is
	/// created.
	/// </summary>
	public void play(Vector3 pos){
		
		if(GlobalData.qualityLevel == Quality.Low){
			return;
		}
		
		if(useableList.Count<1){
			return;
		}
		//设置为可使用的列表上的游戏物体的位置
		useableList[0].transform.position = pos;
		//设置游戏物体的激活状态
		useableList[0].gameObject.SetActiveRecursively(true);
		//播放这个游戏物体
		useableList[0].play();
		//将这个游戏物体添加进已经使用的列表
		usingList.Add(useableList[0]);
		//将这个游戏物体移除可以使用的列表
		useableList.RemoveAt(0);
	}

	//回收的方法，传递要回收的上一个游戏物体
	public void recycle(MissileEffect obj){
		//已经使用的列表去移除保存要回收的游戏物体
		if(usingList.Remove(obj)){
			//要回收的游戏物体激活状态取消
			obj.gameObject.SetActiveRecursively(false);
			//回收的物体放进可以使用的列表中
			useableList.Add(obj);
		}
	}

	public void recycleAll(){
		//已使用的列表中的物体全部失活，并且放进可以使用的列表中
		for(int i=0; i<usingList.Count; i++){
			usingList[i].gameObject.SetActiveRecursively(false);
			useableList.Add(usingList[i]);
		}
		usingList.Clear();		//清空已使用的列表
	}
}
