/*
 * Drives a continuous laser as an energy meter with READY, EMITTING and RELOAD states. init copies
 * weapon data into the meter and into laserCtrl. Update then moves energyTime each frame and
 * switches state, and changeState starts or stops the fire sound, the laser and the laserBack
 * particles on each switch. A beam is aimed only once per EMITTING period: emit computes aimPos
 * and calls laserCtrl.shoot, and isEmitting blocks repeats until the state leaves EMITTING.
 * Nothing here enters EMITTING except through changeState.
 */
using UnityEngine;

public class LightLaserEmitter : WeaponEmitter {

	public LaserControl laserCtrl;	//定义的控制艳参数的

	[HideInInspector]
	public float backSpeed;	//攻击的速度

	[HideInInspector]
	public float speed;	//生成的速度

	[HideInInspector]
	public float timeAlive;	//在大的CD的过程中生成之间的CD时间

	public float emitRate = 0.2f;	//定义的生成的速率

	public float accuracy = 5f;	//定义的墙上的得标靶的区间的范围

	private float CDTime = 6.0f;	//定义的重新生成的艳的CD的时间

	public ParticleSystem laserBack;	//定义的艳对应的时间那个范围
	[HideInInspector]
	public float energyTime;	//攻击的时间

	public Material materialBule;	//蓝色的
	public Material materialRed;	//红色的
	public Material materialYellow;	//黄色的
	
	Camera thisCamera;	//定义的摄像机
	Vector3 aimPos;	//瞄准的位置

	float timeFlag = 0;
	RaycastHit hitInfo;	//射线的hit信息position(误差),normal(终点法线)
	Ray ray;	//射线
	Vector3 bulletScreenPos;	//子弹的位置
	Transform thisTransform;	//当前的变化
	bool isEmitting=false;	//是否在生成

	void Awake () {
		m_weaponEmitterType = WeaponEmitterType.LaserEmitter;	//生成艳的类型
		thisTransform = transform;	//当前的变换给了thisTransform
		thisCamera = Camera.main;	//获得主摄像机
		laserBack.Stop();
	}

	public override void init(){
		//参数初始化
		m_weapon = WeaponData.getWeaponData(weaponID);
		// magazineSize becomes the energy capacity, which EMITTING drains at one unit per second,
		// and shootSpeed becomes the READY recovery rate. Energy starts full.
		timeAlive = (float)m_weapon.magazineSize;
		backSpeed = (float)m_weapon.shootSpeed;
		CDTime = m_weapon.reloadTime;
		energyTime = timeAlive;

		laserCtrl.weaponDamage = (float)m_weapon.weaponDamage;
		laserCtrl.weaponDamageType = m_weapon.weaponDamageType;
		laserCtrl.isAI = isAI;
		laserCtrl.speed = m_weapon.speed;
		laserCtrl.distanceAlive = m_weapon.distanceAlive;
		laserCtrl.weaponModelID = m_weapon.weaponModelID;
		laserCtrl.weaponGrade = m_weapon.gradeID;
		laserCtrl.init();

		//设置生成的艳的颜色，攻击的到那一种
		switch((WeaponGrade)m_weapon.gradeID){
		case WeaponGrade.D:
		case WeaponGrade.C:
			laserBack.renderer.material = materialBule;
			break;
		case WeaponGrade.B:
		case WeaponGrade.A:
			laserBack.renderer.material = materialRed;
			break;
		case WeaponGrade.S:
			laserBack.renderer.material = materialYellow;
			break;
		default:
			laserBack.renderer.material = materialBule;
			break;
		}
		
		if(isAI){
			// An AI never attacks beyond half the laser range. For example, distanceAlive 200 caps
			// maxAttackDistance at 100.
			if(thisAICtrl.maxAttackDistance>(float)m_weapon.distanceAlive*0.5f){
				thisAICtrl.maxAttackDistance = (float)m_weapon.distanceAlive*0.5f;
			}
		}
	}

	public override bool isLaserFullRecovery(){
		// Counts as recovered from 95% of capacity, for example 9.5 of a capacity of 10.
		if(energyTime>=timeAlive*0.95f){
			return true;
		}
		return false;
	}

	public override void reduceAISpeedFromLaser(float reduceAISpeedFromLaserRatioNum){
		laserCtrl.setRecudeAISpeedFromLaser(reduceAISpeedFromLaserRatioNum);
	}

	public override void setLayerMask(NPCType npcType){
		laserCtrl.setLayerMask(npcType);
	}

