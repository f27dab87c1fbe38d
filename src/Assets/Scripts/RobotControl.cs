/*
 * Drives the player's robot: each frame it reads movement input relative to the camera's yaw,
 * turns the body toward it, swings the head from swipe gestures, and FixedUpdate pushes the
 * rigidbody's velocity toward a walk or flight target. A jump or low fast move is a timed
 * sequence: setWalkToFly or setWalkToFastMove sets isClickFly, Update then runs fly() until
 * jumpTime passes, and the next Ground contact in OnCollisionEnter starts the Robot_Land
 * coroutine, which pauses FixedUpdate while it moves the body. Hits arriving through
 * OnTriggerEnter, and lava, go through countDamage, which drains shield before blood and calls
 * setDeath once. Awake caches components and must run before init, which loads player stats and
 * builds the weapon lookup tables used by the firing methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tracks which clip animationControl last cross-faded, so CrossFade is only called when the state
/// changes.
/// </summary>
public enum RobotAnimationState 
{
    Attack,
    Walk,
    Stand,
    Jump,
    ChongCi,
    Death,
}

/// <summary>
/// Awake stores the active instance in the static field, and OnDestroy clears it.
/// </summary>
public class RobotControl : MonoBehaviour {
    //飞机性能
    public int playerID;
    /// <summary>
    /// Filled by init; setShieldAndEnergy reads its shield cap and regen rate each frame, and the
    /// lava methods restore walk speed from it.
    /// </summary>
    public PlayerStruct m_player;
	/// <summary>
	/// While the body turns in Update and finishFlyUp, head is briefly unparented so that it keeps
	/// its world aim; its own yaw comes only from the swipe gesture.
	/// </summary>
	public Transform head;
	public Transform leg;
	[HideInInspector]
	public Vector3 thisPosition;
	public Transform damagePoint;
	
	//检测脚底碰撞
	[HideInInspector]
	public bool isOnGround = false;
	public bool isJumpRobot = true;
    /// <summary>
    /// True while a jump or fast-move sequence runs. Update then calls fly() and skips the rest of
    /// its work, FixedUpdate uses the flight velocity, and OnCollisionEnter starts a landing only
    /// once this is false again.
    /// </summary>
    public bool isClickFly = false;
	
	/// <summary>
	/// Shared scratch values, written by FixedUpdate, MissileAirBack and Robot_Land.
	/// </summary>
	private Vector3 targetVelocity;
	private Vector3 deltaVelocity;
	
	/// <summary>
	/// Copied to the rigidbody in Awake and also used to scale steering forces in Acceleration
	/// mode. With a target of 5, a velocity of 0 and a mass of 50, the acceleration is 250, so at
	/// the default 0.02 s fixed step the whole 5 m/s gap closes in one step.
	/// </summary>
	public float robotMass = 50.0f;
	public float legRotateSpeed = 1.0f;
	/// <summary>
	/// Recomputed from the screen sensitivity in init and setContinue. At a ratio of 0.5 it becomes
	/// 10 + 40 * 0.5 = 30.
	/// </summary>
	private float bodyRotateSpeed = 10.0f;
    private float minBodyRotateSpeed = 10;
    private float maxBodyRotateSpeed = 50;
    /// <summary>
    /// Caps the head's yaw change for a single frame, in degrees.
    /// </summary>
    public float maxRotateSpeed = 10.0f;
	
	/// <summary>
	/// Input mapped onto the camera's flattened axes. Its length can exceed 1 for diagonal keyboard
	/// input, for example about 1.41 with both axes at 1.
	/// </summary>
	private Vector3 wantedMovementDirection;
	private Vector3 wantedFlyMovementDirection;
	/// <summary>
	/// Set only inside finishFlyUp, so it stops changing once the short takeoff phase of fly()
	/// ends.
	/// </summary>
	private Vector3 flyMovementDirection;
	[HideInInspector]
	public Vector3 movementDirection;
	[HideInInspector]
	public Vector3 facingDirection;
	
	/// <summary>
	/// Rotation built from the camera's yaw only, so camera pitch never tilts the movement plane.
	/// </summary>
	private Quaternion screenMovementSpace;
	private Vector3 screenMovementForward;
	private Vector3 screenMovementRight;
	
	private Transform mainCameraTransform; 
	private Transform myTransform;
    private Rigidbody myRigidbody;
	
	
	/// <summary>
	/// Overwritten on each takeoff with maxJumpHeight or maxFastMoveHeight. fly() and finishFlyUp
	/// rise until the height reaches originHeight plus this value.
	/// </summary>
	private float maxDeltaHeight = 2.0F;// 往上飞的最大高度
	/// <summary>
	/// The order matters because code picks clips by index: 0 for Walk, 1 for Stand, 2 on death, 3
	/// for Jump, 4 for ChongCi and 5 during landing.
	/// </summary>
	private string[] animationName = {"Zou", "ZhanLi", "SiWang_01", "QiTiao", "ChongCi", "XiaLuo"};
	private RobotAnimationState currentRobotAnimationState;
	[HideInInspector]
    public float originHeight;

    public static RobotControl instance;


    //**武器**
    private List<WeaponEmitter> weaponEmitters = new List<WeaponEmitter>();
    [HideInInspector]
    public WeaponEmitter trackMissileEmitter;
    public Transform centerEmitter;                 // 中间隐身的发射器

    [HideInInspector]
    public WeaponEmitter leftWeaponEmitter;         // 左边武器发射器
    [HideInInspector]
    public WeaponEmitter topWeaponEmitter;          // 上方武器发射器
    [HideInInspector]
    public WeaponEmitter rightWeaponEmitter;        // 右边武器发射器

    /// <summary>
    /// Maps a gun emitter to a partner emitter that emitWeapon and stopEmitWeapon start and stop
    /// along with it.
    /// </summary>
    private Dictionary<WeaponEmitter, WeaponEmitter> myDictionaryWeaponAssociated = new Dictionary<WeaponEmitter, WeaponEmitter>();
    /// <summary>
    /// Maps an emitter to its equipment control, whose startEmit is called when a missile emitter
    /// begins emitting.
    /// </summary>
    private Dictionary<WeaponEmitter, WeaponEquipmentControl> myDictionaryWeaponEquipment = new Dictionary<WeaponEmitter, WeaponEquipmentControl>();

    /// <summary>
    /// Reset on each takeoff to jumpTime + 2.5, for example 1.8 + 2.5 = 4.3 for a jump.
    /// </summary>
    public float flyCDTime  = 10;

    //随机锁定时间
    private float randomLockTime = 0.2f;


    [HideInInspector]
    public float maxShieldNum = 100;                        // 飞机最大护盾值
    [HideInInspector]
    public float maxBloodNum = 100;                         // 飞机最大血量值
    [HideInInspector]
    public float shieldBackSpeed = 10;                      // 飞机护盾回复速度
    [HideInInspector]
    public int bloodBackSpeed;				                // 飞机血量回复速度
    [HideInInspector]
    public float currentEnergyNum = 100;                    // 飞机当前能量值
    [HideInInspector]
    public float currentShieldNum = 100;			        // 飞机当前护盾值
    [HideInInspector]
    public float currentBloodNum = 100;				        // 飞机当前血量值
    [HideInInspector]
    public float bloodBase;                                 // 血量转换为防御的比值
    [HideInInspector]
    public bool hasDeath = false;                           // 标记是否死亡

    private RobotLoadWeaponEquipment weaponEquipmentCtrl;   // 飞机武器属性控制器

    public Transform thrusterUp;
    public Transform thrusterDown_01;
    public Transform thrusterDown_02;
    public ParticleSystem flyBack;
    public ParticleSystem landBack;

    //LavaCake
    private float frictionLava = 0.5f;                      //岩浆摩擦力
    private float lavaDamageRatio = 0.003f;                 //岩浆伤血效果

    //飞机的动作
    private float jumpTime = 0.8f;                          //飞机跳起动作时间
    private bool isFirstJump = true;                        //是否第一次起飞
    private bool isFirstFly = true;
    private float legRotateFlySpeed = 10;
    /// <summary>
    /// While true during a sequence, FixedUpdate pins the velocity to zero so that only the direct
    /// height change in fly() moves the robot. fly() clears it after the first 0.1 s of real time,
    /// and the sequence-end methods set it back.
    /// </summary>
    private bool isJumping = true;
    public float maxJumpHeight = 15;                        //飞机最高跳跃的高度	
    public float jumpUpTime = 1.8f;                         //飞机跳起动作时间
    public float speedInJumpRatio = 1;                      //飞机跳起动作的速度系数
    /// <summary>
    /// False from takeoff until the next Ground contact. It lets OnCollisionEnter start a landing,
    /// and it keeps the walk sound from starting while the robot is airborne.
    /// </summary>
    private bool flyToWalk = true;
    public float maxFastMoveHeight = 2;                       //飞机最高的位移高度	
    public float fastMoveTime = 0.8f;                         //飞机低空位移动作时间
    public float speedInFastMoveRatio = 2;                    //飞机低空位移动作的速度系数
    //飞机状态锁定
    private bool canFixedUpdate = true;
	
    public GameObject shadowLow;
    public GameObject shadowHigh;

    public float bulletHitShakeDistance = 5;                // 子弹击中震动距离
    private bool isUpRotateTrack = true;                    // 是否已经升起右履带
    private Vector3 tempPosition;
    private bool isGroundLava = false;
    private float rotateTrackSpeed = 5;
    [HideInInspector]
    public float timeFlyReload;                             //飞机装填起飞的时间倒计时
    [HideInInspector]
    public float timeFastMoveReload;                        //飞机装填起飞的时间倒计时
    public float walkSpeed = 5;
    [HideInInspector]
    public float flyUpSpeedRatio = 1.2f;
    public float speedInFlyRatio = 3;
    /// <summary>
    /// Extra downward acceleration, on top of gravity, when airborne outside a sequence. With
    /// walkSpeed 5 it is 0.5 * 5 = 2.5.
    /// </summary>
    public float downSpeedRatio = 0.5f;
    private float randonTimeCount = 0;
    private float jumpUpSpeed;

    private Vector3 originPos;
    private Vector3 originEulerAngles;

    private Quaternion legFromDirection;
    private Quaternion legToDirection;
    private float deltaAngle;
    private Vector3 headAngle;
    private float t;
    private bool hasDelay = false;
    private float hasDelayTime;// 延长游戏起飞动作的等待时间
    private float hasJumpTime;
    private Quaternion legFlyFromDirection;
    private Quaternion legFlyToDirection;
    private float tFlyRotate = 0;// 飞机起飞，身体和腿方向旋转的时间
    /// <summary>
    /// beginTime is refreshed every Update frame outside a sequence, so it marks the last frame
    /// before takeoff. fly() compares it with endTime to time the first 0.1 s of real time, which
    /// is unaffected by timeScale.
    /// </summary>
    private float beginTime;// 飞机起飞起始时间
    private float endTime;// 飞机起飞结束时间
    private bool isJump;//飞机起飞跳跃还是低空位移
    private bool isOperating = false;
    private bool isFastMove = false;
    [HideInInspector]
    public bool isFireEmitter = false; //持续发射武器的标志

    public int m_guardBooldNum = 0;
    /// <summary>
    /// setPause and setContinue use the same index as in weaponEmitters, so this holds the state of
    /// at most six emitters.
    /// </summary>
    private WeaponState[] currentWeaponStates = new WeaponState[6];

    // 地形碰撞统计
    private int groundCollisionCount = 0;
    // 撞墙标志
    private bool isWall = false;
    private CapsuleCollider thisCollider;
    /// <summary>
    /// Velocity saved by setPause and restored by setContinue.
    /// </summary>
    private Vector3 currentVelocity = Vector3.zero;
	
    /// <summary>
    /// Caches components and sets up animation. It also sets the static instance, so a later
    /// RobotControl replaces it.
    /// </summary>
    void Awake()
    {
        instance = this;

        weaponEquipmentCtrl = GetComponent<RobotLoadWeaponEquipment>();


        myTransform = transform;
        myRigidbody = rigidbody;
        originHeight = myTransform.position.y;
        // Needs a camera tagged as main in the scene, or this throws.
        mainCameraTransform = Camera.main.transform;

        for (int _i = 0; _i < animationName.Length; _i++)
        {
            animation[animationName[_i]].blendMode = AnimationBlendMode.Blend;
        }
        // Doubles the speed of clips 3, 4, 1 and 5. Clip 0's speed is set in init from walkSpeed
        // instead.
        animation[animationName[3]].speed = 2;
        animation[animationName[4]].speed = 2;
        animation[animationName[1]].speed = 2;
        animation[animationName[5]].speed = 2;
        animation.CrossFade(animationName[1], 0.5f);
        currentRobotAnimationState = RobotAnimationState.Stand;
        groundCollisionCount = 0;
        isOnGround = false;
        thisCollider = GetComponent<CapsuleCollider>();
        rigidbody.mass = robotMass;
    }

    void OnDestroy()
    {
        instance = null;
    }
	
	/// <summary>
	/// Call once after Awake. Dictionary.Add throws on a key that is already present and on a null
	/// key, so a second call without clearing the tables, or a missing left or right emitter,
	/// raises an exception.
	/// </summary>
	public void init()
    {
        originPos = LeveLControl.m_level.robotPosition;
        originEulerAngles = LeveLControl.m_level.robotRotation;
        // Spawns the robot 10 units up, so it falls, and the first Ground contact sets isOnGround.
        originPos.y = 10;



        m_player = PlayerData.getPlayerData(GameData.currentPlayerRobot.playerID);
        walkSpeed = m_player.walkSpeed;
        // Walk animation speed follows walk speed; with walkSpeed 5 it is 1.2 + 0.25 = 1.45.
        animation[animationName[0]].speed = 1.2f + walkSpeed*0.05f;

        maxShieldNum = m_player.shieldNum;
        maxBloodNum = m_player.bloodNum;
        shieldBackSpeed = m_player.shieldBackSpeed;
        bloodBase = m_player.bloodBase;

        //加载装备
        weaponEquipmentCtrl.init();

        leftWeaponEmitter = weaponEquipmentCtrl.leftWeaponEmitter;
        topWeaponEmitter = weaponEquipmentCtrl.topWeaponEmitter;
        rightWeaponEmitter = weaponEquipmentCtrl.rightWeaponEmitter;
        weaponEmitters = weaponEquipmentCtrl.weaponEmitters;

        myDictionaryWeaponAssociated.Add(leftWeaponEmitter, weaponEquipmentCtrl.leftWeaponAssociatedEmitter);
        myDictionaryWeaponAssociated.Add(rightWeaponEmitter, weaponEquipmentCtrl.rightWeaponAssociatedEmitter);

        if (null != topWeaponEmitter)
        {
            myDictionaryWeaponAssociated.Add(topWeaponEmitter, weaponEquipmentCtrl.topWeaponAssociatedEmitter);
        }


        myDictionaryWeaponEquipment.Add(leftWeaponEmitter, weaponEquipmentCtrl.leftWeaponEMCtrl);
        myDictionaryWeaponEquipment.Add(rightWeaponEmitter, weaponEquipmentCtrl.rightWeaponEMCtrl);

        if (null != topWeaponEmitter)
        {
            myDictionaryWeaponEquipment.Add(topWeaponEmitter, weaponEquipmentCtrl.topWeaponEMCtrl);
        }


        // Marks each emitter as player-owned and sets its layer mask. If several missile emitters
        // exist, the last one becomes trackMissileEmitter.
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            weaponEmitters[_i].isAI = false;
            weaponEmitters[_i].setLayerMask(NPCType.PlayerNPC);

            if (weaponEmitters[_i].m_weaponEmitterType == WeaponEmitterType.MissileEmitter)
            {
                trackMissileEmitter = weaponEmitters[_i];
            }

            weaponEmitters[_i].init();
        }

        transform.position = originPos;
        transform.localEulerAngles = originEulerAngles;

        

        thrusterUp.gameObject.SetActiveRecursively(false);

        thrusterDown_01.gameObject.SetActiveRecursively(false);
        thrusterDown_02.gameObject.SetActiveRecursively(false);
        flyBack.Stop();
		currentShieldNum = maxShieldNum;
        currentBloodNum = maxBloodNum;


        // The footstep sound rate scales with walk speed, for example 5 * 0.1 = 0.5.
        SingletonDontDestroy<PlaySoundControl>.Instance.SetSoundSpeed(SoundID.RobotWalk, walkSpeed*0.1f);

        timeFlyReload = 99;

        bodyRotateSpeed = minBodyRotateSpeed + (maxBodyRotateSpeed - minBodyRotateSpeed) * GameData.screenSensitivityRatio;

        // Shows at most one shadow object for the quality level; Worst shows none.
        switch (GlobalData.qualityLevel)
        {
            case Quality.Worst:
                shadowLow.gameObject.SetActiveRecursively(false);
                shadowHigh.gameObject.SetActiveRecursively(false);
                break;
            case Quality.Low:
            case Quality.Medium:
                shadowHigh.gameObject.SetActiveRecursively(false);
                shadowLow.gameObject.SetActiveRecursively(true);
                break;
            case Quality.High:
                shadowHigh.gameObject.SetActiveRecursively(true);
                shadowLow.gameObject.SetActiveRecursively(false);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Records which emitters were emitting and sets them to READY, saves and zeroes the velocity,
    /// disables the tracking missile emitter and stops all animation. setContinue undoes this from
    /// the saved data.
    /// </summary>
    public void setPause()
    {
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            currentWeaponStates[_i] = WeaponState.READY;

            if (WeaponState.EMITTING == weaponEmitters[_i].currentState)
            {
                currentWeaponStates[_i] = WeaponState.EMITTING;
                weaponEmitters[_i].currentState = WeaponState.READY;
            }
        }

        currentVelocity = myRigidbody.velocity;
        myRigidbody.velocity = Vector3.zero;

        if (trackMissileEmitter)
        {
            trackMissileEmitter.enabled = false;
        }

        animation.Stop();



    }

    /// <summary>
    /// Only emitters recorded as EMITTING by the last setPause are restarted. Rotation speed is
    /// recomputed so that a sensitivity change made during the pause takes effect.
    /// </summary>
    public void setContinue()
    {
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            if (WeaponState.EMITTING == currentWeaponStates[_i])
            {
                currentWeaponStates[_i] = WeaponState.EMITTING;
                weaponEmitters[_i].currentState = WeaponState.EMITTING;
            }
        }

        if (trackMissileEmitter)
        {
            trackMissileEmitter.enabled = true;
        }

        myRigidbody.velocity = currentVelocity;


        bodyRotateSpeed = minBodyRotateSpeed + (maxBodyRotateSpeed - minBodyRotateSpeed) * GameData.screenSensitivityRatio;
    }
	
	
	/// <summary>
	/// Returns the robot to its spawn pose with full shield and blood for a new attempt. Coroutines
	/// are stopped first so that landing, air-back or the death timer cannot act on the restored
	/// state.
	/// </summary>
	public void reset()
    {
        StopAllCoroutines();

        rigidbody.velocity = Vector3.zero;
        transform.position = originPos;
        transform.eulerAngles = originEulerAngles;

        groundCollisionCount = 0;
        isOnGround = false;
		currentShieldNum = maxShieldNum;
        currentBloodNum = maxBloodNum;
		hasDeath = false;
		animation.enabled = true;
        hasDelay = false;

        isFireEmitter = false;

        // Needed because a stopped Robot_Land or MissileAirBack would otherwise leave
        // canFixedUpdate false.
        recoveryFixedUpdate();

        for (int _i = 0; _i < weaponEmitters.Count; _i ++)
        {
            weaponEmitters[_i].enabled = true;
            weaponEmitters[_i].reset();
        }
		
		head.localEulerAngles = Vector3.zero;
		leg.localEulerAngles = Vector3.zero;
        animation.enabled = true;
        animation.Play(animationName[1]);
        currentRobotAnimationState = RobotAnimationState.Stand;
		isOperating = false;
		thisCollider.enabled = true;
        myRigidbody.useGravity = true;

        // With both flags false, the first Ground contact after the respawn drop runs the landing
        // sequence.
        flyToWalk = false;

        isClickFly = false;

        // Discards any pending swipe so the head does not turn from input received before the
        // reset.
        UIPlay.instance.gesture.deltaMove = Vector2.zero;

        flyBack.Stop();
        thrusterUp.gameObject.SetActiveRecursively(false);
        thrusterDown_01.gameObject.SetActiveRecursively(false);
        thrusterDown_02.gameObject.SetActiveRecursively(false);


        switch (GlobalData.qualityLevel)
        {
            case Quality.Worst:
                shadowLow.gameObject.SetActiveRecursively(false);
                shadowHigh.gameObject.SetActiveRecursively(false);
                break;
            case Quality.Low:
            case Quality.Medium:
                shadowHigh.gameObject.SetActiveRecursively(false);
                shadowLow.gameObject.SetActiveRecursively(true);
                break;
            case Quality.High:
                shadowHigh.gameObject.SetActiveRecursively(true);
                shadowLow.gameObject.SetActiveRecursively(false);
                break;
            default:
                break;
        }
	}

	
	/// <summary>
	/// The hasDeath guard makes repeated lethal hits run this only once. Disabling the collider and
	/// gravity with zero velocity leaves the body in place while the death clip plays.
	/// </summary>
	public void setDeath()
    {
        if (hasDeath)
        {
            return;
        }

        StopAllCoroutines();
        
        hasDeath = true;

        SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.RobotWalk);
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotDeath, transform.position, false);

        isFireEmitter = false;
        thisCollider.enabled = false;
        myRigidbody.useGravity = false;
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            weaponEmitters[_i].changeState(WeaponState.READY);
            weaponEmitters[_i].enabled = false;
            weaponEmitters[_i].reset();
        }
		

        myRigidbody.velocity = Vector3.zero;
        GameController.instance.cameraFollow.enabled = false;
        animation.Play(animationName[2]);
        // Plays the effect 2 units above and 5 units behind the robot.
        SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position + 2 * Vector3.up - 5 * transform.forward);
        StartCoroutine(disableThisComponent());
        
        // Stops Update and FixedUpdate. The coroutine just started keeps running, because
        // disabling a MonoBehaviour does not stop its coroutines.
        this.enabled = false;
	}
    //从AI吸血加血量
    public void setAddBloodFromAISea(float addBloodNum)
    {
        // Heals only while alive and below max, clamping the result at maxBloodNum.
        if (!hasDeath)
        {
            if (currentBloodNum < maxBloodNum)
            {
                currentBloodNum += addBloodNum;
                if (currentBloodNum > maxBloodNum)
                {
                    currentBloodNum = maxBloodNum;
                }
            }
        }
    }

    //从BossGod增加跟踪导弹的威力
    public void setAddMissileDamage(float addMissileRatioNum)
    {
        // Does nothing when no missile emitter was found in init.
        if (trackMissileEmitter != null)
        {
            trackMissileEmitter.addDamage(addMissileRatioNum);
        }
    }

    //从BossGod双倍炮弹器的威力
    public void setGunDoubleDamage(float addGunDoubleDamageRatioNum)
    {
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            if (weaponEmitters[_i].m_weaponEmitterType == WeaponEmitterType.GunEmitter)
            {
                weaponEmitters[_i].gunDoubleDamage(addGunDoubleDamageRatioNum);
            }
        }
    }

    //从BossGod减速ai速度
    public void setRecudeAISpeedFromLaser(float recudeAISpeedFromLaserRatioNum)
    {
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            if (weaponEmitters[_i].m_weaponEmitterType == WeaponEmitterType.LaserEmitter)
            {
                weaponEmitters[_i].reduceAISpeedFromLaser(recudeAISpeedFromLaserRatioNum);
            }
        }
    }

    //setAttackedBossMissile
    public void setAttackedBossMissile(Vector3 direction)
    {
        // Normalize leaves a zero vector at zero, so that case gives no push. Called once between
        // physics steps, the acceleration of robotMass adds 50 * 0.02 = 1 m/s along the direction
        // at the default fixed step.
        direction.Normalize();
        rigidbody.velocity = Vector3.zero;
        rigidbody.AddForce(direction * robotMass, ForceMode.Acceleration);
    }

    //增加飞机生命值
    public void setAddRobotBlood(float addBloodRatioNum)
    {
        // Raises max blood by a percentage and refills it, for example 100 with 20 becomes 120.
        // Repeated calls compound.
        maxBloodNum = maxBloodNum * (1+addBloodRatioNum*0.01f);
        currentBloodNum = maxBloodNum;
    }

    // 血量、护盾、能量自动回复
    void setShieldAndEnergy()
    {
        // The shield cap and rate come from m_player, not from maxShieldNum or shieldBackSpeed, so
        // changes to those fields do not affect regeneration here.
        if (currentShieldNum < m_player.shieldNum)
        {
            currentShieldNum += Time.deltaTime * m_player.shieldBackSpeed;
            if (currentShieldNum > m_player.shieldNum)
            {
                currentShieldNum = m_player.shieldNum;
            }
        }


        if (currentBloodNum < maxBloodNum)
        {
            currentBloodNum += Time.deltaTime* bloodBackSpeed;
            if (currentBloodNum > maxBloodNum)
            {
                currentBloodNum = maxBloodNum;
            }
        }




        if (isGroundLava)
        {
            countDamage(maxBloodNum * lavaDamageRatio, 1);
        }

        
    }




    /// <summary>
    /// Runs the frame logic in this order: game update, regeneration, input, body and head
    /// rotation, then either the flight sequence or the reload timer and continuous fire.
    /// </summary>
    void Update()
    {
        GameController.instance.updatePlayer();
        thisPosition = transform.position;

        setShieldAndEnergy();


        screenMovementSpace = Quaternion.Euler(0, mainCameraTransform.eulerAngles.y, 0);
        screenMovementForward = screenMovementSpace * Vector3.forward;
        screenMovementRight = screenMovementSpace * Vector3.right;

        // Keyboard axes are used off Android, and the on-screen joystick on Android.
        if (Application.platform != RuntimePlatform.Android)
        {
            wantedMovementDirection = Input.GetAxis("Horizontal") * screenMovementRight + Input.GetAxis("Vertical") * screenMovementForward;
        }
        else
        {
            wantedMovementDirection = UIPlay.instance.joyDirection.x * screenMovementRight + UIPlay.instance.joyDirection.y * screenMovementForward;
        }
        
        legFromDirection = Quaternion.LookRotation(leg.forward);
        legToDirection = legFromDirection;
        if (wantedMovementDirection != Vector3.zero)
        {
            legToDirection = Quaternion.LookRotation(wantedMovementDirection); 
        }
		
		
		// rotate the leg and head
		
		
		head.parent = null;
		// Slerp by legRotateSpeed * deltaTime covers a fixed fraction of the remaining angle each
		// frame, about 1.6% at 1 and 60 fps, so turning slows as the body nears the input
		// direction.
		transform.rotation = Quaternion.Slerp(legFromDirection, legToDirection, legRotateSpeed * Time.deltaTime);
		head.parent = transform;
        // The robot walks along its current facing, not straight along the input, with a speed
        // scale taken from the input's length.
        movementDirection = transform.forward * wantedMovementDirection.magnitude;
		
		
		if (UIPlay.instance.gesture.isMove)
        {
			// The swipe delta is consumed each frame. For example, 300 * 0.02 * 30 = 180 degrees
			// is clamped to maxRotateSpeed, 10 by default.
			deltaAngle = UIPlay.instance.gesture.deltaMove.x * Time.deltaTime * bodyRotateSpeed;
			UIPlay.instance.gesture.deltaMove = Vector2.zero;
			if (Mathf.Abs(deltaAngle) > maxRotateSpeed)
            {
				if (deltaAngle > 0)
                {
					deltaAngle = maxRotateSpeed;
				}
                else
                {
					deltaAngle = -maxRotateSpeed;
				}
			}
			
			headAngle = head.localEulerAngles;
			headAngle.y += deltaAngle;
			head.localEulerAngles = headAngle;
		}
		
		
		
		//处理起飞动作
		if (isClickFly)
        {
			// During a sequence fly() runs every frame until hasJumpTime passes jumpTime; then the
			// matching end method clears the jump or fast-move flags. The return skips the reload
			// timer, facingDirection and continuous fire for the whole sequence.
			fly();
			hasJumpTime += Time.deltaTime;
			if (hasJumpTime > jumpTime)
            {
				isClickFly = false;
				
				hasJumpTime = 0;
                if (isJump)
                {
                    setFlyTowalk();
                }

                if (isFastMove)
                {
                    setFastMoveToWalk();
                }

			}
            return;
		}
        else
        {
            if (t > 0)
            {
                t = 0;
            }
            beginTime = Time.realtimeSinceStartup;
        }
        timeFlyReload += Time.deltaTime;
        // Firing code reads this as the aim: the head's forward, not the body's.
        facingDirection = head.transform.forward;
        if (isFireEmitter)
        {
            fireEmitter();
        }
    }


    /// <summary>
    /// Current speed; animationControl requires it to be above 0.5 before switching to the walk
    /// clip.
    /// </summary>
    private float speed;
	/// <summary>
	/// While a sequence runs, velocity is either pinned at zero during the rise phase or steered
	/// toward the flight velocity. Airborne outside a sequence, only the extra down force applies,
	/// with no steering. On the ground, velocity is steered toward facing times walkSpeed.
	/// </summary>
	void FixedUpdate()
    {
        speed = myRigidbody.velocity.magnitude;
        if (!canFixedUpdate)
        {
            return;
        }
		animationControl();
		
		
		//robot move standard 
        targetVelocity = movementDirection * walkSpeed;

        if (isClickFly)
        {
            if (isJumping)
            {
                myRigidbody.velocity = Vector3.zero;
                return;
            }

            // For example, a jump with a ratio of 1 and walkSpeed 5 targets 5 along the input, and
            // a fast move with a ratio of 2 targets 10 along the body's forward.
            targetVelocity = flyMovementDirection * speedInFlyRatio * walkSpeed;
            
        }
        else
        {
            if (!isOnGround)
		    {
		    	myRigidbody.AddForce(downSpeedRatio * walkSpeed * Vector3.down, ForceMode.Acceleration);
                return;
		    }
        }


        deltaVelocity = targetVelocity - myRigidbody.velocity;
        //add the force of the robot
        myRigidbody.AddForce(deltaVelocity * robotMass, ForceMode.Acceleration);
	}

    /// <summary>
    /// Stops the footstep sound as well, since animationControl does not run while FixedUpdate is
    /// paused.
    /// </summary>
    private void pauseFixedUpdate()
    {
        canFixedUpdate = false;
        SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.RobotWalk);
    }

    private void recoveryFixedUpdate()
    {
        canFixedUpdate = true;
    }

    /// <summary>
    /// Waits 3 s for the death clip, then freezes animation and reports the level as failed.
    /// </summary>
    IEnumerator disableThisComponent()
    {
        yield return new WaitForSeconds(3);
        animation.enabled = false;

        GameController.instance.isSuccess = false;
        GameController.instance.setComplete();
    }

    /// <summary>
    /// Moves the transform upward directly, not through physics, at jumpUpSpeed until the rise cap
    /// or world height 40 is reached, and shows the lower thrusters once capped. It then turns the
    /// body 20 times faster than walking, toward the input or, with no input, toward the head's
    /// rotation.
    /// </summary>
    void finishFlyUp()
    {
        if (myTransform.position.y < maxDeltaHeight + originHeight && myTransform.position.y < 40)
        {
            tempPosition = myTransform.position;
            tempPosition.y += jumpUpSpeed * Time.deltaTime;
            myTransform.position = tempPosition;
        }
        else
        {
            if (GlobalData.qualityLevel >= Quality.Low)
            {
                thrusterDown_01.gameObject.SetActiveRecursively(true);
                thrusterDown_02.gameObject.SetActiveRecursively(true);
            }
        }

        legFlyFromDirection = Quaternion.LookRotation(leg.forward);
        legFlyToDirection = legFlyFromDirection;
        if (wantedMovementDirection != Vector3.zero)
        {
            legFlyToDirection = Quaternion.LookRotation(wantedMovementDirection);
        }
        else
        {
            legFlyToDirection = head.rotation;
        }

        head.parent = null;
        transform.rotation = Quaternion.Slerp(legFlyFromDirection, legFlyToDirection, legRotateSpeed * Time.deltaTime * 20);
        head.parent = transform;

        // A jump moves along the input, while a fast move always goes along the body's forward,
        // even with no input.
        flyMovementDirection = wantedMovementDirection;
        if (isFastMove)
        {
            flyMovementDirection = transform.forward;
        }
    }

	/// <summary>
	/// On the first call endTime still holds a time older than beginTime, so the difference is
	/// negative and finishFlyUp runs. endTime then follows the current time until 0.1 s of real
	/// time has passed since takeoff, after which isJumping clears and FixedUpdate applies the
	/// flight velocity.
	/// </summary>
	void fly()
    {
        isOnGround = false;
        myRigidbody.useGravity = false;

        if ((endTime - beginTime) < 0.1f)
        {
            finishFlyUp();
            endTime = Time.realtimeSinceStartup;
            t = 0;
        }
        else
        {
            isJumping = false;
            if (GlobalData.qualityLevel >= Quality.Low)
            {
                thrusterDown_01.gameObject.SetActiveRecursively(true);
                thrusterDown_02.gameObject.SetActiveRecursively(true);
            }
        }

        // The rise continues after the takeoff phase until the cap. For example, with originHeight
        // 0 and a jump height of 15 it stops at 15, at 15 / 1.8 ≈ 8.33 per second.
        if (myTransform.position.y < maxDeltaHeight + originHeight)
        {
            if (myTransform.position.y < 40)
            {
                tempPosition = myTransform.position;
                tempPosition.y += jumpUpSpeed * Time.deltaTime;
                myTransform.position = tempPosition;
            }
        }
	}


	/// <summary>
	/// Shows the jump clip, or ChongCi for a fast move, for the first jumpTime - 0.4 seconds of a
	/// sequence: 1.4 s of a 1.8 s jump, or 0.4 s of a 0.8 s fast move. After that, the walk and
	/// stand logic runs even though the robot is still in the air.
	/// </summary>
	void animationControl() 
    {
        if (hasJumpTime < jumpTime - 0.4f && isClickFly)
        {
            if (isJump)
            {
                if (currentRobotAnimationState != RobotAnimationState.Jump)
                {
                    animation.CrossFade(animationName[3], 0.2f);
                    currentRobotAnimationState = RobotAnimationState.Jump;
                }
            }
            else 
            {
                if (currentRobotAnimationState != RobotAnimationState.ChongCi)
                {
                    animation.CrossFade(animationName[4], 0.25f);
                    currentRobotAnimationState = RobotAnimationState.ChongCi;
                }
            }
            return;
        }




        if (Application.platform == RuntimePlatform.Android)
        {
            // sqrMagnitude > 0.01 means a stick deflection above 0.1, matching the keyboard axis
            // threshold.
            if (UIPlay.instance.joyDirection.sqrMagnitude > 0.01f)
            {
                isOperating = true;
            }
            else
            {
                isOperating = false;
            }
        }
        else
        {
            if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1f || Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f)
            {
                isOperating = true;
            }
            else
            {
                isOperating = false;
            }
        }



        // Walking needs both held input and real motion, so pushing against an obstacle keeps the
        // stand clip.
        if (isOperating && speed>0.5f)
        {
            if (currentRobotAnimationState != RobotAnimationState.Walk)
            {
                if (flyToWalk)
                {
                    SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotWalk, false);
                }
                GameController.instance.cameraFollow.setStandToWalk();
                animation.CrossFade(animationName[0], 0.5f);
                currentRobotAnimationState = RobotAnimationState.Walk;
            }
		}
        else
        {
            if (currentRobotAnimationState != RobotAnimationState.Stand)
            {
                SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.RobotWalk);
                GameController.instance.cameraFollow.setWalkToStand();
                animation.CrossFade(animationName[1], 0.2f);
                currentRobotAnimationState = RobotAnimationState.Stand;
            }
        }
    }
    /// <summary>
    /// Starts a jump sequence. It does no cooldown check itself; timeFlyReload is reset to 0 to
    /// count from this takeoff.
    /// </summary>
    public void setWalkToFly()
    {
        isClickFly = true;
        flyToWalk = false;
        GameController.instance.cameraFollow.setFlyFollow();

        timeFlyReload = 0;

        maxDeltaHeight = maxJumpHeight;

        isJump = true;
        jumpTime = jumpUpTime;
        flyCDTime = jumpTime + 2.5f;
        speedInFlyRatio = speedInJumpRatio;
        // Rise speed is chosen so the cap would be reached in jumpTime, for example 15 / 1.8 ≈
        // 8.33.
        jumpUpSpeed = maxDeltaHeight / jumpTime;

        SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.RobotWalk);
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotFly, transform.position, false);
    }
    
    /// <summary>
    /// Called when the jump sequence time runs out. The landing effects come later, from
    /// OnCollisionEnter on the next Ground contact.
    /// </summary>
    public void setFlyTowalk()
    {
        thrusterDown_01.gameObject.SetActiveRecursively(false);
        thrusterDown_02.gameObject.SetActiveRecursively(false);
        isJump = false;
        isJumping = true;

        flyBack.Stop();
    }

    /// <summary>
    /// Starts a low fast move. With the default values it rises 2 / 0.8 = 2.5 per second and moves
    /// at twice walkSpeed along the body's forward.
    /// </summary>
    public void setWalkToFastMove()
    {
        isClickFly = true;
        flyToWalk = false;
        flyBack.Play();
        if (GlobalData.qualityLevel >= Quality.Low)
        {
            thrusterUp.gameObject.SetActiveRecursively(true);
        }
        GameController.instance.cameraFollow.setFlyFollow();

        timeFlyReload = 0;

        isFastMove = true;
        jumpTime = fastMoveTime;
        flyCDTime = jumpTime + 2.5f;

        maxDeltaHeight = maxFastMoveHeight;
        speedInFlyRatio = speedInFastMoveRatio;
        jumpUpSpeed = maxDeltaHeight / jumpTime;
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotFly, transform.position, false);
    }
    
    public void setFastMoveToWalk()
    {
        isFastMove = false;
        isJumping = true;
        thrusterUp.gameObject.SetActiveRecursively(false);


    }

    /// <summary>
    /// Called every frame while isFireEmitter is set. Missile emitters fire only with a current
    /// lock, and their equipment startEmit runs only on the change from READY. Laser emitters start
    /// only when fully recovered, and all other types start whenever READY.
    /// </summary>
    public void fireEmitter()
    {

        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            if (WeaponEmitterType.MissileEmitter == weaponEmitters[_i].m_weaponEmitterType)
            {
                if (null == SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI)
                    continue;

                weaponEmitters[_i].missileLockObject = SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI.transform;

                if (weaponEmitters[_i].currentState == WeaponState.READY)
                {
                    if (myDictionaryWeaponEquipment.ContainsKey(weaponEmitters[_i]))
                    {
                        myDictionaryWeaponEquipment[weaponEmitters[_i]].startEmit();
                    }
                    weaponEmitters[_i].changeState(WeaponState.EMITTING);
                }
            }
            else if (WeaponEmitterType.LaserEmitter == weaponEmitters[_i].m_weaponEmitterType)
            {
                if (weaponEmitters[_i].isLaserFullRecovery())
                {
                    weaponEmitters[_i].changeState(WeaponState.EMITTING);
                }
            }
            else
            {
                if (weaponEmitters[_i].currentState == WeaponState.READY)
                {
                    weaponEmitters[_i].changeState(WeaponState.EMITTING);
                }
            }
        }
    }

    /// <summary>
    /// Missile emitters are left in whatever state they are in; only other types that are emitting
    /// go back to READY.
    /// </summary>
    public void stopFireEmitter()
    {
        for (int _i = 0; _i < weaponEmitters.Count; _i++)
        {
            if (weaponEmitters[_i].m_weaponEmitterType != WeaponEmitterType.MissileEmitter)
            {
                if (weaponEmitters[_i].currentState == WeaponState.EMITTING)
                {
                    weaponEmitters[_i].changeState(WeaponState.READY);
                }
            }

          
        }
    }

    /// <summary>
    /// The early return for a missile without a lock also keeps the lock dereference further down
    /// from reading a null target.
    /// </summary>
    public void emitWeapon(WeaponEmitter weaponEmitter)
    {
        if (WeaponEmitterType.MissileEmitter == weaponEmitter.m_weaponEmitterType && null == SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI)
            return;

		if (weaponEmitter.currentState == WeaponState.READY) {
            weaponEmitter.changeState(WeaponState.EMITTING);
        }

        // A gun's partner emitter, if any, is started together with it.
        if (weaponEmitter.m_weaponEmitterType == WeaponEmitterType.GunEmitter)
        {
            if (myDictionaryWeaponAssociated.ContainsKey(weaponEmitter))
            {
                WeaponEmitter weaponEmitterAssociated = myDictionaryWeaponAssociated[weaponEmitter];
                if (null != weaponEmitterAssociated)
                {
                    if (weaponEmitterAssociated.currentState == WeaponState.READY)
                    {
                        weaponEmitterAssociated.changeState(WeaponState.EMITTING);
                    }
                }
            }

        }
        else if (weaponEmitter.m_weaponEmitterType == WeaponEmitterType.MissileEmitter)
        {
            weaponEmitter.missileLockObject = SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI.transform;
            if (myDictionaryWeaponEquipment.ContainsKey(weaponEmitter))
            {
                WeaponEquipmentControl equipmentControl = myDictionaryWeaponEquipment[weaponEmitter];
                if (null != equipmentControl)
                {
                    equipmentControl.startEmit();
                }

            }
        }

        return;
    }

    public void stopEmitWeapon(WeaponEmitter weaponEmitter)
    {

        if (weaponEmitter.currentState == WeaponState.EMITTING)
        {
            weaponEmitter.changeState(WeaponState.READY);
        }

        // Stops a gun's partner emitter together with it.
        if (weaponEmitter.m_weaponEmitterType == WeaponEmitterType.GunEmitter)
        {
            if (myDictionaryWeaponAssociated.ContainsKey(weaponEmitter))
            {
                WeaponEmitter weaponEmitterAssociated = myDictionaryWeaponAssociated[weaponEmitter];
                if (null != weaponEmitterAssociated)
                {
                    if (weaponEmitterAssociated.currentState == WeaponState.EMITTING)
                    {
                        weaponEmitterAssociated.changeState(WeaponState.READY);
                    }
                }
            }
        }

        return;
    }



    /// <summary>
    /// Halves walk speed with the default friction, for example 5 becomes 2.5. Exit restores the
    /// value from m_player.
    /// </summary>
    public void enterGroundLava()
    {

        isGroundLava = true;
        walkSpeed = m_player.walkSpeed * frictionLava;
    }

    public void exitGroundLava()
    {

        isGroundLava = false;
        walkSpeed = m_player.walkSpeed;
    }

  
    /// <summary>
    /// Must be started with StartCoroutine. It blocks the gesture and joystick input, pauses
    /// FixedUpdate, launches the robot away from the boss and lets it coast without gravity for
    /// about 1 s before giving control back.
    /// </summary>
    public IEnumerator MissileAirBack()
    {
        float time = 0.0f;
        Vector3 hitDirection = Vector3.zero;

        UIPlay.instance.gesture.enabled = false;

        UIPlay.instance.directionJoy.enabled = false;



        animation.CrossFade(animationName[0], 0.2f);


        pauseFixedUpdate();
        rigidbody.useGravity = false;

        rigidbody.velocity = Vector3.zero;

        hitDirection = transform.position - GameController.instance.bossControl.transform.position;
        // Adds an upward part equal to 0.3 of the distance. A flat offset of (10, 0, 0) becomes
        // (10, 3, 0), which normalizes to about (0.958, 0.287, 0).
        hitDirection.y = hitDirection.magnitude * 0.3f;
        hitDirection.Normalize();

        targetVelocity = walkSpeed * hitDirection * 2;
        deltaVelocity = targetVelocity - rigidbody.velocity;
        // The velocity was just zeroed, so deltaVelocity equals the target, and at mass 50 with a
        // 0.02 s step the target is reached in one physics step.
        rigidbody.AddForce(deltaVelocity * robotMass, ForceMode.Acceleration);



        while (time < 1)
        {
            time += Time.deltaTime;
            yield return 0;
        }

        rigidbody.useGravity = true;

        UIPlay.instance.directionJoy.enabled = true;
        UIPlay.instance.gesture.enabled = true;

        recoveryFixedUpdate();
    }

    /// <summary>
    /// Plays the landing clip and takes over movement for about 1 s: it glides forward and down at
    /// 0.6 walkSpeed, then for the last 0.1 s switches to the stand clip and holds zero velocity
    /// before FixedUpdate resumes.
    /// </summary>
    IEnumerator Robot_Land()
    {
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.RobotLand, transform.position, false);
        animation.CrossFade(animationName[5], 0.2f);
        GameController.instance.cameraFollow.setNormalFollow();

        float timeFlag = 0;
        pauseFixedUpdate();
        while (true)
        {
            if (timeFlag > 1)
            {
                break;
            }

            if (timeFlag > 0.9f)
            {
                animation.CrossFade(animationName[1], 0.2f);
                myRigidbody.velocity = Vector3.zero;
            }
            else
            {
                Vector3 dirForward = transform.forward;
                // Forward is unit length, so y drops by 0.5. (0, 0, 1) becomes (0, -0.5, 1), about
                // (0, -0.447, 0.894), which gives roughly (0, -1.34, 2.68) at walkSpeed 5.
                dirForward.y -= dirForward.sqrMagnitude * 0.5f;
                dirForward.Normalize();
                targetVelocity = walkSpeed * dirForward * 0.6f;
                deltaVelocity = targetVelocity - myRigidbody.velocity;
                myRigidbody.AddForce(deltaVelocity * robotMass, ForceMode.Acceleration);
            }


            timeFlag += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        recoveryFixedUpdate();


    }

    /// <summary>
    /// Pushes the robot 0.2 along the bullet's forward and adds random jitter within
    /// bulletHitShakeDistance * deltaTime, for example 5 * 0.02 = 0.1.
    /// </summary>
    void setBulletEffect(Vector3 shootDirection)
    {
        tempPosition = transform.position;
        tempPosition += shootDirection * 0.2f;
        transform.position = tempPosition;
        transform.position += Random.insideUnitSphere * Time.deltaTime * bulletHitShakeDistance;
    }
	
	 void OnCollisionEnter(Collision collision)
     {
		
		 // Any Ground contact sets isOnGround and restores gravity, which fly() had disabled.
		 if(collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
         {
             groundCollisionCount++;
             isOnGround = true;
             myRigidbody.useGravity = true;
            
            // Lands only after a sequence has ended and before a landing has already started, so
            // further Ground contacts while walking do nothing here.
            if (!isClickFly && !flyToWalk)
            {
                flyToWalk = true;
                thrusterDown_01.gameObject.SetActiveRecursively(false);
                thrusterDown_02.gameObject.SetActiveRecursively(false);
                flyBack.Stop();

                StartCoroutine(Robot_Land());

                // shake camera when land the ground
                GameController.instance.cameraFollow.startDownShake();
            }

            // Uses the other object's pivot, not the contact point, to decide whether it sits
            // below the robot.
            if (collision.gameObject.transform.position.y < myTransform.position.y + 1)
            {
                originHeight = myTransform.position.y;
            }


            isWall = false;
           
         }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            isWall = true;
        }
     }

     void OnCollisionExit(Collision collision)
     {
         // Clamped at zero so that an extra exit event cannot drive the count negative.
         if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
         {
             groundCollisionCount--;
             if (groundCollisionCount <= 0)
             {
                 groundCollisionCount = 0;
                 isOnGround = false;
             }
         }
     }
    // 扣血公式
    public void countDamage(float weaponDamage, int weaponDamageType)
    {
        // Only damage types 1 and 2 are handled; others are ignored. Type 1 puts 0.8 of the damage
        // on the shield, and type 2 puts the full amount. Damage reaching blood is reduced by
        // bloodBase + m_guardBooldNum percent. For example, with type 1, 100 damage, a 20%
        // reduction and a 30 shield: the shield takes 30, the 50 left over is scaled by 1.25 back
        // to 62.5, and 62.5 * 0.8 = 50 comes off blood.
        if (1 != weaponDamageType && 2 != weaponDamageType)
        {
            return;
        }

        float leftHpNum;
        float damageRatio;
        if (weaponDamageType == 1)
        {
            damageRatio = weaponDamage * 0.8f;
            leftHpNum = weaponDamage * (1 - (bloodBase + m_guardBooldNum) * 0.01f);
        }
        else
        {
            damageRatio = weaponDamage;
            leftHpNum = weaponDamage * (1 - (bloodBase + m_guardBooldNum) * 0.01f) * 0.8f;
        }
       

        if (currentShieldNum >= damageRatio)
        {
            currentShieldNum -= damageRatio;
        }
        else if ((currentShieldNum < damageRatio) && (currentShieldNum > 0))
        {
            if (weaponDamageType == 1)
            {
                leftHpNum = (damageRatio - currentShieldNum) * 1.25f * (1 - (bloodBase + m_guardBooldNum) * 0.01f);
            }
            else
            {
                leftHpNum = (damageRatio - currentShieldNum) * (1 - (bloodBase + m_guardBooldNum) * 0.01f) * 0.8f;
            }
            if (currentBloodNum >= leftHpNum)
            {
                currentBloodNum -= leftHpNum;
            }
            else
            {
                currentBloodNum = 0;
                setDeath();
            }
            currentShieldNum = 0;
        }
        else
        {
            // With no shield left, type 1 takes the full reduced amount (80 in the example above),
            // and type 2 takes a further 0.8 of it (64).
            if (currentBloodNum >= leftHpNum)
            {
                currentBloodNum -= leftHpNum;
            }
            else
            {
                currentBloodNum = 0;
                setDeath();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
          
		// A bullet plays a hit sound and shoves the robot before dealing its full damage.
		if (other.transform.gameObject.layer == LayerMask.NameToLayer("AIBullet"))
        {
            SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.HitBullet, transform);
            setBulletEffect(other.transform.forward);
			Bullet bullet = other.transform.GetComponent<Bullet>();
			countDamage(bullet.weaponDamage, bullet.weaponDamageType);
        }
        if (LayerMask.NameToLayer("AILaser") == other.transform.gameObject.layer)
		{
			Laser laser = other.transform.GetComponent<Laser>();
			// Each laser trigger entry deals only 5% of the laser's damage.
			countDamage(laser.weaponDamage * 0.05f, laser.weaponDamageType);
        }
        else if (other.transform.gameObject.layer == LayerMask.NameToLayer("AIMissile"))
        {
            Missile missile = other.transform.GetComponent<Missile>();
            countDamage(missile.weaponDamage, missile.weaponDamageType);
        }      
    }
}
