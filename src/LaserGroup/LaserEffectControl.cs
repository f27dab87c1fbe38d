/*
 * Pools the LaserEffect children the same way MissileEffectControl pools explosions. The one
 * difference is that each effect's script is disabled while it is idle, so its Update timer only
 * runs between play and recycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserEffectControl : MonoBehaviour {

	List<LaserEffect> useableList = new List<LaserEffect>();		//可用列表
	List<LaserEffect> usingList = new List<LaserEffect>();			//已经用过的

	void Awake(){
		//将可用和已经用过的两个列表初始化
		LaserEffect[] effects = transform.GetComponentsInChildren<LaserEffect>();
		for(int i=0; i<effects.Length; i++){
			// Every pooled effect ends up inactive, with its script off, parked at (0,-100,0), and
			// pointing back to this controller.
			effects[i].transform.position = new Vector3(10000,10000,10000);
			effects[i].enabled = false;
			effects[i].effectCtrl = this;
			this.useableList.Add(effects[i]);
			effects[i].gameObject.SetActiveRecursively(false);
			effects[i].transform.position = new Vector3(0,-100,0);
		}
	}

	public void recycle(LaserEffect laserEffect){
		if(this.usingList.Remove(laserEffect)){
			laserEffect.gameObject.SetActiveRecursively(false);
			this.useableList.Add(laserEffect);
		}
	}

	public void recycleAll(){
		for(int i=0, m=usingList.Count; i<m; i++){
			usingList[i].gameObject.SetActiveRecursively(false);
			this.useableList.Add(usingList[i]);
		}
		usingList.Clear();
	}

	/// <summary>
	/// play turns the script back on before calling play, so the effect's own timer can return it
	/// to this pool.
	/// </summary>
	public void play(Vector3 playPosition){
		
		if(GlobalData.qualityLevel == Quality.Low){
			return;
		}

		// With no free effect the call is dropped, so the number of children caps how many lasers
		// show at once.
		if(useableList.Count<=0){
			return;
		}
		//设置为被激活
		useableList[0].gameObject.SetActiveRecursively(true);
		//开启脚本
		useableList[0].enabled = true;
		//设置爆炸游戏物体的位置
		useableList[0].transform.position = playPosition;
		//播放这个位置的游戏物体
		useableList[0].play();
		//已使用得游戏物体啊添加进定义的链表里面
		usingList.Add(useableList[0]);
		//可用的列表里面的爆炸游戏物体移除
		useableList.RemoveAt(0);
	}
}
