/*
 * Launches volleys of homing missiles through a shared MissileControl. init copies weapon data
 * into that controller and builds emitterPos, a row of angles spread evenly around zero. Update
 * runs a READY, EMITTING, RELOAD cycle in which emit fires after a one-second wind-up. emit picks
 * a target and either shoots the whole volley at once or schedules timed shots through Invoke,
 * which re-check the target before each launch.
 */
using UnityEngine;

/// <summary>
/// 跟踪导弹的发射器
/// </summary>
public class TrackMissileEmitter : WeaponEmitter {
	public float reloadTime = 5.0f;		//装填时间
	float timeFlag;
	public float emitRate = 0.5f;  //发射间隔
	
	Vector3 wantedDirection;
	Transform thisTransform;
	public int magazinSize = 3;
	[HideInInspector]
	public Transform lockedGameObject;
	public MissileControl missileCtrl;
	public bool isPlayer = true;
	
	int nCount = 5;	//发射器个数
	float emitIntervalTime = 0.3f;		//发射时间间隔

	[HideInInspector]
	public int[] emitterPos;

	MissileEmitType missileEmitType = MissileEmitType.IntervalEmit;

	int currentIndex;		//当前递增发射到的位置
	Transform oldLockedGameObject;		//锁定的对象
	float readyTime = 1f;		//发射准备时间

	void Awake () {
		m_weaponEmitterType = WeaponEmitterType.MissileEmitter;
		thisTransform = transform;
		currentMagazineCount = magazinSize;
	}
	public override void init () {
		m_weapon = WeaponData.getWeaponData(weaponID);
		missileCtrl.isAI = isAI;
		missileCtrl.thisAi = thisAICtrl;
		missileCtrl.weaponDamage = m_weapon.weaponDamage;
		missileCtrl.weaponDamageType = m_weapon.weaponDamageType;
		missileCtrl.missileEmitType = (MissileEmitType)m_weapon.missileEmitType;
		missileCtrl.init();
		magazinSize = m_weapon.magazineSize;
		reloadTime = m_weapon.reloadTime;
		// AI emitters reload twice as slowly; a player who has not finished the new-player lead
		// gets a fixed 2 seconds.
		if (isAI) {
			reloadTime *= 2;
		}else{
			if (GameData.isOverNewPlayerLeadEnterGame == 0) {
				reloadTime = 2;
			}
		}
		missileEmitType = (MissileEmitType)m_weapon.missileEmitType;
		nCount = m_weapon.magazineSize;
		emitRate = 0.5f;

		emitterPos = new int[nCount];
		int f = 40;	//y轴开始变换的角度

		switch (missileEmitType) {
		case MissileEmitType.AllEmit:		//齐发
			f = 40;
			break;
		case MissileEmitType.StraightEmit:		//执着
			f = 30;
			break;
		case MissileEmitType.ShuntEmit:		//散射
			f = 40;
			break;
		case MissileEmitType.IntervalEmit:		//递增
			f = 15;
			break;
		case MissileEmitType.DoubleCurveEmit:		//双曲线
			f = 40;
			break;
		case MissileEmitType.DoubleAllEmit:		//双雁雨
			f = 40;
			// Only half the magazine is spread here, since each of the two volleys fires half;
			// nCount is restored after the fill.
			nCount = nCount / 2;
			if (nCount >= 4) {
				f = 30;
			}
			break;
		}

		// Spacing starts from the middle slot and steps outward by f: 3 slots at f 15 give -15, 0,
		// 15; 4 slots at f 40 give -60, -20, 20, 60.
		if (nCount % 2 == 0) {
			emitterPos[nCount / 2] = f / 2;
		}else{
			emitterPos[nCount / 2] = 0;
		}
		for (int i = nCount/2 - 1; i >= 0; i--) {
			emitterPos[i] = emitterPos[i+1] - f;
		}
		for (int i = nCount/2 + 1; i < nCount; i++) {
			emitterPos[i] = emitterPos[i-1] + f;
		}
		if (missileEmitType == MissileEmitType.DoubleAllEmit) {
			nCount = m_weapon.magazineSize;
		}
	}
	public override void addDamage(float _addDamageRatioNum){
		missileCtrl.addDamage (_addDamageRatioNum);
	}
	public override void setLayerMask (NPCType npcType){
		missileCtrl.setLayerMask (npcType);
	}
	public override void reset(){
		currentMagazineCount = magazinSize;
		missileCtrl.recycleAll ();
		changeState(WeaponState.READY);
	}
	// Update is called once per frame
	void Update () {
		switch (currentState) {
		case WeaponState.READY:
			timeFlag = 0;
			break;
		case WeaponState.EMITTING:
			timeFlag += Time.deltaTime;
			// RELOAD is set before emit, so emit's switch back to READY when no target exists is
			// the state that stays.
			if (timeFlag >= readyTime) {
				changeState(WeaponState.RELOAD);
				emit();
			}
			break;
		case WeaponState.RELOAD:
			timeFlag += Time.deltaTime;
			if (timeFlag > reloadTime) {
				changeState(WeaponState.READY);
			}
			break;
		}
	}

