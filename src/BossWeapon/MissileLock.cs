using UnityEngine;

/// <summary>
/// Boss missile that arcs toward a target transform and re-aims at it every frame until it hits
/// something or its lifetime runs out.
/// </summary>
public class MissileLock : BossMissile
{
    TrailRenderer trailRenderer;
    Vector3 startPos;
    Vector3 endPos;
    Vector3 center;
    Vector3 frontPosition;
    float lerpSpeed;
    float t;
    float centerHeight;
    bool isStartShoot = false;

    Transform lockAimObject;
    Vector3 randShake;//随机震动值

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        trailRenderer = transform.GetComponent<TrailRenderer>();
    }
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // The lifetime check runs before timeFlag advances, and nothing returns after recycling,
        // so the flight code below still runs once in this frame.
        if (timeFlag > timeAlive)//timeFlag is counting the lifetime of a missile
        {
            if (null != bossWeaponControl) //judge wether can recycle
            {
                trailRenderer.enabled = false;
                bossWeaponControl.recycle(this);
            }
            else
                Destroy(gameObject);
        }

        timeFlag += Time.deltaTime;
        if (isStartShoot)
        {
            // The target is read again every frame, so the arc bends after a moving target.
            // randShake lies inside the unit sphere, so doubling it shifts the aim point by up to
            // 2 units.
            endPos = lockAimObject.position + randShake * 2;//确定最终的位置
            center = (startPos + endPos) * 0.5f;
            // The pivot sits below the midpoint by centerHeight. Slerping the start and end
            // offsets around it traces an upward arc.
            center -= Vector3.up * centerHeight;//计算中心的偏移
            Vector3 startRelCenter = startPos - center;
            Vector3 endRelCenter = endPos - center;
            transform.position = Vector3.Slerp(startRelCenter, endRelCenter, t); //the location
            t += Time.deltaTime * lerpSpeed;
            transform.position += center;//计算位置
            // Skip the turn when the missile has not moved since the last frame, because a zero
            // direction gives no heading.
            if ((transform.position - frontPosition).normalized != Vector3.zero)
                transform.forward = (transform.position - frontPosition).normalized;
            frontPosition = transform.position;
        }

    }
    /// <summary>
    /// Shoot the specified aimObjectTrans.
    /// </summary>
    /// <param name="aimObjectTrans">Aim object trans.</param>
    public override void shoot(Transform aimObjectTrans)
    {
        lockAimObject = aimObjectTrans;//设置追踪的aimObject

        isStartShoot = true;//发射
        startPos = bossWeaponControl.transform.position;
        endPos = lockAimObject.position;
        randShake = Random.insideUnitSphere;//产生一个单元球
        float distance = Vector3.Distance(endPos, transform.position);
        float spendTime = distance / speed;
        // This is the share of the arc covered per second, based on straight-line distance. For
        // example, distance 40 at speed 20 gives spendTime 2 and lerpSpeed 0.5.
        lerpSpeed = 1.0f / spendTime;
        timeFlag = 0f;
        centerHeight = distance * 0.5f;
        trailRenderer.enabled = true;
    }

    /// <summary>
    /// 导弹主要的碰撞计算
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        // The boss's own collider never stops its missiles.
        if (other.gameObject == GameController.instance.bossControl.gameObject)//if you shoot the boss then no influence
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") || other.gameObject.layer == LayerMask.NameToLayer("Wall") || other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.layer == LayerMask.NameToLayer("AIRobot"))
        {
            // Only a player robot takes damage. Walls, ground and AI robots just end the flight.
            if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot"))//shoot player robot then give damage 
            {
                RobotControl.instance.countDamage(weaponDamage, 1);//give the damage
                GameController.instance.cameraFollow.startShake();//make the camera shake

            }
            if (null != bossWeaponControl)//missile will disappear after hit a collider,according to the rule of game
            {
                trailRenderer.enabled = false;
                bossWeaponControl.recycle(this);
            }
            else
                Destroy(gameObject);
            SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position);
        }
    }
}
