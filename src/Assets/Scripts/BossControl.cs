/*
 * Runs one boss enemy of the kind chosen by bossType: Tank, Engineer, Fire or Ship. Each Update
 * reads the player robot, picks a destination, regenerates shield and runs two linked state
 * machines, attack state and move state, whose transitions depend on the kind. It then turns the
 * head toward the player and switches the two weapon emitters so emitter two fires whenever it is
 * not reloading, while emitter one covers its reloads. FixedUpdate adds fall force and picks
 * animations and looping sounds from the same states. init must run after originPosition and
 * m_aiID are set, and hits go through countDamage, whose zero-blood path ends in setDeath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides the NPCControl screen queries; hasDeath and isVisible are not declared here, so they
/// come from that base class.
/// </summary>
public class BossControl: NPCControl
{
	[HideInInspector]//! 不显示ai表格数据
	public AIStruct m_aiBoss = null; //! 怪物数据

    [HideInInspector]//! 不显示ai ID
    public int m_aiID; //! aiID

    [HideInInspector]//! 不显示ai初始点
    public Vector3 originPosition;
    [HideInInspector]//! 不显示初始角度
    public Vector3 originEulerAngles;

    public AIMoveState currentMoveState= AIMoveState.Stand;//! 当前移动状态
    private NavMeshAgent agent;

	/// <summary>
	/// Percent from the AI row that scales blood loss when a hit only partly breaks the shield; 20
	/// keeps 80% of the overflow.
	/// </summary>
	int bloodBase;

	/// <summary>
	/// Shield points regained per second by setHealth.
	/// </summary>
	float shieldBackSpeed;
	
	BossAnimationState currentAnimationState= BossAnimationState.Stand;
	
	/// <summary>
	/// Awake gives all four clips Blend mode, but animationControl only cross-fades indices 0, 2
	/// and 3.
	/// </summary>
	string[] animationNameTank= new string[]{ "BOSS_ZL", "BOSS_Zou", "BOSS_PTGJ", "BOSS_DMGJ" };
	
	public Renderer body;
    public Renderer leg;
	public Transform head;
	public Transform center;
	public BossWeaponEmitter weaponEmitterOne;
	public BossWeaponEmitter weaponEmitterTwo;
	public BossWeaponEmitter weaponEmitterLock;
	
	public Transform centerPos;
	
	[HideInInspector]
	public float distanceToPlayer;
	
	/// <summary>
	/// Index 0 plays while standing and index 1 while walking, with its speed set in init; index 2
	/// only gets Blend mode in Awake.
	/// </summary>
	string[] animationNameEngineer= new string[]{ "ZhanLi", "Zou", "SiWang_01" };
	
	/// <summary>
	/// Refreshed every Update from the player robot's damage point before the head is aimed.
	/// </summary>
	Vector3 attackPosition= new Vector3(0, 0, 0);
	Vector3 aimPosition= new Vector3(0, 0, 0); // agent 寻路点
	/// <summary>
	/// Flattened head-to-target direction; the attack hysteresis compares head.forward against it.
	/// </summary>
	Vector3 wantedDirection= Vector3.zero;
	/// <summary>
	/// Keeps the last valid look rotation, so the head holds still when the target sits straight
	/// above or below it.
	/// </summary>
	Quaternion wantedRotation= Quaternion.identity;
	/// <summary>
	/// Slerp factor per second; at 5 and 60 fps the head covers about a twelfth of the remaining
	/// angle each frame.
	/// </summary>
	public float rotateSpeed= 5;

    public float robotMass = 200;

    #region 飞机和导弹舰的参数
    /// <summary>
    /// The Tank's sight ray reaches this minus 10, so 100 gives a 90-unit ray.
    /// </summary>
    public float maxdistanceAlive = 100f;//! 存活范围
    float minDistanceToPlayer = 50;//! 于机器人的最近距离
    float maxDistanceToPlayer = 120;//! 于机器人的最远距离
    /// <summary>
    /// Leash radius for the Tank: past this distance from originPosition it switches to BackHome.
    /// </summary>
    float maxActionRange = 50;//! 最大活动半径
    #endregion

    public float playAnimationTime= 1;
	
	public BossType bossType = BossType.Tank;

	public AIAttackState currentAttackState = AIAttackState.CannotAttack;

	/// <summary>
	/// Pathing re-issues a destination only once randomTimeCount reaches randomAgentTime. Engineer
	/// and Fire zero the counter after each SetDestination, so they re-path every 2 seconds. Tank
	/// and Ship leave it running, so after the first 2 seconds they act every frame until Stand
	/// zeroes it.
	/// </summary>
	float randomAgentTime = 2f;
	float randomTimeCount = 2f;
	float walkSpeed = 5f;

	[HideInInspector]
	public float maxBloodNum = 2000f;
	[HideInInspector]
	public float maxShieldNum = 3000f;
	[HideInInspector]
	public float currentBloodNum = 400f;
	[HideInInspector]
	public float currentShieldNum = 500f;

	Vector3 deltaPos = Vector3.zero;
	Vector3 oldPos = Vector3.zero;
	
	//! 动画是否移动状态
	bool isWalking()
	{
        // Compares with the position seen on the previous call, so the result depends on call
        // frequency. It is reached only while Pathing, because the && in animationControl
        // short-circuits, so the first call after standing measures the whole gap. A squared step
        // under 0.001, about 0.03 units, counts as still.
        deltaPos = transform.position - oldPos;
        oldPos = transform.position;

        if (deltaPos.sqrMagnitude < 0.001f)
			return false;
		
		return true;
	}
	
	public LavaFlowControlUV trackFlowControl;
	
	public WheelControl leftWheelControl;
	public WheelControl rightWheelControl;
	
	public Transform normalMissileEquipment;
	
	public Transform barrageMissileEquipment;
	
	public Transform fireThruster;
	
	Vector3 wantedMoveDirection= Vector3.zero;
	/// <summary>
	/// Signed angle from body forward to agent velocity, computed by getMoveAngle and fed to the
	/// wheels.
	/// </summary>
	float angleForwardToMove;

    private Vector3 targetVelocity = Vector3.zero;
    private Vector3 deltaVelocity = Vector3.zero;

	/// <summary>
	/// Counts current Ground contacts; isOnGround stays true while at least one remains.
	/// </summary>
	int groundCollisionCount = 0;
	bool isOnGround= false;
	
	float originHeight;
	/// <summary>
	/// Applied as an acceleration in FixedUpdate while standing off the ground.
	/// </summary>
	public float downSpeed;//! 下落速度
	
	public float time;

	Vector3 rayDirection;
	RaycastHit hitInfo;

	/// <summary>
	/// Index into SenceControl's bossShipPoints for patrol routes.
	/// </summary>
	int currentTurnIndex;

	public Transform[] explosionPoints;
	/// <summary>
	/// Cursor advanced by each playMissileEffect call.
	/// </summary>
	int indexExplosion;

	float timeChangeAttackState = 0.5f;
	
	/// <summary>
	/// Once setBossType sets BackHome it persists until attackStateDetect sees the player and
	/// restores FindPlayer.
	/// </summary>
	enum TankLayerType
	{
		BackHome = 0,
		FindPlayer = 1,
	}

	TankLayerType tankLayerType = TankLayerType.FindPlayer;
	
	void Awake()
	{
		agent = transform.GetComponent<NavMeshAgent>();

        // Sets Blend mode on the kind's clips; Fire and Ship use no named clips here.
        switch (bossType)
        {
            case BossType.Tank:
                for (int i = 0; i < animationNameTank.Length; i++)
                {
                    animation[animationNameTank[i]].blendMode = AnimationBlendMode.Blend;
                }
                break;
            case BossType.Engineer:
                for (int i = 0; i < animationNameEngineer.Length; i++)
                {
                    animation[animationNameEngineer[i]].blendMode = AnimationBlendMode.Blend;
                }
                break;
            case BossType.Fire:
                break;
            case BossType.Ship:
                break;
        }
		
		randomAgentTime = 2.0f;
		randomTimeCount = randomAgentTime;
		
		// Tangent of half the vertical field of view, cached with the aspect ratio for
		// getThisAiWidthAndHeight; 60 degrees gives k ≈ 0.577. Both are read once, so later camera
		// changes are not picked up.
		float fovInRads = Camera.mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;
		
		aspect = Camera.mainCamera.aspect;
		k = Mathf.Tan(fovInRads);
        
        hasDeath = false;

		rigidbody.mass= robotMass;
	}

    public void init()
    {
        transform.position = originPosition;
        transform.eulerAngles = originEulerAngles;
        originHeight = transform.position.y;

        // Loads speed, health, shield and weapon IDs; current health and shield start full.
        m_aiBoss = AIData.getAIData(m_aiID);
        walkSpeed = m_aiBoss.walkSpeed;
        maxBloodNum = m_aiBoss.bloodNum;
        maxShieldNum = m_aiBoss.shieldNum;

        bloodBase = m_aiBoss.bloodBase;

        shieldBackSpeed = m_aiBoss.shieldBackSpeed;
        currentBloodNum = maxBloodNum;
        currentShieldNum = maxShieldNum;
        if (agent)
        {
            agent.speed = walkSpeed;
            // Acceleration is half the walk speed, so a speed of 10 gives 5.
            agent.acceleration = walkSpeed * 0.5f;
            agent.angularSpeed = 30;
        }

        Debug.Log(m_aiBoss.aiWeapon1ID + "  " + m_aiBoss.aiWeapon2ID + "  " + m_aiBoss.aiWeapon3ID);
        weaponEmitterOne.bossWeaponID = m_aiBoss.aiWeapon1ID;
        weaponEmitterTwo.bossWeaponID = m_aiBoss.aiWeapon2ID;
        switch (bossType)
        {
            case BossType.Tank:
                // The Tank starts blind and idle and launches the lock-weapon loop, which runs
                // until the player robot dies.
                changeAttackState(AIAttackState.CannotAttack);
                changeMoveState(AIMoveState.Stand);
                weaponEmitterLock.bossWeaponID = m_aiBoss.aiWeapon3ID;
                weaponEmitterLock.init();
                StartCoroutine(TankBossWeaponThreeControl());
                break;
            case BossType.Engineer:
                changeAttackState(AIAttackState.ReadyAttack);
                changeMoveState(AIMoveState.Stand);
                // Walk clip speed and footstep pitch follow walkSpeed; a speed of 10 gives clip
                // speed 1.5 and sound speed 1.0.
                animation[animationNameEngineer[1]].speed = walkSpeed * 0.05f + 1;
                SingletonDontDestroy<PlaySoundControl>.Instance.SetSoundSpeed(SoundID.EngineerWalk, walkSpeed * 0.1f);
                break;
            case BossType.Ship:
                // Also fixes the cruise height, since setBossType copies originPosition.y into
                // every Ship waypoint.
                originPosition.y = 30;
                transform.position = originPosition;
                changeAttackState(AIAttackState.ReadyAttack);
                changeMoveState(AIMoveState.Stand);
                break;
            case BossType.Fire:
                changeAttackState(AIAttackState.ReadyAttack);
                changeMoveState(AIMoveState.Stand);
                break;
            default:
                break;
        }
        // Emitters one and two initialise after the kind-specific states are set.
        weaponEmitterOne.init();
        weaponEmitterTwo.init();
    }

    public void reset()
    {
        // Clearing hasDeath lets Update run again and lets setDeath fire on the next kill.
        hasDeath = false;
        transform.position = originPosition;
        if (bossType == BossType.Tank || bossType == BossType.Engineer)
        {
            rigidbody.useGravity = true;
        }
        walkSpeed = m_aiBoss.walkSpeed;
        // Drops any pending slow marker so a new laser slow can apply at once.
        isOverReduceSpeed = true;
        if (agent)
        {
            agent.enabled = true;
            agent.speed = walkSpeed;
        }
        currentBloodNum = maxBloodNum;
        currentShieldNum = maxShieldNum;
        weaponEmitterOne.enabled = true;
        weaponEmitterOne.reset();
        weaponEmitterTwo.enabled = true;
        weaponEmitterTwo.reset();
        if (bossType == BossType.Tank)
        {
            // Written directly, so changeMoveState's agent disabling is skipped and the agent
            // enabled above stays on.
            currentAttackState = AIAttackState.CannotAttack;
            currentMoveState = AIMoveState.Stand;
        }
        else if (bossType == BossType.Engineer)
        {
            // Goes through changeMoveState, so an Engineer not already Pathing picks a random
            // patrol point.
            changeAttackState(AIAttackState.Attacking);
            changeMoveState(AIMoveState.Pathing);
        }
        else
        {
            changeAttackState(AIAttackState.Attacking);
            changeMoveState(AIMoveState.Stand);
        }
    }
	
	public void setPause()
	{
		// Stops navigation and parks emitters that still have ammo in READY; disabling this
		// component then stops Update and FixedUpdate.
		if (agent && agent.enabled)
			agent.Stop();
		
		if (weaponEmitterOne.currentMagazineCount > 0)
			weaponEmitterOne.currentWeaponState = WeaponState.READY;
		if (weaponEmitterTwo.currentMagazineCount > 0)
			weaponEmitterTwo.currentWeaponState = WeaponState.READY;
		
		this.enabled= false;
	}
	
	public void setContinue()
	{
		// Resumes the navigation agent, if it is enabled.
		if (agent && agent.enabled)
			agent.Resume();
	}
	
	bool isOverReduceSpeed = true;
	float reduceSpeedTime = 2f;
	public void setRecudeAISpeedFromLaser(float recudeAISpeedFromLaserRatioNum)
	{
		// Only one slow applies at a time. A ratio of 30 on speed 10 gives 7 for reduceSpeedTime
		// seconds.
		if (!isOverReduceSpeed) return;
		isOverReduceSpeed = false;
		walkSpeed = walkSpeed * (1 - (recudeAISpeedFromLaserRatioNum * 0.01f));
		agent.speed = walkSpeed;
		StartCoroutine(backOriginSpeed(reduceSpeedTime));
	}
	IEnumerator backOriginSpeed(float waitSeconds= 0)
	{
		yield return new WaitForSeconds(waitSeconds);
		// Restores the table speed, not the speed the boss had before the slow.
		walkSpeed = m_aiBoss.walkSpeed;
		agent.speed = walkSpeed;
		isOverReduceSpeed = true;
	}
	
	void setHealth()
	{
		// Regenerates the shield by shieldBackSpeed per second and clamps it: max 3000, current
		// 2999, speed 100 and dt 0.02 gives 3001, clamped to 3000.
		if (currentShieldNum < maxShieldNum)
		{
			currentShieldNum += shieldBackSpeed * Time.deltaTime;
			if (currentShieldNum > maxShieldNum)
				currentShieldNum= maxShieldNum;
		}
	}
	
	void setDeath()
	{
		// Guard so repeated lethal hits in one frame schedule the death sequence only once.
		if (hasDeath)
			return;

		hasDeath= true;
		isVisible = false;
		
		if (bossType == BossType.Tank || bossType == BossType.Engineer)
		{
			animation.Stop();
		}
		if (agent)
		{
			agent.enabled = false;
		}
		
		changeAttackState(AIAttackState.CannotAttack);
		changeMoveState(AIMoveState.Stand);
		
		weaponEmitterOne.currentWeaponState= WeaponState.READY;
		weaponEmitterOne.enabled = false;
		weaponEmitterTwo.currentWeaponState= WeaponState.READY;
		weaponEmitterTwo.enabled = false;

        //! 被击毁之后的爆炸
        int indexNum = explosionPoints.Length;
        indexExplosion = 0;
        for (int i = 0; i < indexNum; i++)
        {
            if (i < 4)
            {
                Invoke("playMissileEffect", i * 0.5f);
            }
            else
            {
                Invoke("playMissileEffect", 2f);
            }
        }

        // Deactivation and the win/lose check follow three seconds later.
        StartCoroutine(disableBoss());
	}

    void playMissileEffect()
    {
        // Wraps the cursor so extra calls reuse points from the start.
        if (indexExplosion >= explosionPoints.Length)
        {
            indexExplosion = 0;
        }
        SingletonDontDestroy<SenceEffectControl>.Instance.bossDeathEffectControl.play(explosionPoints[indexExplosion].position);
        indexExplosion++;
    }
	
	void Update()
	{
		if (hasDeath)
			return;

        // Forces CannotAttack when the level is done or the player is dead. A Tank ray check later
        // in this frame can still change it, since it writes the field directly.
        if (GameController.instance.isSetComplete || (RobotControl.instance && RobotControl.instance.hasDeath))
        {
            currentAttackState = AIAttackState.CannotAttack;
        }

		// Order matters: the destination and distance are fresh before the transitions read weapon
		// state, and attackPosition is updated before aiming.
		setBossType();
		
		getDistanceToPlayer();
		
		setHealth();

        getMoveAngle();

		attackAndMoveStateTransformation();

        attackPosition = RobotControl.instance.damagePoint.transform.position;

        // Emitters left in RELOAD are never forced to READY, so reloads finish on their own.
        switch (currentAttackState)
        {
            case AIAttackState.CannotAttack:
                if (weaponEmitterOne.currentWeaponState != WeaponState.RELOAD)
                    weaponEmitterOne.changeWeaponState(WeaponState.READY);
                if (weaponEmitterTwo.currentWeaponState != WeaponState.RELOAD)
                    weaponEmitterTwo.changeWeaponState(WeaponState.READY);
                break;
            case AIAttackState.ReadyAttack:
                rotateToAttackAim();
                if (weaponEmitterOne.currentWeaponState != WeaponState.RELOAD)
                    weaponEmitterOne.changeWeaponState(WeaponState.READY);

                // Hysteresis: the boss enters Attacking under 2 degrees of error and drops back
                // above 5, so a target drifting between 2 and 5 degrees keeps the current state.
                if (Vector3.Angle(head.forward, wantedDirection) < 2.0f)
                {
                    changeAttackState(AIAttackState.Attacking);
                }
                break;
            case AIAttackState.Attacking:
                rotateToAttackAim();
                if (Vector3.Angle(head.forward, wantedDirection) > 5)
                {
                    changeAttackState(AIAttackState.ReadyAttack);
                }

                // Emitter two fires whenever it is not reloading and holds emitter one in READY.
                // During emitter two's reload, emitter one fires if it is READY.
                if (weaponEmitterTwo.currentWeaponState != WeaponState.RELOAD)
                {
                    if (weaponEmitterTwo.currentWeaponState != WeaponState.EMITTING)
                    {
                        weaponEmitterTwo.changeWeaponState(WeaponState.EMITTING);
                    }
                    if (weaponEmitterOne.currentWeaponState == WeaponState.EMITTING)
                    {
                        weaponEmitterOne.changeWeaponState(WeaponState.READY);
                    }
                }
                else if (weaponEmitterOne.currentWeaponState == WeaponState.READY)
                {
                    weaponEmitterOne.changeWeaponState(WeaponState.EMITTING);
                }
                break;
        }
		
		switch (currentMoveState)
		{
			case AIMoveState.Stand:
				switch(bossType)
				{
					case BossType.Tank:
						break;
					case BossType.Engineer:
					case BossType.Fire:
						break;
					case BossType.Ship:
						break;
				}
				// Zeroing here makes a boss that just started Pathing wait the full
				// randomAgentTime before it first acts.
				randomTimeCount = 0;
			break;
			case AIMoveState.Pathing:
				if (randomTimeCount >= randomAgentTime)
				{
					switch(bossType)
					{
						case BossType.Tank:
                            // The agent is re-enabled only on the ground; while airborne and
                            // disabled, no destination is set.
                            if (isOnGround)
                            {
                                agent.enabled = true;
                            }
                            if (agent.enabled)
                            {
                                agent.SetDestination(aimPosition);
                            }
							// Opposite signs on the two wheels; a path 30 degrees to the left
							// gives the right wheel -30 and the left wheel +30.
							rightWheelControl.setTurnSpeed(angleForwardToMove);
							leftWheelControl.setTurnSpeed(-angleForwardToMove);
							break;
						case BossType.Engineer:
						case BossType.Fire:
                            if (isOnGround)
                            {
                                agent.enabled = true;
                            }
                            if (agent.enabled)
                            {
                                agent.SetDestination(aimPosition);
                            }
                            randomTimeCount = 0;
							break;
						case BossType.Ship:
                            // The Ship moves by transform, not by agent. With walkSpeed 10 and dt
                            // 0.02 it moves 0.2 units a frame along the unit direction from
                            // setBossType.
                            targetVelocity = transform.position;
                            targetVelocity += walkSpeed * Time.deltaTime * wantedMoveDirection;
                            transform.position = targetVelocity;
							break;
					}
				}
				randomTimeCount += Time.deltaTime;
			break;
		}
		
		rotateToAttackAim();
	}
	
	void attackAndMoveStateTransformation()
	{
		// A Tank decides through its sight ray. The other kinds move while emitter two reloads and
		// stand while it can fire.
		switch (currentMoveState)
		{
			case AIMoveState.Stand:
				switch(bossType)
				{
					case BossType.Tank:
						attackStateDetect();
						break;
					case BossType.Engineer:
						if (weaponEmitterTwo.currentWeaponState == WeaponState.RELOAD)
						{
							changeMoveState(AIMoveState.Pathing);
						}
						break;
					case BossType.Ship:
						if (weaponEmitterTwo.currentWeaponState == WeaponState.RELOAD)
						{
							changeMoveState(AIMoveState.Pathing);
						}
						break;
					case BossType.Fire:
						if (weaponEmitterTwo.currentWeaponState == WeaponState.RELOAD)
						{
							changeMoveState(AIMoveState.Pathing);
						}
						break;
				}
				break;
			case AIMoveState.Pathing:
				switch(bossType)
				{
					case BossType.Tank:
						attackStateDetect();
						break;
					case BossType.Engineer:
						if (weaponEmitterTwo.currentWeaponState != WeaponState.RELOAD)
						{
							changeMoveState(AIMoveState.Stand);
						}
						break;
					case BossType.Ship:
						if (weaponEmitterTwo.currentWeaponState != WeaponState.RELOAD)
						{
							changeMoveState(AIMoveState.Stand);
						}
						break;
					case BossType.Fire:
						if (weaponEmitterTwo.currentWeaponState != WeaponState.RELOAD)
						{
							changeMoveState(AIMoveState.Stand);
						}
						break;
				}
			break;
		}
	}

	void attackStateDetect()
	{
		// The ray runs every 10th frame, so at 60 fps the Tank reacts up to a sixth of a second
		// late.
		if (Time.frameCount % 10 == 0)
		{
			rayDirection = RobotControl.instance.damagePoint.position - centerPos.position;
			rayDirection.Normalize();
			// The ray goes from centerPos toward the player's damage point on detectLayer, up to
			// maxdistanceAlive minus 10.
			if (Physics.Raycast(centerPos.position, rayDirection, out hitInfo, maxdistanceAlive - 10, detectLayer))
			{
				if (LayerMask.NameToLayer("PlayerRobot") == hitInfo.transform.gameObject.layer)
				{
					// Only switches when not already aiming, so an Attacking tank is not knocked
					// back to ReadyAttack by each check.
					if (currentAttackState != AIAttackState.ReadyAttack && currentAttackState != AIAttackState.Attacking)
					{
						tankLayerType = TankLayerType.FindPlayer;
						changeAttackState(AIAttackState.ReadyAttack);
						changeMoveState(AIMoveState.Stand);
					}
				}
				else
				{
					// The first hit is something other than the robot, so the view is blocked and
					// the Tank paths toward the aimPosition chosen by setBossType.
					changeAttackState(AIAttackState.CannotAttack);
					changeMoveState(AIMoveState.Pathing);
				}
			}
			else
			{
				changeAttackState(AIAttackState.CannotAttack);
				changeMoveState(AIMoveState.Pathing);
			}
		}
	}
	
	void getMoveAngle()
	{
		if (bossType == BossType.Tank)
		{
			if (currentMoveState == AIMoveState.Pathing)
			{
				Vector3 dirPoint= agent.velocity.normalized;
				float angle= Vector3.Angle(transform.forward, dirPoint);
				// In Unity's left-handed frame a negative cross-product y means the velocity
				// points left of forward, so the angle is negated.
				float wayValue= Vector3.Cross(transform.forward, dirPoint).y;
				
				if (wayValue < 0)
					angle = -angle;
				
				angleForwardToMove = angle;
			}
		}
	}
	
	void setBossType()
	{
		switch (bossType)
		{
			case BossType.Tank:
				// Leash check: at a maxActionRange of 50, being 51 units from origin latches
				// BackHome until the player is seen again.
				if (maxActionRange < Vector3.Distance(originPosition, transform.position) || tankLayerType== TankLayerType.BackHome)
				{
					aimPosition = originPosition;
					tankLayerType = TankLayerType.BackHome;
				}
				else
				{
					aimPosition = RobotControl.instance.transform.position;
				}
				break;
			case BossType.Engineer:
				if (currentMoveState == AIMoveState.Stand)
				{
					break;
				}
				
				// The boss advances to the next patrol point once within 5 units, wrapping at the
				// end of bossShipPoints.
				if (Vector3.Distance(aimPosition, transform.position) < 5)
				{
					currentTurnIndex++;
					if (currentTurnIndex >= SenceControl.Instance.bossShipPoints.Length)
					{
						currentTurnIndex = 0;
					}
				}
				aimPosition = SenceControl.Instance.bossShipPoints[currentTurnIndex].transform.position;
				wantedMoveDirection = (aimPosition - transform.position).normalized;
				wantedMoveDirection.y = 0;
				break;
			case BossType.Fire:
				wantedMoveDirection = (RobotControl.instance.transform.position - transform.position).normalized;
				// Aims 50 units short of the player along the line; at 80 units away the point
				// lies 30 units ahead, and under 50 it lies behind the boss.
				aimPosition = transform.position + wantedMoveDirection * (distanceToPlayer - 50);
				break;
			case BossType.Ship:
				if (currentMoveState == AIMoveState.Stand)
				{
					break;
				}
				
				if (Vector3.Distance(aimPosition, transform.position) < 5)
				{
					currentTurnIndex++;
					if (currentTurnIndex >= SenceControl.Instance.bossShipPoints.Length)
					{
						currentTurnIndex = 0;
					}
				}
				aimPosition = SenceControl.Instance.bossShipPoints[currentTurnIndex].transform.position;
				// Ship waypoints take the cruise height so the boss flies level.
				aimPosition.y = originPosition.y;
				wantedMoveDirection = (aimPosition - transform.position).normalized;
				wantedMoveDirection.y = 0;
				break;
		}
	}
	
	void getDistanceToPlayer()
	{
		distanceToPlayer = Vector3.Distance(transform.position, RobotControl.instance.transform.position);
	}
	
	void rotateToAttackAim()
	{
		// Flattened to yaw only, so the head's pitch and roll slerp toward zero as it turns.
		wantedDirection = (attackPosition - head.position).normalized;
		wantedDirection.y = 0;
		if (wantedDirection != Vector3.zero)
			wantedRotation = Quaternion.LookRotation(wantedDirection);
		
		head.rotation= Quaternion.Slerp(head.rotation, wantedRotation, rotateSpeed * Time.deltaTime);
	}
	
	void FixedUpdate()
	{
		// Extra fall force applies only while standing and airborne; animationControl runs on the
		// physics step, so isWalking measures motion between fixed steps.
		if (currentMoveState == AIMoveState.Stand && !isOnGround)
        {
			rigidbody.AddForce(downSpeed * Vector3.down, ForceMode.Acceleration);
        }
		
		
		animationControl();
	}
	
	void changeAttackState(AIAttackState newAttackState)
	{
		// A plain guarded setter with no side effects, unlike changeMoveState.
		if (currentAttackState == newAttackState)
		{
			return;
		}

		currentAttackState= newAttackState;
	}
	
	void changeMoveState(AIMoveState newMoveState)
	{
		// Side effects run only on a real change; setting the current state again does nothing.
		if (currentMoveState == newMoveState)
		{
			return;
		}
		
		currentMoveState= newMoveState;
		// Standing disables the agent for every kind but Ship, and for Fire also hides the
		// thruster.
		if (currentMoveState == AIMoveState.Stand)
		{
			switch(bossType)
			{
				case BossType.Tank:
				case BossType.Engineer:
					agent.enabled = false;
					break;
				case BossType.Fire:
					fireThruster.gameObject.SetActiveRecursively(false);
					agent.enabled = false;
					break;
				case BossType.Ship:
					aimPosition = originPosition;
					wantedMoveDirection = aimPosition - transform.position;
					break;
			}
		}
		else if (currentMoveState == AIMoveState.Pathing)
		{
			// Picks a random patrol point, which needs a non-empty bossShipPoints. For a Tank,
			// setBossType overwrites aimPosition on the next frame.
			switch(bossType)
			{
				case BossType.Tank:
				case BossType.Engineer:
                    currentTurnIndex = Random.Range(0, SenceControl.Instance.bossShipPoints.Length);
					aimPosition = SenceControl.Instance.bossShipPoints[currentTurnIndex].transform.position;
					wantedMoveDirection = aimPosition - transform.position;
					agent.enabled = true;
					break;
				case BossType.Fire:
					fireThruster.gameObject.SetActiveRecursively(true);
					agent.enabled = true;
					break;
				case BossType.Ship:
					currentTurnIndex = Random.Range(0, SenceControl.Instance.bossShipPoints.Length);
					aimPosition = SenceControl.Instance.bossShipPoints[currentTurnIndex].transform.position;
					wantedMoveDirection = aimPosition - transform.position;
					break;
			}
		}
	}

    void animationControl()
    {
        // The Tank branch runs every tick. It stops the wheel sound and, when not attacking,
        // re-issues the idle cross-fade and pauses the wheels each time.
        if (currentMoveState == AIMoveState.Stand)
        {
            if (bossType == BossType.Tank)
            {
                SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.BossMoveWheels,this.transform);
                if (currentAttackState == AIAttackState.Attacking || currentAttackState == AIAttackState.ReadyAttack)
                {
                    // While emitter two reloads the Tank plays clip 2; otherwise it plays clip 3.
                    if (weaponEmitterTwo.currentWeaponState == WeaponState.RELOAD)
                    {
                        if (currentAnimationState != BossAnimationState.AttackOne)
                        {
                            animation.CrossFade(animationNameTank[2], 0.2f);
                            currentAnimationState = BossAnimationState.AttackOne;
                        }
                    }
                    else if (currentAnimationState != BossAnimationState.AttackTwo)
                    {
                        animation.CrossFade(animationNameTank[3], 0.2f);
                        currentAnimationState = BossAnimationState.AttackTwo;
                    }
                }
                else
                {
                    currentAnimationState = BossAnimationState.Stand;
                    leftWheelControl.pauseTurn();
                    rightWheelControl.pauseTurn();
                    trackFlowControl.enabled = false;
                    animation.CrossFade(animationNameTank[0], 0.2f);
                }
            }
            else if (bossType == BossType.Engineer)
            {
                // The other kinds change animation and sound only on the transition into Stand.
                if (currentAnimationState != BossAnimationState.Stand)
                {
                    currentAnimationState = BossAnimationState.Stand;
                    animation.CrossFade(animationNameEngineer[0], 0.2f);
                    SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.EngineerWalk,this.transform);
                }
            }
            else if (bossType == BossType.Fire)
            {
                if (currentAnimationState != BossAnimationState.Stand)
                {
                    currentAnimationState = BossAnimationState.Stand;
                    SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.BossMoveFly,this.transform);
                }
            }
            else if (bossType == BossType.Ship)
            {
                if (currentAnimationState != BossAnimationState.Stand)
                {
                    currentAnimationState = BossAnimationState.Stand;
                    SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.BossMoveFly,this.transform);
                }
            }
        }
        else if (currentMoveState == AIMoveState.Pathing && isWalking())
        {
            // A pathing boss that has not moved since the last check keeps its previous animation
            // state. The Tank gets no walk clip, only wheel spin and track flow.
            if (currentAnimationState != BossAnimationState.Walk)
            {
                currentAnimationState = BossAnimationState.Walk;
                if (bossType == BossType.Tank)
                {
                    SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.BossMoveWheels, this.transform);
                    rightWheelControl.recoverTurn();
                    leftWheelControl.recoverTurn();
                    trackFlowControl.enabled = true;
                }
                else if (bossType == BossType.Engineer)
                {
                    SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.EngineerWalk, this.transform);
                    animation.CrossFade(animationNameEngineer[1], 0.2f);
                }
                else if (bossType == BossType.Fire)
                {
                    SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.BossMoveFly, this.transform);
                }
                else if (bossType == BossType.Ship)
                {
                    SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.BossMoveFly, this.transform);
                }
            }
        }
    }
	
	/// <summary>
	/// Layers the Tank's sight ray can hit; anything on them but PlayerRobot blocks its view.
	/// </summary>
	public LayerMask detectLayer;
	
	void OnCollisionEnter(Collision collision)
	{
        // Landing on Ground restores gravity; contacts are counted because the boss can touch
        // several ground pieces at once.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            groundCollisionCount++;
            isOnGround = true;
            rigidbody.useGravity = true;
        }
		originHeight = transform.position.y;
	}
	
	void OnCollisionExit(Collision collision) //! ai出界内重算寻路点
	{
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            groundCollisionCount--;
            // The count clamps at zero so unmatched exits cannot drive it negative.
            if (groundCollisionCount <= 0)
            {
                groundCollisionCount = 0;
                isOnGround = false;
            }
        }
		// Leaving a wall sends the agent to a random point within 10 units; a unit-circle sample
		// of (0.3, -0.5) gives an offset of (3, 0, -5).
		if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
            if (!agent.enabled)
            {
                agent.enabled = true;
            }
			Vector2 XZ = Random.insideUnitCircle;
			agent.SetDestination(transform.position + 10 * new Vector3(XZ.x, 0, XZ.y));
		}
	}
	
	IEnumerator disableBoss()
	{
		// Runs from setDeath. It deactivates the boss three seconds later so the explosions can
		// play, then asks GameController to settle the result.
		yield return new WaitForSeconds(3);
		gameObject.SetActiveRecursively(false);
        GameController.instance.SuccessOrLose();
	}
	
	#region 坦克动画
	
	float timeNormal;
	float angleX;
	public IEnumerator controlNormalMissileEquipment()
	{
		// Slides the launcher's local z from 3 to 0 and back, each leg taking about 0.2 seconds at
		// a rate of 5 per second. Each loop exits before writing t = 1, so the endpoints are only
		// approached.
		timeNormal= 0;
		angleX = 3;
		while (true)
		{
			timeNormal += Time.deltaTime * 5f;
			if (timeNormal >= 1) break;

			angleX = Mathf.Lerp(3, 0, timeNormal);
			
			normalMissileEquipment.transform.localPosition = new Vector3(normalMissileEquipment.transform.localPosition.x, normalMissileEquipment.transform.localPosition.y, angleX);
			yield return 0;
		}
		
		timeNormal = 0;
		angleX = 0;
		while (true)
		{
			timeNormal += Time.deltaTime * 5f;
			if (timeNormal >= 1) break;
			
			angleX = Mathf.Lerp(0, 3, timeNormal);
			
			normalMissileEquipment.transform.localPosition = new Vector3(normalMissileEquipment.transform.localPosition.x, normalMissileEquipment.transform.localPosition.y, angleX);
			yield return 0;
		}
	}
	
	float t;
	public IEnumerator controlBarrageMissileEquipmentAttack()
	{
		// Tilts the launcher's X angle from 0 to 60 over about 3.3 seconds, holds for a second,
		// then starts the reload tilt back. angleX is shared with the normal-missile coroutine,
		// but each recomputes it from its own timer before writing.
		angleX = 0;
		t = 0;
		while (true)
		{
			t += Time.deltaTime * 0.3f;
			if (t > 1) break;
			
			angleX = Mathf.Lerp(0, 60, t);
			
			barrageMissileEquipment.localEulerAngles = new Vector3(angleX, barrageMissileEquipment.localEulerAngles.y, barrageMissileEquipment.localEulerAngles.z);
			yield return 0;
		}
		
		yield return new WaitForSeconds(1);
		
		StartCoroutine(controlBarrageMissileEquipmentReload());
	}
	
	IEnumerator controlBarrageMissileEquipmentReload()
	{
		angleX = 90;
		t = 0;
		while (true)
		{
			t += Time.deltaTime * 0.3f;
			if (t > 1) break;
			
			angleX = Mathf.Lerp(60, 0, t);
			
			barrageMissileEquipment.localEulerAngles = new Vector3(angleX, barrageMissileEquipment.localEulerAngles.y, barrageMissileEquipment.localEulerAngles.z);
			yield return 0;
		}
	}
	
	#endregion
	
	IEnumerator TankBossWeaponThreeControl()
	{
		// Each frame until the player dies, the lock emitter fires only while the Tank is pathing
		// home and otherwise returns to READY.
		while (true)
		{
			if (RobotControl.instance && RobotControl.instance.hasDeath)
			{
				break;
			}
			if (currentMoveState == AIMoveState.Pathing && tankLayerType == TankLayerType.BackHome)
			{
				if (weaponEmitterLock.currentWeaponState == WeaponState.READY)
				{
					weaponEmitterLock.changeWeaponState(WeaponState.EMITTING);
				}
			}
			else if (weaponEmitterLock.currentWeaponState == WeaponState.EMITTING)
			{
				weaponEmitterLock.changeWeaponState(WeaponState.READY);
			}
			
			yield return 0;
		}
	}
	
	#region 重写NPCControl方法
	
	public override Vector2 getThisAiScreenViewPos()
	{
		// Viewport coordinates of the boss center, 0 to 1 across the view.
		Vector3 viewPoint= Camera.mainCamera.WorldToViewportPoint(center.position);
        return new Vector2(viewPoint.x, viewPoint.y);
	}
	
	public override Vector2 getThisAiScreenPos()
	{
		Vector3 screenPos = Camera.mainCamera.WorldToViewportPoint(center.position);
		
		// Behind the camera the point is mirrored and y is forced non-positive, so (0.3, 0.4, -5)
		// becomes (0.7, -0.6).
		if (screenPos.z < 0)
		{
			screenPos.x = 1 - screenPos.x;
			screenPos.y = 1 - screenPos.y;
			
			if (screenPos.y > 0)
				screenPos.y = -screenPos.y;
        }
        
		return new Vector2(screenPos.x, screenPos.y);
	}

    public override Vector2 getThisAiWidthAndHeight()
    {
		distance = 200;
		
		// The frustum height at the boss's camera-space depth is 2·k·distance. With k 0.577 at 100
		// units that is about 115.5 units, so a 10-unit-tall body on a 1080-pixel screen shows
		// about 93.5 pixels high.
		distance = Mathf.Abs(Camera.main.transform.InverseTransformPoint(transform.position).z);
		halfHeight = k * distance;
		viewSize = new Vector2(halfHeight * 2 * aspect, halfHeight * 2);
		
		float widthValue = body.bounds.size.x;
		float heightValue = body.bounds.size.y;
		float widthShow = Screen.width / viewSize.x * widthValue;
		float heightShow = Screen.height / viewSize.y * heightValue;
		return new Vector2(widthShow, heightShow);
		
    }

	#endregion

	float k ;
	float distance;
	float halfHeight;
	Vector2 viewSize;
	float aspect= 1;
	
	public void enterGroundLava()
	{
	}
	
	public void exitGroundLava()
	{
	}
	
	#region 扣血
	/// <summary>
	/// 伤害计算统一接口。weaponDamage:武器伤害 weaponDamageType:伤害类型。
	/// 开枪给怪物打伤害这个对应敌人的血量
	/// </summary>
    public void countDamage(float weaponDamage, int weaponDamageType = 1)
	{
        // Only damage types 1 and 2 are handled; any other type is ignored.
        if (weaponDamageType != 1  && weaponDamageType != 2)
            return;

		float dealShield, dealBlood;
		
        // Type 1 costs 0.8 of the damage in shield and 0.99 in blood; type 2 costs the full damage
        // in shield and 0.792 in blood.
        if (weaponDamageType == 1)
        {
            dealShield = weaponDamage * 0.8f;
            dealBlood = weaponDamage * 0.99f;
        }
		else
		{
			dealShield = weaponDamage;
			dealBlood =  weaponDamage * 0.99f * 0.8f;
		}

        // The shield absorbs the whole hit when it can. A partial break clears it and sends the
        // scaled overflow to blood, and an empty shield passes the blood cost straight through.
        if (currentShieldNum >= dealShield)//! 盾牌充足
        {
            currentShieldNum -= dealShield;
        }
        else if (currentShieldNum < dealShield && currentShieldNum > 0)//! 只扣除一部分盾牌，剩下的让血量来扣
        {
            if (weaponDamageType == 1)
            {
                // With type 1, damage 100, shield 50 and bloodBase 20, the shield cost is 80 and
                // the overflow 30 becomes 30 / 0.8 × 0.8 = 30 blood.
                dealBlood = (dealShield - currentShieldNum) / 0.8f * (1 - bloodBase * 0.01f);
            }
			else
			{
				dealBlood = (dealShield - currentShieldNum)  * (1 - bloodBase * 0.01f) * 0.8f;
			}
			
            currentShieldNum = 0;
            currentBloodNum -= dealBlood;
            if (currentBloodNum <= 0)
            {
                currentBloodNum = 0;
                setDeath();
            }
        }
        else if (currentBloodNum >= dealBlood)//! 只扣除血量，盾牌为0
        {
            currentBloodNum -= dealBlood;
        }
        else//! 失败
        {
            currentBloodNum = 0;
            setDeath();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerBullet"))
        {
			Bullet bullet = other.transform.GetComponent<Bullet>();
            countDamage(bullet.weaponDamage, bullet.weaponDamageType);
		}
		else if (LayerMask.NameToLayer("PlayerLaser") == other.gameObject.layer)
		{
			Laser laser = other.transform.GetComponent<Laser>();
            // A laser deals 5% of its damage per trigger entry, so a laser rated 200 deals 10 per
            // contact.
            countDamage(laser.weaponDamage * 0.05f, laser.weaponDamageType);
		}
		else if (other.gameObject.layer == LayerMask.NameToLayer("PlayerMissile"))
		{
			Missile missile = other.transform.GetComponent<Missile>();
            countDamage(missile.weaponDamage, missile.weaponDamageType);
        } 
    }
	#endregion
}