	public void emit(){
		// AI always targets the robot leg, or the defense center for that AI type. The player
		// prefers missileLockObject, then the detector's current lock; otherwise the shot is
		// cancelled without reloading.
		if (isAI) {
			lockedGameObject = RobotControl.instance.leg;
			if (thisAICtrl.m_AiType == AIType.AccordMoveAttackAimObject) {
				lockedGameObject = GameController.instance.npcDefense.center;
			}
		}else{
			if (null != missileLockObject) {
				lockedGameObject = missileLockObject;
			}else{
				if (LockAimDetect.Instance.currentLockedAI != null) {
					lockedGameObject = LockAimDetect.Instance.currentLockedAI.transform;
				}else{
					changeState(WeaponState.READY);
					return;
				}
			}
		}

		PlaySoundControl.Instance.PlaySound(SoundID.MissileFire , transform);
		switch (missileEmitType) {
		case MissileEmitType.AllEmit:		//齐发
			// With five or fewer missiles the outer two swap launch sides at a wider 0.05 offset
			// while keeping their own angle, so they cross; with angles -40, 0, 40 the first
			// launches 2 units right with angle -40.
			for (int i = 0; i < nCount; i++) {
				if (nCount <= 5) {
					if (i == 0) {
						missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[(nCount - 1)] * 0.05f, lockedGameObject, emitterPos[i]);
					}else if (i == nCount - 1) {
						missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[0] * 0.05f, lockedGameObject, emitterPos[i]);
					}else{
						missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[i] * 0.01f, lockedGameObject, emitterPos[i]);
					}
				}else{
					missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[i] * 0.01f, lockedGameObject, emitterPos[i]);
				}
			}
			break;
		case MissileEmitType.IntervalEmit:		//递增
			oldLockedGameObject = lockedGameObject;
			currentIndex = 0;
			for (int i = 0; i < nCount; i++) {
				// Invoke schedules shots 0.3 seconds apart; each one re-reads the target when it
				// fires.
				Invoke("emitMissile", emitIntervalTime * i);
			}
			break;
		case MissileEmitType.DoubleAllEmit:		//双雁雨
			oldLockedGameObject = lockedGameObject;
			// Two half volleys, 1.5 seconds apart.
			Invoke("doubleAllEmitMissile", 0f);
			Invoke("doubleAllEmitMissile", 1.5f);
			break;
		case MissileEmitType.ShuntEmit:		//散射
			currentIndex = 0;
			for (int i = 0; i < nCount; i++) {
				missileCtrl.shoot(thisTransform.position, lockedGameObject, emitterPos[i]);
				currentIndex ++;
			}
			break;
		case MissileEmitType.StraightEmit:		//执着
			for (int i = 0; i < nCount; i++) {
				missileCtrl.shoot(thisTransform.position, lockedGameObject, emitterPos[i]);
			}
			break;
		case MissileEmitType.DoubleCurveEmit:		//双曲线
			oldLockedGameObject = lockedGameObject;
			for (int i = 0; i < nCount; i++) {
				Invoke("emitMissile", emitIntervalTime * i);
			}
			break;
		}
	}

	void emitMissile(){
		if (!isAI) {
			if (LockAimDetect.Instance.currentLockedAI != null) {
				lockedGameObject = LockAimDetect.Instance.currentLockedAI.transform;
			}else{
				// Unity's bool test on a destroyed transform is false, so a lost target skips this
				// shot.
				if (oldLockedGameObject) {
					lockedGameObject = oldLockedGameObject;
				}else{
					return;
				}
			}
		}
		// currentIndex wraps to 0 so it stays inside emitterPos.
		if (currentIndex >= nCount) {
			currentIndex = 0;
		}
		missileCtrl.shoot(thisTransform.position + thisTransform.right * (float)emitterPos[currentIndex] * 0.05f, lockedGameObject, emitterPos[currentIndex]);
		currentIndex ++;
	}

	void doubleAllEmitMissile(){
		if (!isAI) {
			if (LockAimDetect.Instance.currentLockedAI != null) {
				lockedGameObject = LockAimDetect.Instance.currentLockedAI.transform;
			}else{
				if (oldLockedGameObject) {
					lockedGameObject = oldLockedGameObject;
				}else{
					return;
				}
			}
		}
		// Fires half the magazine per call, using the same side swap as the all-at-once volley.
		for (int i = 0; i < nCount / 2; i++) {
			if (nCount / 2 <= 5) {
				if (i == 0) {
					missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[(nCount / 2 - 1)] * 0.05f, lockedGameObject, emitterPos[i]);
				}else if (i == nCount / 2 - 1) {
					missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[0] * 0.05f, lockedGameObject, emitterPos[i]);
				}else{
					missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[i] * 0.01f, lockedGameObject, emitterPos[i]);
				}
			}else{
				missileCtrl.shoot(thisTransform.position + thisTransform.right * emitterPos[i] * 0.01f, lockedGameObject, emitterPos[i]);
			}
			currentIndex ++;
		}
	}
	/// <summary>
	/// Reload progress runs from 0 toward 1, so 2.5 s into a 5 s reload gives 0.5; any other state
	/// reports full.
	/// </summary>
	public override float getCurrentReloadRatio(){
		if (currentState == WeaponState.RELOAD) {
			return timeFlag / reloadTime;
		}
		return 1f;
	}
	public override void changeState (WeaponState newState){
		// Repeating the current state does nothing, so its timer is not restarted.
		if (currentState == newState) {
			return;
		}
		timeFlag = 0;
		currentState = newState;
	}
}
