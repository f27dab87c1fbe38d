using UnityEngine;

//机枪的发射器：按射速连续射出子弹，弹匣打空后装填
public class GunEmitter : WeaponEmitter {
	public BulletControl bulletCtrl;
	public ParticleSystem bulletShotBack;	//枪口退出的弹壳
	public float emitRate = 0.1f;	//发射间隔
	public float reloadTime = 3.0f;		//装填时间
	public int magazinSize = 50;	//弹匣的子弹数

	float timeFlag;
	Transform thisTransform;
	Vector3 aimPos;		//瞄准的位置

	void Awake () {
		m_weaponEmitterType = WeaponEmitterType.GunEmitter;
		thisTransform = transform;
		bulletShotBack.Stop();
	}

	public override void init () {
		m_weapon = WeaponData.getWeaponData(weaponID);
		emitRate = 1f / (float)m_weapon.shootSpeed;
		magazinSize = m_weapon.magazineSize;
		reloadTime = m_weapon.reloadTime;
		currentMagazineCount = magazinSize;

		bulletCtrl.thisEmit = this;
		bulletCtrl.isAI = isAI;
		bulletCtrl.weaponDamage = (float)m_weapon.weaponDamage;
		bulletCtrl.weaponDamageType = m_weapon.weaponDamageType;
		bulletCtrl.speed = m_weapon.speed;
		bulletCtrl.distanceAlive = m_weapon.distanceAlive;
		bulletCtrl.weaponModelID = m_weapon.weaponModelID;
		bulletCtrl.init();

		if (isAI) {
			if (thisAICtrl.maxAttackDistance > (float)m_weapon.distanceAlive * 0.5f) {
				thisAICtrl.maxAttackDistance = (float)m_weapon.distanceAlive * 0.5f;
			}
		}
	}

	public override void setLayerMask (NPCType npcType) {
		bulletCtrl.setLayerMask(npcType);
	}

	public override void gunDoubleDamage (float gunDoubleDamageRatioNum) {
		bulletCtrl.gunDoubleDamage(gunDoubleDamageRatioNum);
	}

	public override void reset () {
		currentMagazineCount = magazinSize;
		bulletCtrl.recycleAll();
		changeState(WeaponState.READY);
	}

	void Update () {
		switch (currentState) {
		case WeaponState.READY:
			break;
		case WeaponState.EMITTING:
			timeFlag += Time.deltaTime;
			if (timeFlag >= emitRate) {
				timeFlag -= emitRate;
				emit();
				currentMagazineCount--;
				if (currentMagazineCount <= 0) {
					changeState(WeaponState.RELOAD);
				}
			}
			break;
		case WeaponState.RELOAD:
			timeFlag += Time.deltaTime;
			if (timeFlag > reloadTime) {
				currentMagazineCount = magazinSize;
				changeState(WeaponState.READY);
			}
			break;
		}
	}

	void emit () {
		if (isAI) {
			aimPos = thisAICtrl.attackPosition;
		} else {
			aimPos = thisTransform.position + thisTransform.forward * (float)m_weapon.distanceAlive;
			//准星在锁定框内时打向锁定敌人的高度
			NPCControl lockedAI = SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI;
			if (lockedAI != null && UIPlay.instance.isSightBeadInLockSprite()) {
				aimPos = thisTransform.position + thisTransform.forward * Vector3.Distance(thisTransform.position, lockedAI.npcDamagePoint.position);
				aimPos.y = lockedAI.npcDamagePoint.position.y;
			}
		}
		bulletCtrl.shoot(thisTransform.position, (aimPos - thisTransform.position).normalized);
	}

	public override float getCurrentMagazineCountRatio () {
		return (float)currentMagazineCount / (float)magazinSize;
	}

	public override float getCurrentReloadRatio () {
		if (currentState == WeaponState.RELOAD) {
			return timeFlag / reloadTime;
		}
		return 1f;
	}

	public override void changeState (WeaponState newState) {
		if (currentState == newState) {
			return;
		}
		timeFlag = 0;
		currentState = newState;
		switch (currentState) {
		case WeaponState.EMITTING:
			timeFlag = emitRate;	//按下就射出第一发
			if (!isAI) {
				SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.GunFire, transform);
			}
			bulletShotBack.Play();
			break;
		case WeaponState.READY:
		case WeaponState.RELOAD:
			if (!isAI) {
				SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.GunFire, transform);
			}
			bulletShotBack.Stop();
			break;
		}
	}
}
