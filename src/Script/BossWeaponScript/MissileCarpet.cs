/*
 * Flies a pooled boss missile along a curved arc from its current spot to a given point, then
 * hurts the player and plays an explosion effect on impact. shoot stores the start and end points,
 * detaches the missile from its parent, and derives the arc's speed and depth from the distance.
 * Update then advances t each frame and places the missile by spherical interpolation around a
 * center pushed below the midpoint, turning it to face the way it moved. Update recycles it once
 * time or distance limits pass, and OnTriggerEnter recycles it when it hits a player, wall, ground
 * or AI robot.
 */
using UnityEngine;

public class MissileCarpet : BossMissile {
    /// <summary>
    /// 上飞高度
    /// </summary>
    float upHeight = 20f;
    /// <summary>
    /// 导弹攻击距离
    /// </summary>
    public float attackDistance;

    Vector3 center;
    Vector3 startPos;
    Vector3 endPos;
    float orginHeight;
    float lerpSpeed = 2f;
    float t;
    float centerHeight = 10f;
    TrailRenderer trailRenderer;
    Vector3 frontPosition;
    bool isStartShoot;

    private void Awake()
    {
        trailRenderer = transform.GetComponent<TrailRenderer>();
    }

    /// <summary>
    /// update the data of missile and recycle
    /// </summary>
    void Update()
    {
        timeFlag += Time.deltaTime;
        distanceFlag = Vector3.Distance(startPos, transform.position);
        if (timeFlag >= timeAlive || distanceFlag > distanceAlive)
        {
            trailRenderer.enabled = false;
            if(bossWeaponControl)
                bossWeaponControl.recycle(this);
            else
                Destroy(gameObject);
        }
       
        if (isStartShoot)
        {
            center = (startPos + endPos) * 0.5f;
            // Moving the center below the midpoint makes the slerp between the two offsets bow
            // upward into an arc instead of running straight.
            center -= Vector3.up * centerHeight;
            Vector3 startRelCenter = startPos - center;
            Vector3 endRelCenter = endPos - center;
            transform.position = Vector3.Slerp(startRelCenter, endRelCenter, t);
            // Vector3.Slerp clamps t to 0..1, so once t passes 1 the missile stays at endPos until
            // a trigger or the limits above recycle it.
            t += Time.deltaTime * lerpSpeed;
            transform.position += center;//calculate the movement  
            // The zero check keeps forward from being set to a zero vector on a frame where the
            // missile did not move.
            if ((transform.position - frontPosition).normalized != Vector3.zero)
                transform.forward = (transform.position - frontPosition).normalized;
            frontPosition = transform.position;
        }


    }
    /// <summary> 射击
    /// </summary>
    /// <param name="attackPosition">目的地</param>
    public override void shoot(Vector3 attackPosition)
    {
        t = 0;
        startPos = transform.position;
        endPos = attackPosition;
        isStartShoot = true;
        // Detaching keeps the missile from being carried along by the boss while it flies.
        transform.parent = null;
        timeFlag = 0f;
        float distance = Vector3.Distance(attackPosition, transform.position);
        // Example: distance 60 and speed 30 give spendTime 2, lerpSpeed 0.5 and centerHeight 18,
        // so t reaches 1 in about two seconds.
        float spendTime = distance / speed;
        lerpSpeed = 1.0f / spendTime;
        centerHeight = distance * 0.3f;
        trailRenderer.enabled = true;

    }
    /// <summary>
    /// 计算爆炸的伤害
    /// </summary>
    void countDamage()
    {
        Vector2 PlayerPosition = new Vector2(RobotControl.instance.damagePoint.transform.position.x, RobotControl.instance.damagePoint.transform.position.z);
        Vector2 missilePosition = new Vector2(transform.position.x, transform.position.z);
        float distance = Vector2.Distance(PlayerPosition, missilePosition);
        if (distance < weaponDamageRadius)
        {
            // Damage runs from half of weaponDamage at the edge of the radius to all of it at the
            // center; radius 10 and distance 4 give ratio 0.3 and damage 0.8 times weaponDamage.
            float ratio = (weaponDamageRadius - distance) / weaponDamageRadius * 0.5f;
            RobotControl.instance.countDamage(ratio * weaponDamage + weaponDamage * 0.5f, 1);


        }
    }


    /// <summary>
    /// 导弹主要的碰撞计算
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject == GameController.instance.bossControl.gameObject)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") || other.gameObject.layer == LayerMask.NameToLayer("Wall") || other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.layer == LayerMask.NameToLayer("AIRobot"))
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot"))
            {
                RobotControl.instance.countDamage(weaponDamage, 1);
                GameController.instance.cameraFollow.startShake();
            }
            trailRenderer.enabled = false;
            isStartShoot = false;
            // Splash damage is applied on every counted hit, so a direct hit on the player also
            // takes the flat damage above.
            countDamage();
            bossWeaponControl.recycle(this);
            SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position);
        }
    }
}
