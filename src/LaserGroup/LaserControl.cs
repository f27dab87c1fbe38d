/*
 * Pools laser segments for one emitter. Awake creates laserCount inactive children, and init
 * copies damage, speed and range to the idle ones. After shoot, Update emits one segment every
 * emitRate seconds from the emitter's position until stopShoot. Segments in flight sit under
 * WeaponRecycleAll and are tracked in usingList; recycle and recycleAll move them back, hide them
 * and return them to useableList.
 */
using UnityEngine;
using System.Collections.Generic;

//激光的生成与回收：发射时每隔一段时间从发射器射出一段激光，直到停止发射
public class LaserControl : MonoBehaviour {

	[HideInInspector]
	public float weaponDamage;	//定义的武器的伤害

	[HideInInspector]
	public int weaponDamageType;	//定义的武器的伤害的类型

	[HideInInspector]
	public bool isAI = true;	//是否为AI

	[HideInInspector]
	public float speed;	//激光的速度

	[HideInInspector]
	public int distanceAlive;	//激光的存活距离

	[HideInInspector]
	public int weaponModelID;	//武器装备ID

	[HideInInspector]
	public int weaponGrade;	//武器等级

	[HideInInspector]
	public float recudeAISpeedFromLaserRatioNum = 0;	//激光减速敌人的比率

	public List<Laser> usingList = new List<Laser>();	//已经使用的列表
	public List<Laser> useableList = new List<Laser>();	//可用的列表

	public int laserCount = 20;	//激光段的个数
	public float emitRate = 0.1f;	//射出激光段的间隔

	Transform thisTransform;
	bool isShooting = false;	//是否在发射
	Vector3 localDirection;	//发射器坐标下的发射方向
	float timeFlag = 0;

	void Awake () {
		thisTransform = transform;

		//激光段都放在自己下面
		GameObject laserObject = Resources.Load("Prefabs/Play/Laser") as GameObject;
		for(int i=0; i<laserCount; i++){
			GameObject newLaser = Instantiate(laserObject) as GameObject;
			newLaser.transform.parent = thisTransform;
			newLaser.transform.localPosition = Vector3.zero;
			newLaser.SetActiveRecursively(false);
			useableList.Add(newLaser.GetComponent<Laser>());
		}
	}

	//初始化
	public void init(){
		// Only idle segments get the values; segments in flight keep the old ones until they come
		// back and init runs again.
		for(int i=0; i<useableList.Count; i++){
			useableList[i].weaponDamage = weaponDamage;
			useableList[i].weaponDamageType = weaponDamageType;
			useableList[i].speed = speed;
			useableList[i].distanceAlive = distanceAlive;
		}
	}

	public void setRecudeAISpeedFromLaser(float _recudeAISpeedFromLaserRatioNum){
		recudeAISpeedFromLaserRatioNum = _recudeAISpeedFromLaserRatioNum;
	}

	public void setLayerMask(NPCType npcType){
		for(int i=0; i<useableList.Count; i++){
			useableList[i].setLayerMask(npcType);
		}
		for(int i=0; i<usingList.Count; i++){
			usingList[i].setLayerMask(npcType);
		}
	}

	//开始发射，发射方向跟着发射器转动
	public void shoot(Vector3 emitPos, Vector3 aimPos){
		// The direction is stored in the emitter's local space and converted back at each
		// emission, so the beam turns with the emitter.
		localDirection = thisTransform.InverseTransformDirection((aimPos - emitPos).normalized);
		// Starting the timer at emitRate makes the first segment leave on the next Update.
		timeFlag = emitRate;
		isShooting = true;
	}

	public void stopShoot(){
		isShooting = false;
	}

	void Update () {
		if(!isShooting){
			return;
		}
		timeFlag += Time.deltaTime;
		if(timeFlag >= emitRate){
			// Subtracting keeps the leftover time: with emitRate 0.1 and a 0.15 s frame, one
			// segment leaves and 0.05 carries over. A long frame still emits only one segment.
			timeFlag -= emitRate;
			emitLaser();
		}
	}

	void emitLaser(){
		//可用的激光段为0
		if(useableList.Count<1){
			// With 20 segments 0.1 s apart, the pool runs dry after 2 s unless segments come back.
			return;
		}

		useableList[0].gameObject.SetActiveRecursively(true);
		useableList[0].transform.parent = SingletonDontDestroy<WeaponRecycleAll>.Instance.thisTransform;
		useableList[0].transform.position = thisTransform.position;
		useableList[0].shoot(thisTransform.TransformDirection(localDirection));
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}

	//回收
	public void recycle(Laser obj){
		// Remove returns false for a segment that isn't in use, so recycling the same segment
		// twice has no effect.
		if(this.usingList.Remove(obj)){
			this.useableList.Add(obj);
			obj.transform.parent = this.transform;	//原始的父物体
			obj.gameObject.SetActiveRecursively(false);
		}
	}

	//回收所有
	public void recycleAll(){
		isShooting = false;
		// m caches the count; the list isn't changed inside the loop.
		for(int i=0, m=usingList.Count; i<m; i++){
			usingList[i].transform.parent = this.transform;
			usingList[i].gameObject.SetActiveRecursively(false);
			this.useableList.Add(usingList[i]);
		}
		usingList.Clear();
	}
}
