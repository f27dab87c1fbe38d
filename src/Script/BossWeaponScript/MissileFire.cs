/*
 * Boss fire missile that arcs to a target point and then burns in place for timeAliveDamage
 * seconds. While it burns, it damages the player robot in proportion to the time the robot spent
 * inside weaponDamageRadius. shoot sets up the arc and the trail effect. Update moves the missile
 * in flight, or samples and applies burn damage after impact. OnTriggerEnter switches from flight
 * to burning and pins the missile once it touches ground.
 */
using UnityEngine;

public class MissileFire : BossMissile {
    /// <summary>
    /// 燃烧爆炸持续时间
    /// </summary>
    float timeAliveDamage = 5f;

    public GameObject fireEffect;
    /// <summary>
    /// 火球追逐的特效
    /// </summary>
    public GameObject fireBackEffect;
    public Collider thisCollider;

    Vector3 fireEffectEulerAngles = Vector3.zero;

    /// <summary>
    /// Accumulated time the player spent inside the radius; countDamage turns it into damage and
    /// resets it.
    /// </summary>
    float timeFlagDamage;

    float distanceToPlayer;

    Vector3 center;
    Vector3 startPos;
    Vector3 endPos;
    /// <summary>
    /// 运动的偏移量
    /// </summary>
    public float centerHeight = 1000f;

    Vector3 frontPosition;
    float lerpSpeed;
    float t;

    bool isStartShoot = false;

    bool hasOnGround = false;

    private void Awake()
    {
        fireEffectEulerAngles = fireEffect.transform.eulerAngles;
        fireEffect.gameObject.SetActiveRecursively(false);
        fireBackEffect.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// 更新导弹的运动
    /// </summary>
    void Update()
    {
        fireEffect.transform.eulerAngles = fireEffectEulerAngles;
        fireEffect.transform.localPosition = Vector3.zero;
        if (isStartShoot)
        {
            // Same arc scheme as the mine, but centered centerHeight below the midpoint. Facing
            // follows the step from last frame's position.
            center = (startPos + endPos) * 0.5f;
            center -= Vector3.up * centerHeight;
            Vector3 startRelCenter = startPos - center;
            Vector3 endRelCenter = endPos - center;
            transform.position = Vector3.Slerp(startRelCenter, endRelCenter, t);
            t += Time.deltaTime * lerpSpeed;
            transform.position += center;//计算位置
            if ((transform.position - frontPosition).normalized != Vector3.zero)
                transform.forward = (transform.position - frontPosition).normalized;
            frontPosition = transform.position;
        }
        else
        {
            // timeFlag does not grow during flight, so the burn time counts from impact.
            timeFlag += Time.deltaTime;
            if (timeFlag >= timeAliveDamage)
            {
                SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.FireBurn,transform);
                if (null != bossWeaponControl)
                {
                    fireEffect.gameObject.SetActiveRecursively(false);
                    bossWeaponControl.recycle(this);
                }
                else
                    Destroy(gameObject);
                countDamage();//伤害计算
            }
            // Every fifth frame adds five frames' worth of time if the player is close. Multiples
            // of 30 are also multiples of 5, so the sample is added before the flush below.
            if (Time.frameCount % 5 == 0)
            {
                distanceToPlayer = Vector3.Distance(transform.position, RobotControl.instance.transform.position);
                if (distanceToPlayer < weaponDamageRadius)
                {
                    timeFlagDamage += Time.deltaTime * 5f;//如果在魔法阵内总的计时器计时
                }

            }

            if (Time.frameCount % 30 == 0) // 运动一定的帧数反馈一次撞击
            {
                countDamage();
            }
        }
    }

    /// <summary>
    /// 射击（是指魔法阵的生成）
    /// </summary>
    /// <param name="attackPosition">Attack position.</param>
    public override void shoot(Vector3 attackPosition)
    {
        speed = 50f;
        t = 0;
        isStartShoot = true;
        startPos = transform.position;
        endPos = attackPosition;
        timeFlag = 0f;
        fireBackEffect.gameObject.SetActiveRecursively(true);
        fireEffect.gameObject.SetActiveRecursively(false);
        // Speed sets the arc's pace: distance 100 at speed 50 gives spendTime 2 and lerpSpeed 0.5,
        // so t reaches 1 after about 2 seconds. The arc height scales with distance.
        float distance = Vector3.Distance(attackPosition, transform.position);
        float spendTime = distance / speed;
        lerpSpeed = 1.0f / spendTime;
        centerHeight = distance * 0.5f;
        rigidbody.useGravity = false;
        thisCollider.isTrigger = false;
        hasOnGround = false;
    }
    /// <summary>
    /// 计算伤害
    /// </summary>
    void countDamage()
    {
        // Example: the player stays near for 30 frames at 60 fps, which gives six samples of 1/12
        // s, or 0.5 s. Damage is then 0.5/5 × weaponDamage × 0.5 = 0.05 × weaponDamage.
        RobotControl.instance.countDamage(timeFlagDamage / timeAliveDamage * weaponDamage * 0.5f, weaponDamageType);
        timeFlagDamage = 0f;
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject == GameController.instance.bossControl.gameObject)
            return;
        // After landing, further contacts are ignored, so the burn sound and effects start once.
        if (hasOnGround) return;
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.FireBurn, gameObject.transform);
        isStartShoot = false;
        rigidbody.useGravity = true;
        fireBackEffect.gameObject.SetActiveRecursively(false);
        fireEffect.SetActiveRecursively(true);
        if (LayerMask.NameToLayer("PlayerRobot") == other.transform.gameObject.layer)
        {
            // Direct hit bonus: a fifth of weaponDamage, once, as damage type 1.
            RobotControl.instance.countDamage(weaponDamage * 0.2f, 1);
        }

        if (LayerMask.NameToLayer("Ground") == other.transform.gameObject.layer)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.useGravity = false;

            // Stopping motion and making the collider a trigger keeps the fire fixed on the ground
            // for the burn.
            thisCollider.isTrigger = true;
            hasOnGround = true;
        }
      
    }
}
