/*
 * Drives one enemy unit, either a walking robot or a flying NPC, through two linked state
 * machines: an attack state (CannotAttack, ReadyAttack, Attacking, WillAttacked, WaitWeaponReLoad,
 * HasAvoid) and a move state (Stand, Pathing, Elude, AvoidAttack). Awake caches components and
 * disables the NavMeshAgent. init has to run before the first Update, because it loads stats from
 * AIData by aiIdInData, builds the weapon emitters through AILoadWeaponEquipment and enters
 * Pathing. Each Update regenerates the shield, switches states in AIMoveAndAttackStateSwitch,
 * refreshes targets in setAiType and then acts on the current states. FixedUpdate turns
 * wantedMovementDirection into rigidbody forces and picks animations. Pathing moves through the
 * NavMeshAgent, while Elude and AvoidAttack push the rigidbody directly, so the agent is switched
 * off in those states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two physical modes for a unit, on the ground or in the air.
/// </summary>
public enum AIPhysicalState{
    Grounding,
    Flying,
}

/// <summary>
/// Derives from NPCControl and uses its hasDeath, isVisible, npcDamagePoint and canAvoidMissile
/// members.
/// </summary>
public class AIControl : NPCControl
{
    /// <summary>
    /// Base stats row filled by init. reset, backOriginSpeed and exitGroundLava reread walkSpeed
    /// and health from it, so it keeps the unmodified values while walkSpeed holds the current,
    /// possibly reduced speed.
    /// </summary>
    public AIStruct m_ai;
    /// <summary>
    /// Also sets the frame interval in approachRobot, which runs every 5 + m_levelAiID frames, so
    /// units with different indices spread their proximity checks over different frames.
    /// </summary>
    public int m_levelAiID; //表示关卡中的第几个
    /// <summary>
    /// init overwrites this from m_ai.aiType, so the inspector value only matters before init runs.
    /// </summary>
    public AIType m_AiType = AIType.AccordDefense;
    [HideInInspector] public float triggerTime; //代表物体触发的时间
    [HideInInspector] public AITriggerType currentTriggerType = AITriggerType.NormalTrigger; //表示物体的触发方式
    
    /// <summary>
    /// init forces y to 30 for flyNPC units and 10 otherwise. reset teleports the unit back here,
    /// and PassiveDefense wander targets are picked around this point.
    /// </summary>
    public Vector3 originPosition;      //原点初始位置
    public Vector3 originEluerAngles;   //原点的初始旋转角度
    /// <summary>
    /// Reference height for climbing: fly() rises until y reaches originHeight + maxDeltaHeight. It
    /// is refreshed on every collision and on every grounded Pathing physics step.
    /// </summary>
    private float originHeight;           //原点的初始高度
    public NPCType m_NPCType;
    public AINature m_AiNature;
    public float flySpeedTimes = 5.0f; //控制在飞行模式下移动速度的时间
    /// <summary>
    /// Current movement speed. Laser hits and lava lower it and later restore it from
    /// m_ai.walkSpeed. It feeds the agent speed and the Elude and AvoidAttack target velocities.
    /// </summary>
    private float walkSpeed;             //自身行走的速度
    
    /// <summary>
    /// Key passed to AIData.getAIData in init.
    /// </summary>
    public int aiIdInData;
    public bool isFlyNPC;
    //移动状态 包括停止 移动 规避
    public AIMoveState currentMoveState;
    //攻击状态
    public AIAttackState currentAttackState = AIAttackState.CannotAttack;

    /// <summary>
    /// Taken from the collider's GameObject in Awake and disabled there. It is enabled again on
    /// ground contact or when Pathing starts on the ground.
    /// </summary>
    [HideInInspector] public NavMeshAgent agent;         //agent

    public float rotateSpeed = 1f;           //旋转速度
    //移动目的地
    public Vector3 aimPosition;
    //射击目标
    public Vector3 attackPosition;
    
    /// <summary>
    /// Interval after which Pathing re-issues SetDestination and setAiType picks a new wander
    /// target. AccordDefense and PassiveDefense replace it with travel distance / walkSpeed, and
    /// MoveToAimObject sets it to 1.
    /// </summary>
    public float randomAgentTime = 5.0f;  //寻路Agent的时间间隔
    /// <summary>
    /// Grows with deltaTime only in Pathing. Because it starts equal to randomAgentTime, the first
    /// Pathing frame issues a destination at once.
    /// </summary>
    private float randomTimeCount = 5.0f;    //改变目的地的计数
    /// <summary>
    /// Elude lasts until randomEludeTimeCount passes this many seconds, then the unit drops to
    /// Stand.
    /// </summary>
    private float randomEludeTime = 5.0f;    //随机闪烁的时间间隔
    private float randomEludeTimeCount = 0;  //改变闪避角度的计数
    [HideInInspector] public bool isLocked;  //是否已被锁定

    /// <summary>
    /// Seconds since the last accepted move-state change. changeMoveState refuses changes, other
    /// than AvoidAttack, while it is below minTimeChangeMoveState.
    /// </summary>
    private float changeMoveStateTimeCount;//切换状态计时器
    private float minTimeChangeMoveState = 1;//两次切换状态的间隔

    private Transform thisTransform;
    private Rigidbody thisRigidbody;
    private Collider thisCollider;
    private Camera mainCamera;
    /// <summary>
    /// Copied into the inherited npcDamagePoint in Awake. Its viewport position drives
    /// getThisAiScreenPos.
    /// </summary>
    public Transform damagePoint;

    /// <summary>
    /// Bounds of body plus leg give the on-screen size in getThisAiWidthAndHeight.
    /// </summary>
    public Renderer body;
    public Renderer leg;
    /// <summary>
    /// Aims independently of the root. Elude and rotateToForward detach it while turning the root,
    /// so the body turns under it without carrying its aim along.
    /// </summary>
    public Transform head;
    public Transform center;
    public Transform centerLeft;
    public Transform centerRight;
    /// <summary>
    /// The three thruster objects are shown while flying or jumping and hidden on landing.
    /// </summary>
    public Transform thrusterUp;
    public Transform thrusterDown_01;
    public Transform thrusterDown_02;
    /// <summary>
    /// Clip indices by use: 0 is played for the Walk state and has its speed scaled, 1 for Stand, 2
    /// for the ChongCi state, 3 on death and 4 for the off-mesh Jump state.
    /// </summary>
    string[] animationName = new string[] 
    { 
        "Zou", "ZhanLi", "ChongCi", "SiWang", "QiTiao",
        
    };
    /// <summary>
    /// Last state passed to CrossFade, so animationControl only starts a crossfade when the state
    /// changes.
    /// </summary>
    private RobotAnimationState currentAnimationState;

    //生命值
    [HideInInspector] public float maxShieldNum = 100; //最大护盾值
    [HideInInspector] public float maxBloodNum = 100;  //最大血量
    /// <summary>
    /// Damage drains currentShieldNum first, and only the overflow or later hits reduce
    /// currentBloodNum. Reaching 0 health calls setDeath.
    /// </summary>
    [HideInInspector] public float currentShieldNum = 100; //当前护盾值
    [HideInInspector] public float currentBloodNum = 100;  //当前血量
    public int shieldBackSpeed;
    
    //攻击范围
    [HideInInspector] public float maxAttackDistance = 1000; 
    /// <summary>
    /// After init this is the same list object as weaponEquipmentCtrl.weaponEmitters. Its indices
    /// line up with currentWeaponState.
    /// </summary>
    [HideInInspector] public List<WeaponEmitter> weaponEmitters = new List<WeaponEmitter>(); //武器控制
    /// <summary>
    /// Percentage armour read as m_ai.bloodBase in countDamage. A value of 30 means health takes
    /// 70% of the computed damage.
    /// </summary>
    public int bloodBase;
    /// <summary>
    /// Set by Ground collisions. It gates agent enabling, Elude forces and the extra downward
    /// force.
    /// </summary>
    [HideInInspector] public bool isOnGround;          //判断机器人是否在地面

    /// <summary>
    /// Counts Ground contacts that are touching at the same time, so leaving one of two ground
    /// colliders keeps isOnGround true.
    /// </summary>
    private int groundCollisionCount;
    
    
    private AILoadWeaponEquipment weaponEquipmentCtrl;
    [HideInInspector] public WeaponEmitter trackMissileEmit;
    /// <summary>
    /// Set in init when any emitter is a GunEmitter. Without guns isWeaponReload always returns
    /// false, so such units never enter WaitWeaponReLoad.
    /// </summary>
    private bool isExistGun;

    //机器人旋转的过程
    Quaternion legFromDirection;
    /// <summary>
    /// Target rotation for the root in Elude. It stays equal to the current facing while
    /// wantedMovementDirection is zero.
    /// </summary>
    Quaternion legToDirection;
    public float legRotateSpeed = 1f;

    //机器人闪烁的过程
    [HideInInspector] public float eludeTime = 0.0f;  //计时器
    /// <summary>
    /// A WillAttacked request is refused until eludeTime reaches this cooldown. The WillAttacked
    /// state resets eludeTime to 0 every frame it is held.
    /// </summary>
    public float eludeCDTime;    //表示闪避的冷却时间
    /// <summary>
    /// init stores m_ai.eludeRatio divided by 100, for example 80 becomes 0.8. It multiplies the
    /// Elude speed and the walk clip speed.
    /// </summary>
    public float eludeRatio = 0.8f;
    /// <summary>
    /// Points away from whatever approachRobot found too close, scaled to length 3. Used as the
    /// Elude direction outside attacks, it gives 3 × walkSpeed × eludeRatio, for example 3 × 20 ×
    /// 0.8 = 48.
    /// </summary>
    Vector3 eludeDirection;
    /// <summary>
    /// True while touching a PlayerRobot collider. It forces Stand plus Attacking, and it keeps
    /// Attacking even when the head is off target.
    /// </summary>
    private bool isPlayerRobotHited;
    /// <summary>
    /// Layer mask for the line-of-sight rays in attackStateDetect and the cover rays in
    /// setEludePosition.
    /// </summary>
    public LayerMask detectLayer;//表示探测的物体层级


    private Vector3 rayDirection;
    private Ray ray;

    /// <summary>
    /// PassiveDefense targets fall within ±50 on x and z around originPosition, half this value
    /// each way.
    /// </summary>
    private float passiveDefenseLiveRadius = 100; //表示被动型防守的时候的活动开发范围
    public float maxDeltaHeight = 2; //表示物体的最高高度
    [HideInInspector] public float flyUpSpeed = 50; //表示每秒爬升的高度
    /// <summary>
    /// fly() climbs at flyUpSpeedRatio × walkSpeed units per second, for example 0.5 × 20 = 10.
    /// </summary>
    public float flyUpSpeedRatio = 0.5f;
    /// <summary>
    /// AvoidAttack target velocity is speedInFlyRatio × walkSpeed along the dodge direction.
    /// </summary>
    public float speedInFlyRatio = 3f; //飞行状态下，水平方向移动的速度的倍率
    public float speedInFly = 20;
    /// <summary>
    /// AvoidAttack ends once hasAvoidTime exceeds this many seconds.
    /// </summary>
    public float avoidTime = 2;//表示开始躲避的时间
    /// <summary>
    /// Extra downward acceleration applied whenever the unit is airborne outside AvoidAttack.
    /// </summary>
    public float downSpeed = 50;

    /// <summary>
    /// Used as a gain: force = velocity error × robotMass with ForceMode.Acceleration. With a 0.02
    /// s fixed step, 50 × 0.02 = 1, so about the whole velocity error is removed in one physics
    /// step.
    /// </summary>
    public float robotMass = 50;

    private bool isFindLeft;
    private bool isFindRight;
    private Vector3 tempPosition;
    /// <summary>
    /// Direction for the Elude and AvoidAttack forces and for the turning in fly(). It is chosen on
    /// entry to each move state.
    /// </summary>
    private Vector3 wantedMovementDirection;
    /// <summary>
    /// Lerp factor in fly(), reset to 0 on entering AvoidAttack. It grows by 2 per second, so the
    /// turn reaches its target after 0.5 s.
    /// </summary>
    private float t = 0.0f;
    private float hasAvoidTime = 0; //计时器

    /// <summary>
    /// Agent enabled flag saved by pause and restored by setContinue.
    /// </summary>
    private bool currentAgent;
    /// <summary>
    /// setPause only sets this flag. Update calls pause() at the end of a frame, and only when the
    /// attack state is not WillAttacked.
    /// </summary>
    private bool isPause;

    private float aspect = 1.0f;
    private Vector3 targetVelocity;
    private Vector3 deltaVelocity;

    private bool isApproachRobot;
    public float hintRocketTime = 3;
    private bool isAvoidAttack;
    /// <summary>
    /// Flattened direction from the head toward attackPosition. Update compares it with
    /// head.forward for the 2° and 5° thresholds.
    /// </summary>
    private Vector3 wantedDirection;
    private Quaternion wantedRotation;
    private RaycastHit hitInfo;

    /// <summary>
    /// Cleared whenever the attack state leaves ReadyAttack and Attacking, and also on reset and
    /// death.
    /// </summary>
    public bool prepareRocket;
    private float hasHintPassTime;

    private bool isSetPos;
    /// <summary>
    /// Ground-plane facing from linkStart to linkEnd, applied to the leg during a jump.
    /// </summary>
    private Quaternion linkRotate;
    /// <summary>
    /// Link endpoints ordered so that linkStart is the end nearer to the unit when the link is
    /// reached.
    /// </summary>
    private Vector3 linkStart;
    private Vector3 linkEnd;
    /// <summary>
    /// Jump duration is link length / robotJumpSpeed, for example 30 / 10 = 3 seconds.
    /// </summary>
    public float robotJumpSpeed = 10f;

    float timeJump = 0.0f;
    /// <summary>
    /// True while robotJump runs. Update returns early and AIMoveAndAttackStateSwitch skips
    /// approachRobot during that time.
    /// </summary>
    bool isOffMeshing = false;
    float lerpSpeed = 0.0f;
    
    
    [HideInInspector] public float distanceToPlayer; //机器人离玩家的距离
    
    float reduceSpeedTime = 10f;//受激光减速时间
    /// <summary>
    /// True when no laser slow is active. A second slow cannot stack until backOriginSpeed sets
    /// this back after reduceSpeedTime seconds.
    /// </summary>
    bool isOverReduceSpeed = true;
    /// <summary>
    /// Set in Awake to tan(half vertical field of view), so visible world height at depth d is 2 ×
    /// k × d.
    /// </summary>
    float k;
    float distance;
    float halfHeight;
    Vector2 viewSize;
    
    
    /// <summary>
    /// Position at the previous isWalking call, compared with the current one to detect movement.
    /// </summary>
    Vector3 oldPos;
    Vector3 deltaPos;

    bool isGroundLava;//是否接触地面熔岩
    float frictionLava = 0.5f;//熔岩摩擦系数
    /// <summary>
    /// Fraction of maxBloodNum dealt as energy damage every frame on lava. With 1000 max health
    /// that is 0.1 per frame before shield and armour rules.
    /// </summary>
    float lavaDamageRatio = 0.0001f;//每帧受到的伤害

    /// <summary>
    /// Chosen once in initAIType as 0, 1 or 2. It places the MoveToAimObject target behind, to the
    /// right of or to the left of snipeControl.
    /// </summary>
    int randIntMoveDir;

    /// <summary>
    /// Scale of the random jitter in setBulletEffect, multiplied by deltaTime.
    /// </summary>
    private float bulletHitShakeDistance = 5f;

    private void Awake()
    {
        this.hasDeath = false;
        mainCamera = Camera.main;
        thisTransform = transform;
        thisRigidbody = rigidbody;
        // First climb reference, taken before any collision updates it.
        originHeight = thisTransform.position.y;

        randomTimeCount = this.randomAgentTime;

        isOnGround = false;
        groundCollisionCount = 0;

        // Half of the vertical field of view in radians. Its tangent becomes k for the on-screen
        // size maths.
        float cam_height_angle = mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;
        aspect = mainCamera.aspect;
        k = Mathf.Tan(cam_height_angle);

        this.isVisible = false;
        thisCollider = collider;
        weaponEquipmentCtrl = thisTransform.GetComponent<AILoadWeaponEquipment>();
        
        agent = collider.GetComponent<NavMeshAgent>();
        // Kept off until the unit is on the ground, so the agent does not run before init places
        // the unit.
        agent.enabled = false;

        npcDamagePoint = this.damagePoint;
    }

    /// <summary>
    /// Loads the data row, copies stats, configures animations, weapons and the agent, then places
    /// the unit at its origin and starts Pathing. Running it again reinitialises the weapons and
    /// retargets.
    /// </summary>
    public void init()
    {
        m_ai = AIData.getAIData(aiIdInData);
        maxBloodNum = m_ai.bloodNum;
        maxShieldNum = m_ai.shieldNum;
        shieldBackSpeed = m_ai.shieldBackSpeed;
        bloodBase = m_ai.bloodBase;
        walkSpeed = m_ai.walkSpeed;
        // Converts a percentage to a fraction before it is used as a speed multiplier.
        eludeRatio = m_ai.eludeRatio * 0.01f;
        eludeCDTime = m_ai.eludeCDTime;
        // Starting with the full cooldown already elapsed lets the very first WillAttacked request
        // succeed.
        eludeTime = this.eludeCDTime;
        
        m_AiType = (AIType)m_ai.aiType;
        m_AiNature = (AINature)m_ai.aiModelID;

        if(m_AiNature == AINature.flyNPC){
            originPosition.y = 30;
        }else{
            originPosition.y = 10;
        }

        if (m_AiNature == AINature.Robot)
        {
            for (int i = 0; i < animationName.Length; i++)
            {
                this.animation[animationName[i]].blendMode = AnimationBlendMode.Blend;
            }
            // Walk clip speed during Elude, for example 20 × 0.8 × 0.05 + 1.2 = 2.0.
            // changeMoveState sets the Pathing speed without eludeRatio.
            this.animation[animationName[0]].speed = walkSpeed * eludeRatio * 0.05f + 1.2f;
            this.animation[animationName[4]].speed = 0.2f;
        }
        
        if (m_AiNature == AINature.Robot)
        {
            thrusterUp.gameObject.SetActiveRecursively(false);
            thrusterDown_01.gameObject.SetActiveRecursively(false);
            thrusterDown_02.gameObject.SetActiveRecursively(false);
        }
        
        agent.speed = walkSpeed;
        // Acceleration is half the speed, for example 20 gives 10. animationControl reapplies this
        // ratio every physics step.
        agent.acceleration = agent.speed * 0.5f;
        
        currentShieldNum = m_ai.shieldNum; 
        currentBloodNum = m_ai.bloodNum;

        speedInFly = walkSpeed * speedInFlyRatio;

        weaponEquipmentCtrl.setLeftWeaponID(m_ai.aiWeapon1ID);
        weaponEquipmentCtrl.setRightWeaponID(m_ai.aiWeapon2ID);
        weaponEquipmentCtrl.setTopWeaponID(m_ai.aiWeapon3ID);
        weaponEquipmentCtrl.m_aiNature = (AINature)m_ai.aiModelID;
        weaponEquipmentCtrl.init();

        // The emitters come from weaponEquipmentCtrl.init, so the left, right and top weapon IDs
        // have to be set before that call.
        this.weaponEmitters = weaponEquipmentCtrl.weaponEmitters;
        this.maxAttackDistance = 1000;
        for (int i = 0; i < this.weaponEmitters.Count; i++)
        {
            // Each emitter is linked back to this unit, flagged as AI and given the AINPC layer
            // mask before its own init runs.
            this.weaponEmitters[i].thisAICtrl = this;
            this.weaponEmitters[i].isAI = true;
            this.weaponEmitters[i].setLayerMask(NPCType.AINPC);
            this.weaponEmitters[i].init();

            if (this.weaponEmitters[i].m_weaponEmitterType == WeaponEmitterType.GunEmitter)
            {
                this.isExistGun = true;
            }
            if (this.weaponEmitters[i].m_weaponEmitterType == WeaponEmitterType.MissileEmitter)
            {
                // Missile emitters start in RELOAD rather than ready to fire.
                this.weaponEmitters[i].changeState(WeaponState.RELOAD);
            }
        }
        if(this.m_AiNature == AINature.flyNPC)
        {
            // Flying units turn their head toward the target themselves, so the agent must not
            // rotate them.
            this.agent.updateRotation = false;
        }
        thisTransform.position = this.originPosition;
        thisTransform.eulerAngles = this.originEluerAngles;

        // Targets are set first so the following state changes path toward them. Several cases
        // assign currentMoveState directly, which skips the one-second gate and the entry actions
        // of changeMoveState.
        this.initAIType();
        // Returns at once when the unit is already in CannotAttack, so the Pathing change inside
        // it does not run in that case.
        this.changeAttackState(AIAttackState.CannotAttack);
        // Done after the attack state because CannotAttack's entry also requests Pathing, and that
        // request can be refused by the timing gate.
        this.changeMoveState(AIMoveState.Pathing);
        
        if(GlobalData.qualityLevel == Quality.Worst){
            agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        }
    }

    private void initAIType()
    {
        // Sets the first aim and attack points for each behaviour type. setAiType keeps refreshing
        // them every frame afterwards.
        switch (m_AiType)
        {
            case AIType.AccordMoveAttackRobot:
                this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                this.aimPosition = RobotControl.instance.transform.position; 
                break;
            case AIType.AccordMoveAttackAimObject:
                this.attackPosition = GameController.instance.npcDefense.damagePoint.position;
                this.aimPosition = GameController.instance.npcDefense.thisTransform.position;
                break;
            case AIType.AccordDefense:
                this.currentMoveState = AIMoveState.Pathing;

                // A random point inside a map rectangle centred on the world origin, mapWidth by
                // mapLength, at y = 0.
                float randomX = UnityEngine.Random.Range(-GameController.instance.mapWidth * 0.5f, GameController.instance.mapWidth * 0.5f);
                float randomZ = UnityEngine.Random.Range(-GameController.instance.mapLength * 0.5f, GameController.instance.mapLength * 0.5f);

                this.aimPosition = new Vector3(randomX, 0.0f, randomZ);
                this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                break;
            case AIType.PassiveDefense:
                this.currentMoveState = AIMoveState.Pathing;
                this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                break;
            case AIType.MoveToAimObject:
                this.currentMoveState = AIMoveState.Pathing;
                // The MoveToAimObject target is re-picked every second.
                this.randomAgentTime = 1;
                // Starts 10 units behind snipeControl. setAiType later moves it to 15 units
                // behind, right or left with jitter.
                this.aimPosition = GameController.instance.snipeControl.transform.position - GameController.instance.snipeControl.transform.forward * 10.0f;
                this.agent.speed = this.walkSpeed;
                this.agent.acceleration = this.walkSpeed;
                this.agent.updateRotation = false;
                this.attackPosition = RobotControl.instance.transform.position;
                // The integer overload excludes the upper bound, so the result is 0, 1 or 2.
                randIntMoveDir = UnityEngine.Random.Range(0, 3);
                break;
        }
    }

    public void setPause()
    {
        this.isPause = true;
    }

    /// <summary>
    /// Saves the agent flag, records each non-missile emitter that is firing so setContinue can
    /// resume it, stops animation and disables the component so Update and FixedUpdate stop.
    /// </summary>
    private void pause()
    {
        if (this.agent)
        {
            currentAgent = this.agent.enabled;
            this.agent.enabled = false;
        }
        for (int i = 0; i < this.weaponEmitters.Count; i++)
        {
            if (this.weaponEmitters[i].m_weaponEmitterType != WeaponEmitterType.MissileEmitter && weaponEmitters[i].currentState == WeaponState.EMITTING)
            {
                // Entries that were not firing are left as they were.
                this.currentWeaponState[i] = WeaponState.EMITTING;
                this.weaponEmitters[i].changeState(WeaponState.READY);
            }
        }

        if(this.m_AiNature == AINature.Robot){
            this.animation.Stop();
        }
        this.enabled = false;
    }

    /// <summary>
    /// Restores the agent flag and sets emitters recorded as firing back to EMITTING. The
    /// component's enabled flag is not touched here.
    /// </summary>
    public void setContinue()
    {
        this.isPause = false;
        if (this.agent)
        {
            this.agent.enabled = this.currentAgent;
        }
        for (int i = 0; i < this.weaponEmitters.Count; i++)
        {
            if (this.weaponEmitters[i].m_weaponEmitterType != WeaponEmitterType.MissileEmitter && this.currentWeaponState[i] == WeaponState.EMITTING)
            {
                this.weaponEmitters[i].currentState = WeaponState.EMITTING;
            }
        }
    }

    /// <summary>
    /// Indexed in parallel with weaponEmitters, so pause and setContinue assume at most six
    /// emitters.
    /// </summary>
    WeaponState[] currentWeaponState = new WeaponState[6];

    /// <summary>
    /// Brings back health, speed, flags, collider, gravity, weapons and agent, and moves the unit
    /// back to originPosition. The attack and move states are left as they were.
    /// </summary>
    public void reset()
    {
        if (this.agent)
        {
            this.agent.enabled = true;
        }
        thisTransform.position = originPosition;
        this.isLocked = false;
        this.isVisible = false;
        currentShieldNum = m_ai.shieldNum; //护盾与生命值
        currentBloodNum = m_ai.bloodNum;
        walkSpeed = m_ai.walkSpeed;
        isOverReduceSpeed = true;
        this.hasDeath = false;
        groundCollisionCount = 0;
        randomTimeCount = randomAgentTime;
        isOnGround = false;
		this.isAvoidAttack =false;
        prepareRocket = false;
        hasHintPassTime = 0;
        thisCollider.enabled = true;
        
        // Gravity was turned off by setDeath or by flying, so it is turned back on here.
        if(this.thisRigidbody){
            this.thisRigidbody.useGravity = true;
        }

        for (int i = 0; i < this.weaponEmitters.Count; i++)
        {
            if(this.weaponEmitters[i]){
                this.weaponEmitters[i].enabled = true;
			    this.weaponEmitters[i].reset();
            }
        }
        if (this.trackMissileEmit){
            this.trackMissileEmit.enabled = true;
            this.trackMissileEmit.reset();
        }
        if (m_AiNature == AINature.Robot)
        {
            head.localEulerAngles = Vector3.zero;
            this.animation.enabled = true;
            this.animation.CrossFade(animationName[1], 0.1f);
        }

    }

    /// <summary>
    /// The hasDeath guard makes repeated calls, such as several lethal hits in one frame, do
    /// nothing.
    /// </summary>
    public void setDeath()
    {
        if (this.hasDeath)
            return;

        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotDeath, this.transform.position, false);

        this.hasDeath = true;
        prepareRocket = false;
        // Collider, gravity, agent and weapons are turned off first so the dying unit can no
        // longer be hit, fall or fire.
        this.thisCollider.enabled = false;
        this.thisRigidbody.useGravity = false;
        this.agent.enabled = false;

        for (int i = 0; i < this.weaponEmitters.Count; i++)
        {
            this.weaponEmitters[i].changeState(WeaponState.READY);
            this.weaponEmitters[i].enabled = false;
        }

        this.isVisible = false;
        this.thisRigidbody.velocity = Vector3.zero;

        if (m_AiNature == AINature.Robot)
        {
            this.animation.Play(animationName[3]);
        }

        // Disabling the component below stops Update and FixedUpdate, but not this coroutine,
        // which still waits two seconds before deactivating the object.
        StartCoroutine(disableThisObject());
        // The effect spawns 2 units up and 5 units behind the unit.
        SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position + 2.0f * UnityEngine.Vector3.up - 5 * transform.forward);
        this.enabled = false;
    }
    
    /// <summary>
    /// Scales walkSpeed down by a percentage: 30 gives walkSpeed × 0.7. animationControl applies
    /// the new value to the agent in the next physics step.
    /// </summary>
    public void setRecudeAISpeedFromLaser(float recudeAISpeedFromLaserRatioNum)
    {
        if(isOverReduceSpeed){
            isOverReduceSpeed = false;
            walkSpeed = walkSpeed * (1f-recudeAISpeedFromLaserRatioNum * 0.01f);
            StartCoroutine(backOriginSpeed(reduceSpeedTime));
        }
    }
    /// <summary>
    /// Resets walkSpeed to the base value after the wait, whatever other slow is active at that
    /// moment.
    /// </summary>
    IEnumerator backOriginSpeed(float waitSeconds = 0)
    {
        yield return new WaitForSeconds(waitSeconds);
        walkSpeed = m_ai.walkSpeed;
        isOverReduceSpeed = true;
    }
    
    private void Update()
    {
        // Once the level is complete or the player's robot is dead, weapons that are not reloading
        // are set to ready, the agent is disabled and the component turns itself off.
        if (GameController.instance.isSetComplete || (RobotControl.instance && RobotControl.instance.hasDeath))
        {
            this.changeAttackState(AIAttackState.CannotAttack);
            for (int i = 0; i < this.weaponEmitters.Count; i++)
            {
                if (this.weaponEmitters[i] && this.weaponEmitters[i].currentState != WeaponState.RELOAD)
                {
                    this.weaponEmitters[i].changeState(WeaponState.READY);
                }
                if (this.agent.enabled == true)
                {
                    this.agent.enabled = false;
                }
            }
            this.enabled = false;
            return;
        }
        
        // Order matters: health, then distance, then state switching, then target refresh. The
        // state actions below then use positions updated in the same frame.
        this.setAiHealth();

        this.getDistanceToPlayer();

        this.AIMoveAndAttackStateSwitch();//机器人移动和攻击方式的转换

        this.setAiType();//设置AI的属性

        #region//machine state

        switch (currentAttackState)
        {
            case AIAttackState.ReadyAttack:
                {
                    rotateToAttackAim();

                    // Firing starts only once the head is within 2° of the target direction.
                    if (Vector3.Angle(head.forward, wantedDirection) < 2.0f)
                    {
                        changeAttackState(AIAttackState.Attacking);
                    }
                }
                break;
            case AIAttackState.Attacking:
                {
                    rotateToAttackAim();

					// The 5° exit threshold is wider than the 2° entry threshold, which keeps the
					// state from flickering. MoveToAimObject units and units touching the player
					// keep firing regardless of angle.
					if(Vector3.Angle(head.forward, wantedDirection) > 5.0f  && this.m_AiType != AIType.MoveToAimObject && !this.isPlayerRobotHited){
						changeAttackState(AIAttackState.CannotAttack);
					}else{
						for (int i = 0; i < this.weaponEmitters.Count; i++)
                    	{
	                        // Every emitter in READY starts emitting. Emitters that are reloading
	                        // are left alone.
	                        if (this.weaponEmitters[i].currentState == WeaponState.READY)
	                        {
	                            this.weaponEmitters[i].changeState(WeaponState.EMITTING);
	                        }
	                    }
					}
                }
                break;
            case AIAttackState.WillAttacked:
                {
                    // Holding WillAttacked keeps eludeTime at 0, so the dodge cooldown is counted
                    // from when the threat ends.
                    eludeTime = 0;
                }
                break;
            default:
                break;
        }

        switch (currentMoveState)
        {
            case AIMoveState.Stand:
                {
                    // Stand cancels any remaining rigidbody velocity every frame.
                    thisRigidbody.velocity = Vector3.zero;
                }
                break;
            case AIMoveState.Pathing:
                {
					// Walking robots turn the head back toward the body's forward direction while
					// travelling. Flying units keep aiming at the target.
					if(this.m_AiNature == AINature.Robot){
						rotateToForward();
					}else{
						rotateToAttackAim();
					}
					
                    // During a jump this return also skips the pause check and the timers at the
                    // end of Update.
                    if (isOffMeshing)
                    {
                        return;
                    }

                    if (agent.isOnOffMeshLink)
                    {
                        // The nearer endpoint becomes the jump start, so a link can be crossed in
                        // either direction.
                        OffMeshLinkData data = agent.currentOffMeshLinkData;
                        float distanceToStart = (transform.position - data.startPos).magnitude;
                        float distanceToEnd = (transform.position - data.endPos).magnitude;

                        if (distanceToStart < distanceToEnd)
                        {
                            linkStart = data.startPos;
                            linkEnd = data.endPos;
                        }
                        else
                        {
                            linkStart = data.endPos;
                            linkEnd = data.startPos;
                        }

                        Vector3 localRotate = linkEnd - linkStart;
                        localRotate.y = 0;
                        localRotate.Normalize();
                        linkRotate = Quaternion.LookRotation(localRotate);

                        // StartCoroutine runs robotJump up to its first yield at once, which sets
                        // isOffMeshing before the next frame.
                        StartCoroutine(robotJump());
                    }

                    // Re-enables the agent after landing from Elude or AvoidAttack.
                    if(isOnGround && agent.enabled == false){
                        this.agent.enabled = true;
                    }
					
                    if (randomTimeCount >= randomAgentTime && agent.enabled)
                    {
                        agent.SetDestination(this.aimPosition);
                        randomTimeCount = 0;
                    }
					
					// Re-issues the destination whenever the agent has no path, without waiting
					// for the interval.
					if(this.agent.enabled && this.agent.hasPath == false){
						this.agent.SetDestination(this.aimPosition);
					}
					
                    randomTimeCount += Time.deltaTime;

                    break;
                }
            // Elude is driven by rigidbody forces in FixedUpdate, so this branch only turns the
            // body and keeps the agent off.
            case AIMoveState.Elude:
                {
                    #region//控制机器人旋转
					if(this.m_AiNature == AINature.Robot)
					{
                    	// Turns the root a fraction legRotateSpeed × deltaTime of the way from its
                    	// facing toward the movement direction each frame.
                    	legFromDirection = Quaternion.LookRotation(transform.forward);
                    	legToDirection = legFromDirection;
                    	if (wantedMovementDirection != Vector3.zero)
                    	{
                        	legToDirection = Quaternion.LookRotation(wantedMovementDirection);
                    	}
                    	// The head is detached while the root turns, so its world rotation, and
                    	// with it its aim, is not carried along.
                    	head.parent = null;
                    	transform.rotation = Quaternion.Slerp(legFromDirection,
                                                          legToDirection,
                                                          legRotateSpeed * Time.deltaTime);
                    	head.parent = transform;
					}
                    #endregion

                    #region//控制机器人移动
                    if (this.agent.enabled)
                    {
                        this.agent.enabled = false;
                    }
                    #endregion
                }
                break;
            case AIMoveState.AvoidAttack:
                {
					// Only robots climb and turn in fly(). Flying NPCs just move with the
					// FixedUpdate forces.
					if(this.m_AiNature == AINature.Robot)
					{
                    	fly();
					}
                    // After avoidTime seconds the unit lands and goes to HasAvoid, which
                    // AIMoveAndAttackStateSwitch turns into CannotAttack on the next frame.
                    if (hasAvoidTime > avoidTime)
                    {
                        setFlyToWalk();
                        isAvoidAttack = false;
                        hasAvoidTime = 0;
                        changeAttackState(AIAttackState.HasAvoid);
                    }
                    hasAvoidTime += Time.deltaTime;
                }
                break;
            default:
                break;
        }

        #endregion

        // A pending pause is held back while a dodge is being requested.
        if (this.isPause && currentAttackState != AIAttackState.WillAttacked)
        {
            pause();
        }

        changeMoveStateTimeCount += Time.deltaTime;
        this.eludeTime += Time.deltaTime;
    }

    /// <summary>
    /// Applies attack-state transitions first and then movement follow-ups, which can chain several
    /// state changes in one frame.
    /// </summary>
    private void AIMoveAndAttackStateSwitch()
    {
        switch (currentAttackState)
        {
            case AIAttackState.CannotAttack:
                {
                    // Touching the player skips the aiming step and starts firing straight from
                    // Stand.
                    if (this.isPlayerRobotHited)
                    {
                        this.changeMoveState(AIMoveState.Stand);
                        this.changeAttackState(AIAttackState.Attacking);
                        break;
                    }
					
					// Stand and AvoidAttack fall back to Pathing. Elude is left to run until its
					// own timer ends.
					if(currentMoveState != AIMoveState.Elude && currentMoveState != AIMoveState.Pathing){
						this.changeMoveState(AIMoveState.Pathing);
					}
                    // The two line-of-sight raycasts only run on every tenth frame.
                    if ((Time.frameCount % 10 == 0) && attackStateDetect())
                    {
                        this.changeAttackState(AIAttackState.ReadyAttack);
                    }
                    break;
                }
            case AIAttackState.ReadyAttack: 
            case AIAttackState.Attacking:
                {
                    // When every gun is reloading, the unit stops attacking and paths away to
                    // wait, except for MoveToAimObject units.
                    if (this.isWeaponReload() && this.m_AiType != AIType.MoveToAimObject)
                    {
                        this.changeAttackState(AIAttackState.WaitWeaponReLoad);
                        break;
                    }

                    // Attacking units keep dodging around instead of standing still.
                    if(this.m_AiType != AIType.MoveToAimObject && currentMoveState != AIMoveState.Elude){
                        this.changeMoveState(AIMoveState.Elude);
                    }

                    if ((Time.frameCount % 10 == 0) && !attackStateDetect())
                    {
                        this.changeAttackState(AIAttackState.CannotAttack);
                    }
                    break;
                }
            case AIAttackState.WillAttacked:
                {
                    // MoveToAimObject units never fly off to dodge, so WillAttacked only stops
                    // their guns.
                    if (this.m_AiType != AIType.MoveToAimObject)
                    {
                        this.changeMoveState(AIMoveState.AvoidAttack);
                    }
                    break;
                }
            case AIAttackState.WaitWeaponReLoad:
                {
                    if (currentMoveState != AIMoveState.Pathing)
                    {
                        // Direct assignment skips the timing gate and the entry actions. Update's
                        // Pathing branch enables the agent once the unit is on the ground.
                        this.currentMoveState = AIMoveState.Pathing;
                    }
                    // Attacking resumes through CannotAttack as soon as any gun has left RELOAD.
                    if (!this.isWeaponReload())
                    {
                        this.changeAttackState(AIAttackState.CannotAttack);
                    }
                }
                break;
            case AIAttackState.HasAvoid:
                {
                    this.changeAttackState(AIAttackState.CannotAttack);
                    break;
                }
            default:
                break;
        }

        switch (currentMoveState)
        {
            case AIMoveState.Stand:
                {
                    this.approachRobot();
                }
                break;
            case AIMoveState.Pathing:
                {
                    // No proximity checks run while jumping, while waiting for reload or for
                    // MoveToAimObject units.
                    if( this.isOffMeshing || this.currentAttackState == AIAttackState.WaitWeaponReLoad || this.m_AiType == AIType.MoveToAimObject)
                        return;
                    this.approachRobot();
                    break;
                }
            case AIMoveState.Elude:
                {
                    // Elude ends by time, and randomEludeTimeCount is reset only when the Stand
                    // change is made.
                    randomEludeTimeCount += Time.deltaTime;
                    if (randomEludeTimeCount > randomEludeTime)
                    {
                        this.changeMoveState(AIMoveState.Stand);
                        randomEludeTimeCount = 0;
                    }
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Returns true only when rays from both centerLeft and centerRight reach the target layer
    /// first within maxAttackDistance - 10, for example 990. Any collider on detectLayer in front
    /// of the target blocks the shot.
    /// </summary>
    private bool attackStateDetect()
    {
        isFindLeft = false;
        isFindRight = false;
        rayDirection = attackPosition - this.centerLeft.position;
        rayDirection.Normalize();

        if (Physics.Raycast(this.centerLeft.position, rayDirection, out hitInfo, this.maxAttackDistance - 10, this.detectLayer))
        {
            // Units whose target is the defended object need an NPCBuilding hit. All others need a
            // PlayerRobot hit.
            if (this.m_AiType == AIType.AccordMoveAttackAimObject || (GameController.instance.npcDefense && m_AiType == AIType.AccordMoveAttackRobot && attackPosition == GameController.instance.npcDefense.damagePoint.position))//表示直接攻击目标 目标是防守模式中唯一的机器人 NPC
            {
                if (LayerMask.NameToLayer("NPCBuilding") == hitInfo.transform.gameObject.layer)
                {
                    isFindLeft = true;
                }
            }
            else//表示直接攻击玩家
            {
                if (LayerMask.NameToLayer("PlayerRobot") == hitInfo.transform.gameObject.layer)
                {
                    isFindLeft = true;
                }
            }
        }

        // Same test from the right side, so a target visible to only one side does not count.
        rayDirection = attackPosition - this.centerRight.position;
        rayDirection.Normalize();

        if (Physics.Raycast(this.centerRight.position, rayDirection, out hitInfo, this.maxAttackDistance - 10, this.detectLayer))
        {
            if (this.m_AiType == AIType.AccordMoveAttackAimObject || (GameController.instance.npcDefense && m_AiType == AIType.AccordMoveAttackRobot && attackPosition == GameController.instance.npcDefense.damagePoint.position))//表示直接攻击目标 目标是防守模式中唯一的机器人 NPC
            {
                if (LayerMask.NameToLayer("NPCBuilding") == hitInfo.transform.gameObject.layer)
                {
                    isFindRight = true;
                }
            }
            else//表示直接攻击玩家
            {
                if (LayerMask.NameToLayer("PlayerRobot") == hitInfo.transform.gameObject.layer)
                {
                    isFindRight = true;
                }
            }
        }

        if (isFindLeft && isFindRight)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when guns exist and every gun emitter is in RELOAD. Missile emitters are ignored.
    /// With two guns and only one reloading it returns false.
    /// </summary>
    private bool isWeaponReload()
    {
        if (!this.isExistGun)
        {
            return false;
        }
        for (int i = 0; i < this.weaponEmitters.Count; i++)
        {
            if (this.weaponEmitters[i].m_weaponEmitterType == WeaponEmitterType.GunEmitter && this.weaponEmitters[i].currentState != WeaponState.RELOAD)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Starts Elude away from the attack point when within 10 units, or away from the first other
    /// active AI found within 6 units. changeMoveState may still refuse the change inside the
    /// one-second gate.
    /// </summary>
    private void approachRobot()
    {
        if (Time.frameCount % (5 + m_levelAiID) != 0) //平摊运算量 避免每帧都进行大量的计算
            return;

        float currentDistance = Vector3.Distance(attackPosition, thisTransform.position);
        if (currentDistance < 10f)
        {
            isApproachRobot = true;
            // The vector points from the threat toward this unit, scaled to length 3.
            eludeDirection = thisTransform.position - attackPosition;
            eludeDirection.Normalize();
            eludeDirection *= 3;
            this.changeMoveState(AIMoveState.Elude);
            return;
        }

        // Scans every AI registered with GameController and skips this unit and inactive ones.
        for (int i = 0; i < GameController.instance.aiCtrl.Count; i++)
        {
            if (GameController.instance.aiCtrl[i] != this && GameController.instance.aiCtrl[i].gameObject.active)
            {
                currentDistance = Vector3.Distance(GameController.instance.aiCtrl[i].transform.position, thisTransform.position);
                if (currentDistance < 6f)
                {
                    isApproachRobot = true;

                    eludeDirection = thisTransform.position - GameController.instance.aiCtrl[i].transform.position;
                    eludeDirection.Normalize();
                    eludeDirection *= 3;
                    this.changeMoveState(AIMoveState.Elude);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Applies lava damage each frame, then regenerates the shield by m_ai.shieldBackSpeed per
    /// second, capped at maxShieldNum.
    /// </summary>
    private void setAiHealth()
    {
        if(isGroundLava){
            countDamage(maxBloodNum * lavaDamageRatio,1);
        }
        
        // Regeneration only runs while the shield is above zero. Once countDamage sets it to
        // exactly 0 it stays at 0 until reset.
        if (currentShieldNum == 0f)
        {
            return;
        }
        // For example, a regen rate of 10 at 60 frames per second adds about 0.17 per frame until
        // the cap.
        if (currentShieldNum < maxShieldNum)
        {
            currentShieldNum += Time.deltaTime * m_ai.shieldBackSpeed;
            if (currentShieldNum > maxShieldNum)
            {
                currentShieldNum = maxShieldNum;
            }
        }
    }

    /// <summary>
    /// Refreshes aimPosition and attackPosition each frame according to the behaviour type. The
    /// wander types only pick a new destination when the Pathing timer has reached randomAgentTime.
    /// </summary>
    private void setAiType()
    {
        switch (this.m_AiType)
        {
            case AIType.AccordMoveAttackRobot:
                {
                    if (this.currentAttackState == AIAttackState.WaitWeaponReLoad)//AI处于等待武器装载状态
                    {
                        this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                        // While reloading, a fresh setEludePosition point is chosen every frame.
                        this.aimPosition = this.setEludePosition();
                    }
                    else
                    {
                        this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                        this.aimPosition = RobotControl.instance.transform.position;

                        // In Defense mode the unit moves toward the defended NPC and shoots
                        // whichever of the NPC or the player is nearer. With the player 30 away
                        // and the NPC 50 away, it shoots the player.
                        if (GameController.instance.currentLevelMode == LevelMode.Defense)//如果是防守模式则随机自动寻找一个生命体进行攻击
                        {
                            float distanceToRobot = Vector3.Distance(this.transform.position, RobotControl.instance.transform.position);
                            float distanceToNPC = Vector3.Distance(this.transform.position, GameController.instance.npcDefense.transform.position);
                            aimPosition = GameController.instance.npcDefense.transform.position;
                            if (distanceToRobot < distanceToNPC)
                            {
                                this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                            }
                            else
                            {
                                this.attackPosition = GameController.instance.npcDefense.damagePoint.position;
                            }
                        }
                    }

                    break;
                }
            case AIType.AccordMoveAttackAimObject:
                {
                    this.attackPosition = GameController.instance.npcDefense.damagePoint.position;
                    this.aimPosition = GameController.instance.npcDefense.transform.position;
                    break;
                }
            case AIType.AccordDefense:
                {
                    this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                    if (randomTimeCount >= randomAgentTime)
                    {
                        float xDistance = UnityEngine.Random.Range(-GameController.instance.mapWidth * 0.5f, GameController.instance.mapWidth * 0.5f);
                        float zDistance = UnityEngine.Random.Range(-GameController.instance.mapLength * 0.5f, GameController.instance.mapLength * 0.5f);
                        this.aimPosition = new Vector3(xDistance, 0, zDistance);
                        float currentDistance = Vector3.Distance(this.aimPosition, this.transform.position);

                        // Rejection sampling keeps drawing until the point is at least 50 units
                        // away.
                        while (currentDistance < 50.0f)
                        {
                            xDistance = UnityEngine.Random.Range(-GameController.instance.mapWidth * 0.5f, GameController.instance.mapWidth * 0.5f);
                            zDistance = UnityEngine.Random.Range(-GameController.instance.mapLength * 0.5f, GameController.instance.mapLength * 0.5f);
                            this.aimPosition = new Vector3(xDistance, 0, zDistance);
                            currentDistance = Vector3.Distance(this.aimPosition, this.transform.position);
                        }

                        // The next re-pick waits about as long as the walk takes, for example 100
                        // / 20 = 5 seconds.
                        this.randomAgentTime = currentDistance / this.walkSpeed;
                    }
                    break;
                }
            case AIType.PassiveDefense:
                {
                    this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                    if (randomTimeCount >= randomAgentTime)
                    {
                        float xDistance = UnityEngine.Random.Range(-this.passiveDefenseLiveRadius * 0.5f, this.passiveDefenseLiveRadius * 0.5f);
                        float zDistance = UnityEngine.Random.Range(-this.passiveDefenseLiveRadius * 0.5f, this.passiveDefenseLiveRadius * 0.5f);
                        this.aimPosition = originPosition + new Vector3(xDistance, 0, zDistance);
                        float currentDistance = Vector3.Distance(this.aimPosition, this.transform.position);
                        // Close points give short intervals. A point 5 units away at speed 20
                        // gives 0.25 seconds.
                        this.randomAgentTime = currentDistance / this.walkSpeed;
                    }
                    break;
                }
            case AIType.MoveToAimObject:
                {
                    if (randomTimeCount >= randomAgentTime)
                    {
                        // The offset lies within a circle of radius 5 around the chosen side
                        // point.
                        Vector2 temp = UnityEngine.Random.insideUnitCircle;
                        switch (this.randIntMoveDir)
                        {
                            case 0:
                            default:
                                aimPosition = GameController.instance.snipeControl.transform.position - GameController.instance.snipeControl.transform.forward * 15.0f;
                                aimPosition += new Vector3(temp.x * 5.0f, 0, temp.y * 5.0f);
                                break;
                            case 1:
                                aimPosition = GameController.instance.snipeControl.transform.position + GameController.instance.snipeControl.transform.right * 15.0f;
                                aimPosition += new Vector3(temp.x * 5.0f, 0, temp.y * 5.0f);
                                break;
                            case 2:
                                aimPosition = GameController.instance.snipeControl.transform.position - GameController.instance.snipeControl.transform.right * 15.0f;
                                aimPosition += new Vector3(temp.x * 5.0f, 0, temp.y * 5.0f);
                                break;
                        }
                    }

                    this.attackPosition = RobotControl.instance.damagePoint.transform.position;
                    break;
                }
            default:
                break;
        }

    }

    private void getDistanceToPlayer()
    {
        distanceToPlayer = Vector3.Distance(thisTransform.position, RobotControl.instance.transform.position);
    }

    private void rotateToAttackAim()
    {
        // The direction is flattened after normalising, so only yaw changes. LookRotation accepts
        // the shorter vector.
        wantedDirection = (attackPosition - head.position).normalized;
        wantedDirection.y = 0;
        wantedRotation = Quaternion.LookRotation(wantedDirection);
        // Each frame the head turns rotateSpeed × deltaTime of the remaining angle. At 1 and 60
        // frames per second that is 1/60 of it.
        head.rotation = Quaternion.Slerp(head.rotation, wantedRotation, rotateSpeed * Time.deltaTime);
    }
	
	private void rotateToForward(){
		// MoveToAimObject units turn the whole body toward their destination. Other types only
		// ease the head back toward the body's forward direction.
		if(m_AiType == AIType.MoveToAimObject){
			wantedDirection = (aimPosition - this.transform.position).normalized;
			wantedDirection.y = 0f;
			
			// Stops when already at the destination, where the direction is zero and no facing can
			// be built from it.
			if(wantedDirection == Vector3.zero){
				return;
			}
			wantedRotation = Quaternion.LookRotation(wantedDirection);
			if(currentAttackState == AIAttackState.CannotAttack){
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, wantedRotation, rotateSpeed * Time.deltaTime);
				wantedRotation = Quaternion.LookRotation(this.transform.forward);
            	head.rotation = Quaternion.Slerp(head.rotation, wantedRotation, rotateSpeed * Time.deltaTime);
			}else{
				// While attacking, the head is detached so the body can turn without moving the
				// head's aim.
				head.parent =  null;
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, wantedRotation, rotateSpeed * Time.deltaTime);
				head.parent = this.transform;
			}
		}else{
			wantedRotation = Quaternion.LookRotation(this.transform.forward);
            head.rotation = Quaternion.Slerp(head.rotation, wantedRotation, rotateSpeed * Time.deltaTime);
		}
	}

    //查找周围空旷的地方进行闪避
    private Vector3 setEludePosition()
    {
        // Tries up to 10 random points within 100 units of the world origin at height 6. It keeps
        // the first point whose ray toward the player hits something other than the player first,
        // and otherwise returns the last point tried.
        Vector3 eludePos = Vector3.zero;
        int attemptEludeTime = 10; //推荐上限不要超过20
        for (int i = 0; i < attemptEludeTime; i++)
        {
            Vector2 tempVec2 = UnityEngine.Random.insideUnitCircle;
            eludePos = new Vector3(tempVec2.x * 100.0f, 6.0f, tempVec2.y * 100.0f);
            rayDirection = RobotControl.instance.transform.position - eludePos;
            rayDirection.Normalize();

            if (Physics.Raycast(eludePos,
                                rayDirection,
                                out hitInfo,
                                999f,
                                this.detectLayer))
            {
                // A ray that hits nothing within 999 units does not count as cover, so the search
                // continues.
                if (LayerMask.NameToLayer("PlayerRobot") != hitInfo.transform.gameObject.layer)
                {
                    break;
                }
            }
        }
        return eludePos;
    }

    private void fly()
    {
        // Position is moved directly while below originHeight + maxDeltaHeight. With a limit of 2
        // and a climb rate of 10 per second, the climb takes about 0.2 seconds.
        if (thisTransform.position.y < maxDeltaHeight + originHeight)
        {
            tempPosition = thisTransform.position;
            tempPosition.y += flyUpSpeedRatio * this.walkSpeed * Time.deltaTime;
            thisTransform.position = tempPosition;
        }

        // Because t grows with time, the turn toward the dodge direction speeds up and finishes
        // after 0.5 seconds.
        thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(wantedMovementDirection), t);
        t += 2 * Time.deltaTime;
    }

    /// <summary>
    /// Lands the unit by turning gravity back on and hiding the thrusters.
    /// </summary>
    private void setFlyToWalk()
    {
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotLand, this.transform.position, false);
        this.thisRigidbody.useGravity = true;
        if (m_AiNature == AINature.Robot)
        {
			thrusterUp.gameObject.SetActiveRecursively(false);
			thrusterDown_01.gameObject.SetActiveRecursively(false);
			thrusterDown_02.gameObject.SetActiveRecursively(false);
        }
    }

    private void setWalkToFly()
    {
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotFly, this.transform.position, false);
        // Gravity is off so the unit can hold height. Thrusters are shown only at Medium quality
        // or higher.
        this.thisRigidbody.useGravity = false;
        if (m_AiNature == AINature.Robot)
        {
            if(GlobalData.qualityLevel >= Quality.Medium){
                thrusterUp.gameObject.SetActiveRecursively(true);
                thrusterDown_01.gameObject.SetActiveRecursively(true);
                thrusterDown_02.gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Requests a dodge only when the inherited canAvoidMissile is set and
    /// GameData.isOverNewPlayerLeadFire equals 1. During the cooldown changeAttackState refuses it
    /// and clears isAvoidAttack again.
    /// </summary>
    public override void setHasLockedEmit()
    {
        if (this.canAvoidMissile && GameData.isOverNewPlayerLeadFire == 1)
        {
            this.changeAttackState(AIAttackState.WillAttacked);
            this.isAvoidAttack = true;
        }
    }
	
    /// <summary>
    /// Acts as a velocity controller: each branch sets a target velocity and pushes toward it with
    /// force = error × robotMass. animationControl runs last.
    /// </summary>
    private void FixedUpdate()
    {
        if (currentMoveState == AIMoveState.Elude)
        {
            // Airborne robots in Elude are pushed down instead of across. Flying NPCs always move
            // horizontally.
            if (isOnGround || this.m_AiNature == AINature.flyNPC)
            {
                wantedMovementDirection.y = 0;
                targetVelocity = wantedMovementDirection * walkSpeed * eludeRatio;
                deltaVelocity = targetVelocity - thisRigidbody.velocity;
                thisRigidbody.AddForce(deltaVelocity * this.robotMass, ForceMode.Acceleration);
            }
            else
            {
                thisRigidbody.AddForce(this.downSpeed * UnityEngine.Vector3.down, ForceMode.Acceleration);
            }
        }
        else if (currentMoveState == AIMoveState.AvoidAttack)
        {
            // The dodge direction is flat, so the vertical target velocity is 0 while fly() raises
            // the position directly.
            targetVelocity = wantedMovementDirection * this.speedInFlyRatio * walkSpeed;
            deltaVelocity = targetVelocity - thisRigidbody.velocity;
            thisRigidbody.AddForce(deltaVelocity * this.robotMass, ForceMode.Acceleration);
        }
        else if (currentMoveState == AIMoveState.Pathing)
        {
            if (isOnGround)
            {
                // The target velocity drives horizontal rigidbody velocity to zero, leaving travel
                // to the agent. Its vertical part equals the last step's height change.
                targetVelocity = Vector3.up * (this.transform.position.y - this.originHeight);
                deltaVelocity = targetVelocity - thisRigidbody.velocity;
                thisRigidbody.AddForce(deltaVelocity * this.robotMass, ForceMode.Acceleration);
                this.originHeight = this.transform.position.y;
            }
            else
            {
                thisRigidbody.AddForce(this.downSpeed * UnityEngine.Vector3.down, ForceMode.Acceleration);
            }
        }
        else if (!isOnGround && this.thisRigidbody)
        {
            thisRigidbody.AddForce(this.downSpeed * UnityEngine.Vector3.down, ForceMode.Acceleration);
        }

        this.animationControl();
    }

    /// <summary>
    /// Ignores a change to the same state. Other changes within one second of the last accepted
    /// change are refused, except AvoidAttack, which always goes through. Each state then sets its
    /// movement direction and the agent flag.
    /// </summary>
    public void changeMoveState(AIMoveState newState)
    {
        if (currentMoveState == newState)
        {
            return;
        }

        if (changeMoveStateTimeCount < minTimeChangeMoveState)
        {
			if(newState == AIMoveState.AvoidAttack){
				changeMoveStateTimeCount = 0;
			}else{
            	return;
			}
        }
        changeMoveStateTimeCount = 0;

        currentMoveState = newState;

        switch (currentMoveState)
        {
            case AIMoveState.Stand:
                // Stand keeps the head's flattened facing as its direction and turns the agent
                // off, which also stops path following.
                wantedMovementDirection = head.forward;
                wantedMovementDirection.y = 0;
                this.agent.enabled = false;
                break;
            case AIMoveState.Pathing:
                {
                    if(this.m_AiNature == AINature.Robot){
                        // Pathing walk clip speed, for example 20 × 0.05 + 1.2 = 2.2.
                        this.animation[animationName[0]].speed = walkSpeed * 0.05f + 1.2f;
                    }
                    wantedMovementDirection = head.forward;
                    wantedMovementDirection.y = 0;

                    if (m_AiType == AIType.MoveToAimObject)
                    {
                        wantedMovementDirection = (aimPosition - thisTransform.position).normalized;
                        wantedMovementDirection.y = 0;
                    }

                    // The agent is only enabled on the ground. Airborne units get it back from
                    // OnCollisionEnter on landing.
                    if (isOnGround)
                    {
                        this.agent.enabled = true;
                    }
                    break;
                }
            case AIMoveState.Elude:
                {
                    if(this.m_AiNature == AINature.Robot){
                        this.animation[animationName[0]].speed = walkSpeed * eludeRatio * 0.05f + 1.2f;
                    }

                    if (this.agent.enabled)
                    {
                        this.agent.enabled = false;
                    }

                    // While attacking, the dodge direction is random inside the unit circle, so
                    // its length, and with it the dodge speed, varies between 0 and full.
                    if (this.currentAttackState == AIAttackState.ReadyAttack || this.currentAttackState == AIAttackState.Attacking)
                    {
                        Vector2 temp = UnityEngine.Random.insideUnitCircle;
                        wantedMovementDirection = new Vector3(temp.x, 0, temp.y);
                    }
                    else
                    {
                        wantedMovementDirection = eludeDirection;
                    }
                    break;
                }
            case AIMoveState.AvoidAttack:
                {
                    t = 0;
                    hasAvoidTime = 0;
                    this.setWalkToFly();
                    // The integer overload gives 1, 2 or 3: back, left or right with equal chance.
                    int index = UnityEngine.Random.Range(1, 4);
                    if (index == 1)
                    {
                        wantedMovementDirection = -thisTransform.forward;
                    }
                    else if (index == 2)
                    {
                        wantedMovementDirection = -thisTransform.right;
                    }
                    else
                    {
                        wantedMovementDirection = thisTransform.right;
                    }
                    wantedMovementDirection.y = 0;
                    wantedMovementDirection.Normalize();
                    break;
                }
        }
    }

    /// <summary>
    /// Ignores a change to the same state and refuses WillAttacked during the dodge cooldown. Each
    /// accepted state then stops or starts movement and weapons to match.
    /// </summary>
    public void changeAttackState(AIAttackState newState)
    {
        if(newState == this.currentAttackState){
			return;
		}
        if (newState == AIAttackState.WillAttacked && this.eludeTime < this.eludeCDTime)
        {
            this.isAvoidAttack = false;
            return;
        }

        this.currentAttackState = newState;
        switch (currentAttackState)
        {
            case AIAttackState.ReadyAttack:
                {
					// Roaming types dodge while aiming, and AccordMoveAttackAimObject stands.
					// MoveToAimObject keeps its current movement.
					if(this.m_AiType == AIType.AccordMoveAttackRobot || this.m_AiType == AIType.PassiveDefense || this.m_AiType == AIType.AccordDefense){
                    	this.changeMoveState(AIMoveState.Elude);
					}else if (this.m_AiType != AIType.MoveToAimObject){
						this.changeMoveState(AIMoveState.Stand);
					}
                    break;
                }
            case AIAttackState.CannotAttack:
                {
                    this.changeMoveState(AIMoveState.Pathing);
                    for (int i = 0; i < this.weaponEmitters.Count; i++)
                    {
                        // Missile emitters keep running. Only guns that are firing are stopped.
                        if (this.weaponEmitters[i].m_weaponEmitterType != WeaponEmitterType.MissileEmitter && this.weaponEmitters[i].currentState == WeaponState.EMITTING)
                        {
                            this.weaponEmitters[i].changeState(WeaponState.READY);
                        }
                    }
                    break;
                }
            case AIAttackState.WillAttacked:
                {
                    // Only the guns stop here. The switch to AvoidAttack happens in
                    // AIMoveAndAttackStateSwitch on the next frame.
                    for (int i = 0; i < this.weaponEmitters.Count; i++)
                    {
                        if (this.weaponEmitters[i].m_weaponEmitterType != WeaponEmitterType.MissileEmitter && this.weaponEmitters[i].currentState == WeaponState.EMITTING)
                        {
                            this.weaponEmitters[i].changeState(WeaponState.READY);
                        }
                    }
                    break;
                }
            case AIAttackState.HasAvoid:
                {
                    this.changeMoveState(AIMoveState.Stand);
                    for (int i = 0; i < this.weaponEmitters.Count; i++)
                    {
                        // Unlike the other cases, missile emitters are also set to ready unless
                        // they are reloading.
                        if (this.weaponEmitters[i] && this.weaponEmitters[i].currentState != WeaponState.RELOAD)
                        {
                            this.weaponEmitters[i].changeState(WeaponState.READY);
                        }
                    }
                    break;
                }
            case AIAttackState.WaitWeaponReLoad:
                {
                    this.changeMoveState(AIMoveState.Pathing);
                    for (int i = 0; i < this.weaponEmitters.Count; i++)
                    {
                        if (this.weaponEmitters[i].m_weaponEmitterType != WeaponEmitterType.MissileEmitter && this.weaponEmitters[i].currentState == WeaponState.EMITTING)
                        {
                            this.weaponEmitters[i].changeState(WeaponState.READY);
                        }
                    }
                    break;
                }
        }
        if (currentAttackState != AIAttackState.Attacking && currentAttackState != AIAttackState.ReadyAttack)
        {
            prepareRocket = false;
        }
    }

    /// <summary>
    /// After two seconds GameController.OnSeaAI receives this unit and the whole hierarchy is
    /// deactivated.
    /// </summary>
    IEnumerator disableThisObject()
    {
        yield return new WaitForSeconds(2.0f);
        GameController.instance.OnSeaAI(this);
        this.gameObject.SetActiveRecursively(false);
    }

    
    /// <summary>
    /// Robots only. CrossFade is called only when the logical animation state changes. Jump and
    /// ChongCi clips play only at Medium quality or higher, but the state is recorded anyway, so
    /// there is no retry later.
    /// </summary>
    private void animationControl()
    {
        if (this.m_AiNature != AINature.Robot)
        {
            return;
        }
        if (currentMoveState == AIMoveState.Stand)
        {
            if (currentAnimationState != RobotAnimationState.Stand)
            {
                this.animation.CrossFade(animationName[1], 0.2f);
                currentAnimationState = RobotAnimationState.Stand;
            }
        }
        else if (currentMoveState == AIMoveState.Pathing || currentMoveState == AIMoveState.Elude)
        {
            if (this.isOffMeshing)
            {
                if (currentAnimationState != RobotAnimationState.Jump)
                {
                    if(GlobalData.qualityLevel >= Quality.Medium){
                        this.animation.CrossFade(animationName[4], 0.2f);
                    }
                    currentAnimationState = RobotAnimationState.Jump;
                }
            }
            else if (isWalking())
            {
                if (currentAnimationState != RobotAnimationState.Walk)
                {
                    this.animation.CrossFade(animationName[0], 0.2f);
                    currentAnimationState = RobotAnimationState.Walk;
                }
            }
            else
            {
                if (currentAnimationState != RobotAnimationState.Stand)
                {
                    this.animation.CrossFade(animationName[1], 0.2f);
                    currentAnimationState = RobotAnimationState.Stand;
                }
            }
            // Reapplies walkSpeed to the agent every physics step, which is how laser and lava
            // speed changes reach the agent.
            if(!agent.isOnOffMeshLink){
                agent.speed = walkSpeed;
                agent.acceleration = walkSpeed * 0.5f;
            }
        }
        else if (currentMoveState == AIMoveState.AvoidAttack)
        {
            if (currentAnimationState != RobotAnimationState.ChongCi)
            {
                if(GlobalData.qualityLevel >= Quality.Medium){
                    this.animation.CrossFade(animationName[2], 0.2f);
                }
                currentAnimationState = RobotAnimationState.ChongCi;
            }
        }
    }


    /// <summary>
    /// Moves the unit along an upward arc between the link ends at robotJumpSpeed, with the agent
    /// stopped, then completes the link and paths again.
    /// </summary>
    private IEnumerator robotJump()
    {
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotFly, false);
        if (this.m_AiNature == AINature.Robot)
        {
			thrusterDown_01.gameObject.SetActiveRecursively(true);
			thrusterDown_02.gameObject.SetActiveRecursively(true);
            // The leg faces along the link while the head keeps its own rotation.
            leg.transform.rotation = linkRotate;
        }

        agent.Stop();
        timeJump = 0;
        isOffMeshing = true;
        float distance = Vector3.Distance(linkStart, linkEnd);
        float liveTime = distance / robotJumpSpeed;
        // Per-second progress rate: a 3-second jump gives 1/3.
        lerpSpeed = 1 / liveTime;

        if(m_AiNature == AINature.flyNPC){
            // Flying units cross the link 20 units higher.
            linkStart.y += 20;
            linkEnd.y += 20;
        }
        do
        {
            // Interpolating around a point 50 units below the midpoint bends the path into an
            // upward arc instead of a straight line.
            Vector3 center = (linkStart + linkEnd) * 0.5f;
            center -= new Vector3(0, 50.0f, 0);
            Vector3 start = linkStart - center;
            Vector3 end = linkEnd - center;
            transform.position = Vector3.Slerp(start, end, timeJump);
            transform.position += center;
            timeJump += Time.deltaTime * lerpSpeed;

            yield return new WaitForSeconds(0);
        } while (timeJump <= 1);
        if (this.m_AiNature == AINature.Robot)
        {
			thrusterDown_01.gameObject.SetActiveRecursively(false);
			thrusterDown_02.gameObject.SetActiveRecursively(false);
        }
        // The link is only completed and the path resumed if the agent was not disabled during the
        // jump.
        if (this.agent.enabled)
        {
            agent.CompleteOffMeshLink();
            agent.Resume();
            agent.SetDestination(aimPosition);
        }
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotLand, this.transform.position, false);
        isOffMeshing = false;
        yield return null;
    }

    /// <summary>
    /// Counts as walking when the unit is on the ground and moved more than about 0.032 units since
    /// the last call. That is a squared distance of 0.001.
    /// </summary>
    private bool isWalking()
    {
        if (currentMoveState == AIMoveState.AvoidAttack || currentMoveState == AIMoveState.Stand || !isOnGround)
        {
            return false;
        }
        // oldPos is only updated on calls that get past the state and ground check.
        deltaPos = thisTransform.position - oldPos;
        oldPos = thisTransform.position;
        if (deltaPos.sqrMagnitude < 0.001)
        {
            return false;
        }

        return true;
    }

    public override Vector2 getThisAiScreenViewPos(){
        // Viewport coordinates run from 0 to 1 across the visible screen.
        Vector3 tempWorldPos = this.mainCamera.WorldToViewportPoint(this.center.position);
        return new Vector2(tempWorldPos.x,tempWorldPos.y);
    }

    public override Vector2 getThisAiScreenPos()
    {
        Vector3 tempWorldPos = this.mainCamera.WorldToViewportPoint(this.damagePoint.position);
        // For points behind the camera the coordinates come out mirrored. They are flipped, and y
        // is forced to 0 or below, so (0.3, 0.4) behind becomes (0.7, -0.6).
        if (tempWorldPos.z < 0.0f)
        {
            tempWorldPos.x = 1.0f - tempWorldPos.x;
            tempWorldPos.y = 1.0f - tempWorldPos.y;
            if (tempWorldPos.y > 0.0f)
            {
                tempWorldPos.y = 0.0f - tempWorldPos.y;
            }
        }
        return new Vector2(tempWorldPos.x, tempWorldPos.y);
    }

    public override Vector2 getThisAiWidthAndHeight()
    {
        distance = 200.0f;
        // Uses the unit's depth along the camera's forward axis.
        distance = Mathf.Abs(UnityEngine.Camera.main.transform.InverseTransformPoint(thisTransform.position).z);

        // World-space size of the view at that depth. With k = 0.577 (60° field of view) and depth
        // 100, the view is about 115.5 units tall.
        halfHeight = k * distance;
        viewSize = new Vector2(halfHeight * 2 * aspect, halfHeight * 2);

        float tempModelWidth = body.bounds.size.x;
        float tempModelHeight = body.bounds.size.y;
        
        if(leg){
            tempModelHeight += leg.bounds.size.y;
        }

        // Pixels per world unit times model size. A model 5 units tall on a 1080-pixel screen at
        // that depth gives about 46.8 pixels.
        float widthInViewport = Screen.width / viewSize.x * tempModelWidth;
        float heightInViewport = Screen.height / viewSize.y * tempModelHeight;
        
        return new Vector2(widthInViewport,heightInViewport);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Landing counts the contact, enables the agent in Pathing or whenever it was off, and
        // turns gravity back on after flying.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            groundCollisionCount++;
            isOnGround = true;
            if(currentMoveState == AIMoveState.Pathing || agent.enabled == false){
                this.agent.enabled = true;
            }
            this.thisRigidbody.useGravity = true;
        }
        else if (LayerMask.NameToLayer("Wall") == collision.gameObject.layer)
        {
            // Turning 30° on each wall hit pushes the unit off the wall.
            this.transform.Rotate(0,30f,0);
        }
        else if (LayerMask.NameToLayer("PlayerRobot") == collision.gameObject.layer)
        {
            this.isPlayerRobotHited = true;
        }

        // Every collision, of any layer, resets the climb reference to the current height.
        this.originHeight = thisTransform.position.y;
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            groundCollisionCount--;
            // Clamped to 0 so that unmatched exits cannot push the count negative.
            if (groundCollisionCount <= 0)
            {
                groundCollisionCount = 0;
                isOnGround = false;
            }
        }

        if (LayerMask.NameToLayer("Wall") == collision.gameObject.layer)
        {	
			if(this.agent.enabled == false){
				this.agent.enabled = true;
			}
			
			// After leaving a wall the unit heads to a random point within 10 units, until the
			// next scheduled SetDestination replaces it.
			Vector2 temp = UnityEngine.Random.insideUnitCircle;
			agent.SetDestination(transform.position+10f*new Vector3(temp.x,0f,temp.y));
        }

        if (LayerMask.NameToLayer("PlayerRobot") == collision.gameObject.layer)
        {
            this.isPlayerRobotHited = false;
        }
    }
    
    /// <summary>
    /// Knocks the unit 0.2 units along the shot's forward direction and adds a random jitter of up
    /// to 5 × deltaTime, about 0.083 at 60 frames per second.
    /// </summary>
    private void setBulletEffect(Vector3 shootDirection)
    {
        tempPosition = this.transform.position;
        tempPosition += shootDirection * 0.2f;
        this.transform.position = tempPosition;
        this.transform.position += UnityEngine.Random.insideUnitSphere * Time.deltaTime * this.bulletHitShakeDistance;
    }

    public void enterGroundLava(){
        isGroundLava = true;
        // Halves walkSpeed and applies it to the agent immediately. exitGroundLava restores the
        // base speed.
        walkSpeed = m_ai.walkSpeed * frictionLava;
        agent.speed = walkSpeed;
        agent.acceleration = walkSpeed * 0.5f;
    }
    public void exitGroundLava(){
        isGroundLava = false;
        walkSpeed = m_ai.walkSpeed;
        agent.speed = walkSpeed;
        agent.acceleration = walkSpeed * 0.5f;
    }
    /***
     * 计算AI受到的伤害
     * **/
    public void countDamage(float weaponDamage,int weaponDamageType){//weaponDamageType武器伤害类型  1.能量 2.动能
        // Other damage types are ignored. Type 1 puts 80% of its damage on the shield, and type 2
        // puts 80% of its reduced damage on health. bloodBase armour reduces health damage in both
        // cases.
        if(weaponDamageType == 1 || weaponDamageType == 2){
            float bloodDamage,shieldDamage; //应该扣除的护盾和血量
            
            if(weaponDamageType == 1){
                shieldDamage = weaponDamage * 0.8f;
                bloodDamage = weaponDamage * (1-(m_ai.bloodBase*0.01f));
            }else{
                shieldDamage = weaponDamage;
                bloodDamage = weaponDamage * (1-(m_ai.bloodBase*0.01f)) * 0.8f;
            }
            
            // A shield that covers the whole shield damage absorbs the hit and health is
            // untouched.
            if (currentShieldNum >= shieldDamage)
            {
                currentShieldNum -= shieldDamage;
            }
            else
            {
                // When the shield breaks, only the overflow reaches health. For type 1, damage
                // 100, shield 50 and bloodBase 20: shield damage is 80, overflow 30, and health
                // loses 30 / 0.8 × 0.8 = 30.
                if (currentShieldNum < shieldDamage && currentShieldNum > 0)
                {
                    if(weaponDamageType == 1){
                        bloodDamage = (shieldDamage - currentShieldNum) / 0.8f * (1 - (m_ai.bloodBase*0.01f));
                    }else{
                        // For type 2 with the same numbers the overflow is 50, so health loses 50
                        // × 0.8 × 0.8 = 32.
                        bloodDamage = (shieldDamage - currentShieldNum) * (1 - (m_ai.bloodBase*0.01f)) * 0.8f;
                    }
                    
                    currentShieldNum = 0;
                }

                // With the shield already at 0, health takes the full bloodDamage, for example 100
                // × 0.8 = 80 for type 1 with bloodBase 20.
                if (currentBloodNum >= bloodDamage)
                {
                    currentBloodNum -= bloodDamage;
                }
                else
                {
                    // Health is clamped to 0 before setDeath, whose own guard ignores later calls.
                    currentBloodNum = 0;
                    this.setDeath();
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerBullet"))
        {
            // Bullets also knock the unit along their flight direction.
            setBulletEffect(other.transform.forward);
            Bullet tempBullet = other.transform.GetComponent<Bullet>();
            
            countDamage(tempBullet.weaponDamage,tempBullet.weaponDamageType);
        }
        else if (LayerMask.NameToLayer("PlayerLaser") == other.gameObject.layer)
        {
            Laser tempLaser = other.transform.GetComponent<Laser>();

            // Lasers deal only 5% of their damage value on each trigger entry.
            countDamage(tempLaser.weaponDamage*0.05f,tempLaser.weaponDamageType);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("PlayerMissile"))
        {
            Missile tempMissile = other.transform.GetComponent<Missile>();
            
            countDamage(tempMissile.weaponDamage,tempMissile.weaponDamageType);
        }
    }
}
