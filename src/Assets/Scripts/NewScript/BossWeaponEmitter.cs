/*
 * Drives one boss weapon through a READY, EMITTING, RELOAD cycle, picks a target point per shot
 * for each attack type, and hands the launch itself to its BossMissileControl pool. init must run
 * first: it loads the weapon record by bossWeaponID, copies timing here and copies projectile
 * stats into the pool. While EMITTING, Update waits attackReadyTime while showing pre-shot
 * effects, then fires every attackIntervalTime until the magazine empties. RELOAD then waits a
 * randomized cooldown and returns to READY. Nothing in this class enters EMITTING;
 * changeWeaponState is public for that.
 */
using UnityEngine;

public class BossWeaponEmitter : MonoBehaviour {
	
	private BossWeaponStruct m_bossWeapon;
	
	public int bossWeaponID=1;													//BOSS武器ID
	public BossAttackType attackType=BossAttackType.NormalMissile;				//攻击类型
	public bool isAI=true;														//对象类型
	public WeaponState currentWeaponState=WeaponState.READY;					//发射装置状态	
	
	public float speed;															//子弹飞行速度(炮弹飞行速度)
	public float attackReadyTime;												//攻击准备时间
	public float attackIntervalTime;											//攻击间隔
	public int magazineSize;													//弹匣量
	public int cdTime;															//攻击后CD时间
	public int currentMagazineCount=0;											//当前弹药量
	
	[HideInInspector()]
	public BossControl thisBossControl;
	
	public BossMissileControl bossWeaponControl;
	
	private int barrageAngle=72;
	private float barrageDistance=50;
	private float mineDistance=20;
	private float carpetMissileDistance=50;
	
	/// <summary>
	/// Four AI IDs, filled only for CallRobot from the record's distance, damage, radius and spare
	/// values cast to int.
	/// </summary>
	private int[] AIIDs=new int[4];

	public Transform emitterPos;
	
	/// <summary>
	/// Barrage targets chosen during the ready phase and replayed by emit, one slot per round.
	/// </summary>
	Vector2[] barrageV2;
	int randomAngle;
	int shootInt=0;
	
	float timeFlag;
	float timeReady;
	
	float randomInt_01;
	float randomInt_02;
	
	Vector2 randDir;
	Vector3 attackPosition;
	
	void Start()
	{
		thisBossControl = GameController.instance.bossControl;
	}
	
