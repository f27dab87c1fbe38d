/*
 * Represents one pooled laser segment. shoot aims it, and Update moves it at constant speed until
 * it passes distanceAlive, then hands it back to its LaserControl. On a trigger contact it ignores
 * its own side's layers and Default, and returns to the pool on anything else. A player segment
 * that hits an AI robot also passes on the slow ratio and flags a hit to UIPlay.
 */
using UnityEngine;

//激光的一段：从发射器沿方向飞出，碰到的敌人每段受一次伤害
public class Laser : MonoBehaviour {

	[HideInInspector]
	public float weaponDamage;	//武器的伤害

	[HideInInspector]
	public int weaponDamageType;	//武器的伤害的类型

	[HideInInspector]
	public float speed;	//飞行速度

	[HideInInspector]
	public int distanceAlive;	//存活的距离

	LaserControl thisControl;	//激光的生成与回收的控制
	Transform thisTransform;
	Vector3 direction;	//飞行方向
	float distanceFlag = 0;	//飞过的距离

	void Awake () {
		// The owner is read from the parent at Awake, before emission moves the segment under
		// WeaponRecycleAll.
		thisControl = transform.parent.GetComponent<LaserControl>();
		thisTransform = transform;
	}

	//设置层级
	public void setLayerMask(NPCType npcType){
		if(npcType == NPCType.AINPC){
			this.gameObject.layer = LayerMask.NameToLayer("AILaser");
		}else{
			this.gameObject.layer = LayerMask.NameToLayer("PlayerLaser");
		}
	}

	public void shoot(Vector3 _direction){
		direction = _direction;
		distanceFlag = 0;
		thisTransform.forward = direction;
	}

	void Update () {
		thisTransform.position += direction*speed*Time.deltaTime;
		distanceFlag += speed*Time.deltaTime;
		// Example: speed 50 and distanceAlive 100 send the segment back after about 2 seconds.
		if(distanceFlag > distanceAlive){
			if(null != thisControl){
				thisControl.recycle(this);
			}else{
				GameObject.Destroy(this.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider other){
		// Without an owner the segment can't be pooled, so it is destroyed.
		if(null == thisControl){
			GameObject.Destroy(this.gameObject);
			return;
		}

		if(thisControl.isAI){
			if(other.gameObject.layer == LayerMask.NameToLayer("AIRobot") ||
			   other.gameObject.layer == LayerMask.NameToLayer("AIBullet") ||
			   other.gameObject.layer == LayerMask.NameToLayer("AIMissile") ||
			   other.gameObject.layer == LayerMask.NameToLayer("AILaser") ||
			   other.gameObject.layer == LayerMask.NameToLayer("Default")){
				return;
			}
			thisControl.recycle(this);
		}else{
			if(other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") ||
			   other.gameObject.layer == LayerMask.NameToLayer("PlayerBullet") ||
			   other.gameObject.layer == LayerMask.NameToLayer("PlayerMissile") ||
			   other.gameObject.layer == LayerMask.NameToLayer("PlayerLaser") ||
			   other.gameObject.layer == LayerMask.NameToLayer("Default")){
				return;
			}
			// Recycling only reparents and hides the segment, so other is still usable for the
			// layer check below.
			thisControl.recycle(this);

			if(other.gameObject.layer == LayerMask.NameToLayer("AIRobot")){
				//激光减速敌人
				if(thisControl.recudeAISpeedFromLaserRatioNum > 0f){
					// SendMessage calls the method by name on every component of the hit object.
					other.gameObject.SendMessage("setRecudeAISpeedFromLaser", thisControl.recudeAISpeedFromLaserRatioNum);
				}
				UIPlay.instance.isHitAim = true;
				UIPlay.instance.setHasHitPassTimeZero();
			}
		}
	}
}