	public override void reset(){
		// energyTime is left as it is, so the meter keeps its level across a reset.
		currentMagazineCount = m_weapon.magazineSize;
		currentState = WeaponState.READY;
		isEmitting = false;
		SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.LaserFire, transform);
		laserCtrl.recycleAll();
		laserBack.Stop();
	}

	void Update () {
		switch(currentState){
		case WeaponState.READY:
			// Energy is clamped to timeAlive. Falling under 30% while READY sends the weapon to
			// RELOAD.
			energyTime += Time.deltaTime*backSpeed;
			if(energyTime>timeAlive){
				energyTime = timeAlive;
			}
			if(energyTime<timeAlive*0.3f){
				changeState(WeaponState.RELOAD);
			}
			break;
		case WeaponState.EMITTING:
			energyTime -= Time.deltaTime;
			// emit runs only on the first EMITTING frame, and isEmitting holds until changeState
			// clears it.
			if(!isEmitting){
				emit();
				isEmitting = true;
			}
			if(energyTime<=0){
				energyTime = 0;
				changeState(WeaponState.RELOAD);
			}
			break;
		case WeaponState.RELOAD:
			// Players refill at one unit per second and AIs at a quarter of that. For example,
			// with capacity 10 a player leaves RELOAD above 3 units after 3 seconds from empty.
			if(isAI){
				energyTime += Time.deltaTime*0.25f;
			}else{
				energyTime += Time.deltaTime;
			}
			if(energyTime>timeAlive*0.3f){
				changeState(WeaponState.READY);
			}
			break;
		}
	}
	
	public void emit(){
		
		SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.LaserFire,false);
		
		// AI flyers aim at their attackPosition; every other AI fires straight ahead at full
		// range.
		if(isAI){
			if(thisAICtrl.m_AiNature == AINature.flyNPC){
				aimPos = thisAICtrl.attackPosition;
			}else{
				aimPos = thisTransform.position + thisTransform.forward*(float)m_weapon.distanceAlive;
			}
		}else{
			// High quality and no locked target both mean straight ahead at full range. With a
			// locked target, only the height of that point may change.
			if(GlobalData.qualityLevel >= Quality.High){
				aimPos = thisTransform.position + thisTransform.forward*(float)m_weapon.distanceAlive;
			}else{
				if(SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI == null){
					aimPos = thisTransform.position + thisTransform.forward*(float)m_weapon.distanceAlive;
				}else{
					aimPos = thisTransform.position + thisTransform.forward*(float)m_weapon.distanceAlive;
					if(UIPlay.instance.isSightBeadInLockSprite()){
						aimPos.y = SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI.npcDamagePoint.position.y;
					}else{
						
						// sightBead.position is taken as -1..1 around the screen centre. For
						// example, x of 0.5 on a 1000-pixel-wide screen gives pixel 750.
						Vector2 bulletScreenPosV2 = new Vector2(Screen.width*0.5f + UIPlay.instance.sightBead.position.x * Screen.width*0.5f,
						                                        Screen.height*0.5f + UIPlay.instance.sightBead.position.y * Screen.height*0.5f);
						// The jitter is at most accuracy pixels in any direction, 5 by default.
						bulletScreenPos = bulletScreenPosV2 + Random.insideUnitCircle*accuracy;
						ray = thisCamera.ScreenPointToRay(bulletScreenPos);
						if(Physics.Raycast(ray, out hitInfo)){
							aimPos.y = hitInfo.point.y;
							// Hitting the player's own robot, or a hit point behind the robot
							// head's facing (negative dot product), discards the raycast height
							// and restores the full straight-ahead point.
							if(LayerMask.NameToLayer("PlayerRobot") == hitInfo.transform.gameObject.layer){
								aimPos = thisTransform.position + thisTransform.forward*(float)m_weapon.distanceAlive;	//得到的y是机器人的高看指向的位置
							}else{
								if(Vector3.Dot(RobotControl.instance.head.forward,aimPos-RobotControl.instance.head.position)<0f){
									aimPos = thisTransform.position + thisTransform.forward*(float)m_weapon.distanceAlive;
								}
							}
						}
					}
				}
			}
		}
		
		laserCtrl.shoot(thisTransform.position,aimPos);
	}

	public override float getCurrentMagazineCountRatio(){
		// Gives the meter fill as 0..1, for example 0.3 at energy 3 of 10.
		return energyTime/timeAlive;
	}

	public override float getCurrentReloadRatio(){
		if(currentState == WeaponState.RELOAD){
			return (timeFlag - timeAlive)/CDTime;
		}
		return 1f;
	}

	public void reload(){
		if(currentState == WeaponState.RELOAD){
			return;
		}

		// reload is ignored while already reloading or when the magazine count is full.
		if(currentMagazineCount == m_weapon.magazineSize){
			return;
		}
		timeFlag = 0f;

		changeState(WeaponState.RELOAD);
	}

	public override void changeState(WeaponState newState){
		if(currentState == newState){
			return;
		}

		// An AI stays in RELOAD until energy reaches 99% of capacity. For example, with capacity
		// 10 it waits for 9.9, which from empty at 0.25 per second takes 39.6 seconds.
		if(isAI && newState==WeaponState.READY && energyTime < 0.99f*timeAlive){
			return;
		}

		currentState = newState;
		switch(currentState){
		// Leaving EMITTING clears isEmitting, so the next EMITTING period emits again. The fire
		// sound stops only for players, and laserBack is touched only on high quality.
		case WeaponState.READY:
			if(!isAI){
				SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.LaserFire, transform);
			}
			isEmitting = false;
			
			laserCtrl.stopShoot();
			if(GlobalData.qualityLevel >= Quality.High){
				laserBack.Stop();
			}
			break;
		case WeaponState.EMITTING:
			if(!isAI){
				SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.LaserFire, transform);
			}

			if(GlobalData.qualityLevel >= Quality.High){
				laserBack.Play();
			}
			break;
		case WeaponState.RELOAD:
			if(!isAI){
				SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.LaserFire, transform);
			}
			isEmitting = false;
			
			laserCtrl.stopShoot();
			if(GlobalData.qualityLevel >= Quality.High){
				laserBack.Stop();
			}
			break;
		default:
			break;
		}
	}
}