	public void init () 
	{
		m_bossWeapon = BossWeaponData.getBossWeaponData (bossWeaponID);

		magazineSize = m_bossWeapon.magazineSize;
		attackReadyTime = m_bossWeapon.attackReadyTime;
		attackIntervalTime = m_bossWeapon.attackInterval;
		cdTime = (int)m_bossWeapon.cdTime;

		currentMagazineCount = magazineSize;
		bossWeaponControl.speed = m_bossWeapon.speed;
		bossWeaponControl.attackDistance = m_bossWeapon.attackDistance;
		bossWeaponControl.weaponDamage = m_bossWeapon.damageNum;
		bossWeaponControl.weaponDamageRadius = m_bossWeapon.damageRadius;
		bossWeaponControl.bossAttackType = attackType;
		bossWeaponControl.thisEmitter = this;
		bossWeaponControl.init();
		
		changeWeaponState (WeaponState.READY);
		barrageV2 = new Vector2[magazineSize];
		
		switch(attackType)
		{
		case BossAttackType.CallRobot:
			AIIDs[0] = (int)m_bossWeapon.attackDistance;
			AIIDs[1] = (int)m_bossWeapon.damageNum;
			AIIDs[2] = (int)m_bossWeapon.damageRadius;
			AIIDs[3] = (int)m_bossWeapon.spareNum;
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// Boss重置
	/// </summary>
	public void reset ()
	{
		// Sets the state field directly instead of calling changeWeaponState; the READY branch of
		// Update zeroes the timers on the next frame.
		currentMagazineCount=magazineSize;
		currentWeaponState=WeaponState.READY;
		
		bossWeaponControl.reset();
	}

	void Update () 
	{
		switch(currentWeaponState)
		{
		case WeaponState.READY:
			// READY holds the emitter at its rest rotation and keeps both timers and the shot
			// index at zero every frame.
			if(emitterPos) {
				emitterPos.localEulerAngles=(Vector3.zero);
				
			}

			timeReady=0;
			timeFlag=0;
			shootInt=0;
			break;
		case WeaponState.EMITTING:
			
			// The timers run in sequence, with timeFlag counting only after the ready time; e.g.
			// attackReadyTime 2 and attackIntervalTime 0.5 fire the first shot about 2.5 seconds
			// in, then one every 0.5 seconds.
			timeReady+=Time.deltaTime;
			//攻击准备时间
			if(timeReady>=attackReadyTime)
			{
				timeFlag+=Time.deltaTime;
				//攻击间隔
				if(timeFlag>=attackIntervalTime)
				{
					timeFlag=0;
					emit();
				}
			}
			else 
			{
				emitEffect();
			}
			
			
			break;
		case WeaponState.RELOAD:
			
			// timeFlag was zeroed just before the emit that switched here, so the cooldown counts
			// from the last shot.
			timeFlag+=Time.deltaTime;
			//CD
			if(timeFlag>=cdTime)
			{
				shootInt=0;
				currentMagazineCount=magazineSize;
				changeWeaponState(WeaponState.READY);
				timeFlag=0;
			}
			break;
		}
	}
	
	/// <summary>
	/// 发射特效
	/// </summary>
	void emitEffect()
	{
		switch(attackType)
		{
		case BossAttackType.NormalMissile:
			
			break;
		case BossAttackType.BarrageMissile:
			
			// Each frame of the ready phase previews one barrage target, offset −20 to 19 units
			// from the player on x and z, into the next slot until all magazineSize slots are
			// filled. Slots not reached before the ready time ends keep earlier values.
			if(shootInt<magazineSize)
			{
				randomInt_01 = UnityEngine.Random.Range (-20, 20);
				randomInt_02 = UnityEngine.Random.Range (-20, 20);
				attackPosition = RobotControl.instance.transform.position + new Vector3 (randomInt_01, 0.2f, randomInt_02);
				attackPosition.y = RobotControl.instance.originHeight+1f;
				barrageV2[shootInt]=new Vector2(attackPosition.x,attackPosition.z);
				SingletonDontDestroy<SenceEffectControl>.Instance.barrageMissileHint.play(attackPosition);
			}
			if(shootInt>=magazineSize)
				return;
			shootInt++;
			break;						
		case BossAttackType.CarpetMissile:
			break;
		case BossAttackType.MineMissile:
			break;
		case BossAttackType.FireMissile:
			break;
		case BossAttackType.AirMissile:
			break;
		case BossAttackType.LaserMissile:
			
			break;
		case BossAttackType.CallRobot:
			
			break;
		}
	}
	
	/// <summary>
	/// 发射
	/// </summary>
	void emit()
	{
		// The shot still fires after the magazine empties, so magazineSize 3 gives three shots
		// with the third switching to RELOAD. The new cooldown is an integer from cdTime − 5 to
		// cdTime + 4; e.g. cdTime 10 yields 5 to 14 seconds.
		currentMagazineCount--;				
		if(currentMagazineCount<=0) {
			changeWeaponState(WeaponState.RELOAD);
			cdTime = UnityEngine.Random.Range((int)m_bossWeapon.cdTime-5, (int)m_bossWeapon.cdTime+5);
		}
		
		switch(attackType) {
		case BossAttackType.NormalMissile:

			attackPosition=RobotControl.instance.damagePoint.position;
			bossWeaponControl.shoot(gameObject.transform.position, attackPosition);
			break;
		case BossAttackType.BarrageMissile:

			thisBossControl.StartCoroutine(thisBossControl.controlNormalMissileEquipment());
			// After a full preview shootInt equals magazineSize, so it wraps to 0 and the shots
			// replay the previewed targets in order.
			if(shootInt>=magazineSize)
				shootInt=0;
			
			randDir = Random.insideUnitCircle;
			attackPosition = new Vector3(barrageV2[shootInt].x,0,barrageV2[shootInt].y);
			bossWeaponControl.shoot(gameObject.transform.position,attackPosition );
			shootInt++;
			break;
		case BossAttackType.CarpetMissile:
			// Integer offsets from −8 to 7 around the player, flattened to the ground plane.
			randomInt_01 = UnityEngine.Random.Range (-8, 8);
			randomInt_02 = UnityEngine.Random.Range (-8, 8);
			attackPosition = RobotControl.instance.thisPosition + new Vector3(randomInt_01, 0f, randomInt_02);
			attackPosition.y=0;
			bossWeaponControl.shoot(gameObject.transform.position, attackPosition);
			shootInt++;
			break;
		case BossAttackType.MineMissile:
			// Rejection sampling keeps each offset in −80 to −20 or 20 to 79, so every mine target
			// lies at least 20 units from the emitter along both x and z.
			do {
				randomInt_01 = UnityEngine.Random.Range(-80,80);
			} while (randomInt_01<20 && randomInt_01>-20);
			do {
				randomInt_02 = UnityEngine.Random.Range(-80,80);
			} while (randomInt_02<20 && randomInt_02>-20);

			attackPosition = transform.position + new Vector3(randomInt_01, 0f, randomInt_02);
			attackPosition.y=0;
			bossWeaponControl.shoot(gameObject.transform.position, attackPosition);
			break;
		case BossAttackType.FireMissile:
			// Lands anywhere in a 20-unit disc around the player's damage point, flattened to the
			// ground plane.
			randDir = UnityEngine.Random.insideUnitCircle;
			attackPosition = RobotControl.instance.damagePoint.transform.position + new Vector3(randDir.x*20, 0f, randDir.y*20);
			attackPosition.y=0;
			bossWeaponControl.shoot(gameObject.transform.position, attackPosition);
			break;
		case BossAttackType.AirMissile:
			bossWeaponControl.shoot(gameObject.transform.position, Vector3.zero);
			break;
		case BossAttackType.LaserMissile:
			attackPosition=RobotControl.instance.damagePoint.position;
			bossWeaponControl.shoot(gameObject.transform.position, attackPosition);

			break;
		case BossAttackType.CallRobot:
			// Picks one of the four stored AI IDs at random, indices 0 to 3.
			int index = UnityEngine.Random.Range(0,4);
			bossWeaponControl.shoot( AIIDs[index]);
			break;
		case BossAttackType.LockAttack:
			thisBossControl.StartCoroutine(thisBossControl.controlBarrageMissileEquipmentAttack());
			bossWeaponControl.shoot(RobotControl.instance.leg);

			break;
		}
	}
	
	/// <summary>
	/// 改变状态
	/// </summary>
	/// <param name="newState">New state.</param>
	public void changeWeaponState (WeaponState newState)
	{
		// Repeating the current state does nothing; entering READY zeroes both timers.
		if (currentWeaponState == newState) {
			return;
		}
		currentWeaponState = newState;
		
		if(currentWeaponState ==WeaponState.READY) {

			timeReady=0;
			timeFlag=0;
		}
		
		else if (currentWeaponState == WeaponState.RELOAD) {
			
		}
		
		switch(attackType)
		{
		case BossAttackType.NormalMissile:
			
			break;
		case BossAttackType.BarrageMissile:
			
			break;
		}
	}
}
