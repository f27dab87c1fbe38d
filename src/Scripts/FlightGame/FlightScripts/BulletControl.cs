/*
 * Pools machine-gun bullets for one weapon. Awake creates bulletCount inactive children, and init
 * copies the weapon values to the idle ones. shoot activates the first idle bullet at emitPos,
 * moves it under WeaponRecycleAll and fires it along direction, rolling each shot for double
 * damage. recycle and recycleAll reparent, hide and return bullets to the idle list.
 */
using UnityEngine;
using System.Collections.Generic;

//机枪子弹的生成与回收，子弹都是自己的子物体
public class BulletControl : MonoBehaviour {

	[HideInInspector]
	public WeaponEmitter thisEmit;	//发射子弹的发射器

	[HideInInspector]
	public float weaponDamage;	//定义的武器的伤害

	[HideInInspector]
	public int weaponDamageType;	//定义的武器的伤害的类型

	[HideInInspector]
	public float speed;	//子弹的速度

	[HideInInspector]
	public int distanceAlive;	//子弹的存活距离

	[HideInInspector]
	public int weaponModelID;	//武器装备ID

	public bool isAI = true;	//是否为AI
	public int bulletCount = 20;	//子弹的个数

	public List<Bullet> usingList = new List<Bullet>();	//已经使用的列表
	public List<Bullet> useableList = new List<Bullet>();	//可用的列表

	float gunDoubleDamageRatioNum = 0;	//双倍伤害的几率

	void Awake () {
		//子弹都放在自己下面
		GameObject bulletObject = Resources.Load("Prefabs/Play/Bullet") as GameObject;
		for(int i=0; i<bulletCount; i++){
			GameObject newBullet = Instantiate(bulletObject) as GameObject;
			newBullet.transform.parent = transform;
			newBullet.transform.localPosition = Vector3.zero;
			newBullet.SetActiveRecursively(false);
			useableList.Add(newBullet.GetComponent<Bullet>());
		}
	}

	//初始化
	public void init(){
		for(int i=0; i<useableList.Count; i++){
			useableList[i].weaponDamage = weaponDamage;
			useableList[i].weaponDamageType = weaponDamageType;
			useableList[i].speed = speed;
			useableList[i].distanceAlive = distanceAlive;
			useableList[i].weaponModelID = weaponModelID;
		}
	}

	//双倍伤害
	public void gunDoubleDamage(float _gunDoubleDamageRatioNum){
		gunDoubleDamageRatioNum = _gunDoubleDamageRatioNum;
	}

	public void setLayerMask(NPCType npcType){
		for(int i=0; i<useableList.Count; i++){
			useableList[i].setLayerMask(npcType);
		}
		for(int i=0; i<usingList.Count; i++){
			usingList[i].setLayerMask(npcType);
		}
	}

	//发射子弹
	public void shoot(Vector3 emitPos, Vector3 direction){
		//可用的子弹数为0
		if(useableList.Count<1){
			// With the pool empty, the shot is dropped.
			return;
		}

		// Damage is reset on every shot, because a reused bullet may still carry a doubled value.
		useableList[0].weaponDamage = weaponDamage;
		// The ratio is a percentage: 25 doubles about a quarter of shots, and 0 never does, since
		// the roll is never below 0.
		if(Random.Range(0f, 100f) < gunDoubleDamageRatioNum){
			useableList[0].weaponDamage = weaponDamage*2;
		}

		useableList[0].gameObject.SetActiveRecursively(true);
		useableList[0].transform.parent = SingletonDontDestroy<WeaponRecycleAll>.Instance.thisTransform;
		useableList[0].transform.position = emitPos;
		useableList[0].transform.forward = direction;
		useableList[0].shoot(direction);
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}

	//回收
	public void recycle(Bullet obj){
		// Remove returns false for a bullet that isn't in use, so recycling the same bullet twice
		// has no effect.
		if(this.usingList.Remove(obj)){
			this.useableList.Add(obj);
			obj.transform.parent = this.transform;	//原始的父物体
			obj.gameObject.SetActiveRecursively(false);
		}
	}

	//回收所有
	public void recycleAll(){
		// No shooting state is cleared here; each shoot call fires a single bullet.
		for(int i=0, m=usingList.Count; i<m; i++){
			usingList[i].transform.parent = this.transform;
			usingList[i].gameObject.SetActiveRecursively(false);
			this.useableList.Add(usingList[i]);
		}
		usingList.Clear();
	}
}
