/*
 * Owns the pool of Missile children. Awake deactivates them all. init and addDamage push weapon
 * values into the idle missiles, and shoot takes the first idle one, places it and launches it.
 * recycle and recycleAll put missiles back under this transform, inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissileControl : MonoBehaviour {

	public AIControl thisAi;

	[HideInInspector]
	public float weaponDamage;	//定义的武器的伤害

	[HideInInspector]
	public int weaponDamageType;	//定义的武器的伤害的类型

	public List<Missile> usingList = new List<Missile>();	//已经使用的列表
	public List<Missile> useableList = new List<Missile>();	//可用的列表
	private Missile[] thisMissile;	//定义的导弹的数组

	[HideInInspector]
	public MissileEmitType missileEmitType;	//生成的导弹的类型

	public bool isAI = true;	//是否为AI
	public int damagePerMissile = 10;	//每个导弹的伤害值

	void Awake () {
		//获得所有的Missile这个脚本
		thisMissile = transform.GetComponentsInChildren<Missile>();
		for(int i=0; i<thisMissile.Length; i++){
			this.useableList.Add(this.thisMissile[i]);
			this.useableList[i].gameObject.SetActiveRecursively(false);
		}
	}

	//初始化
	public void init(){
		// Only missiles in useableList receive the values, so missiles in flight keep their old
		// ones.
		for(int i=0; i<useableList.Count; i++){
			useableList[i].weaponDamage = weaponDamage;
			useableList[i].weaponDamageType = weaponDamageType;
			useableList[i].missileEmitType = missileEmitType;
		}
	}
	
	//子弹攻击力增益
	public void addDamage(float _addDamageRatioNum){
		// The argument is a percentage and each call compounds. For example, 100 with 20 gives
		// 120, and a second call with 20 gives 144.
		weaponDamage = weaponDamage*(1.0f+_addDamageRatioNum*0.01f);
		
		for(int i=0; i<useableList.Count; i++){
			useableList[i].weaponDamage = weaponDamage;
		}
	}

	public void setLayerMask(NPCType npcType){
		// Uses the fixed array, so missiles in flight get the new layer too.
		for(int i=0, m=thisMissile.Length; i<m; i++){
			thisMissile[i].setLayerMask(npcType);
		}
	}
	
	//生成武器
	public void shoot (Vector3 emitPos, Transform lockedGameobject, float _deViationAngle) {
		//如果锁定的游戏物体为空则不发射
		if(lockedGameobject == null){
			return;
		}
		//可用的导弹子弹数为0
		if(useableList.Count<1){
			return;
		}

		//设置锁定的游戏物体的方向
		useableList[0].transform.forward = (lockedGameobject.position - emitPos).normalized;
		useableList[0].gameObject.SetActiveRecursively(true);
		useableList[0].transform.parent = SingletonDontDestroy<WeaponRecycleAll>.Instance.thisTransform;
		useableList[0].transform.position = emitPos;
		useableList[0].shoot(lockedGameobject, _deViationAngle);
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}

	//回收
	public void recycle(Missile obj){
		// Only a missile in flight is returned; a second recycle does nothing. Its script is
		// disabled and it is moved back under this transform.
		if(this.usingList.Remove(obj)){
			this.useableList.Add(obj);
			obj.enabled = false;
			obj.transform.parent = this.transform;	//原始的父物体
			obj.gameObject.SetActiveRecursively(false);
		}
	}

	//回收所有
	public void recycleAll(){
		for(int i=0, m=usingList.Count; i<m; i++){
			usingList[i].transform.parent = this.transform;
			usingList[i].gameObject.SetActiveRecursively(false);
			this.useableList.Add(usingList[i]);
		}
		usingList.Clear();
	}
}
