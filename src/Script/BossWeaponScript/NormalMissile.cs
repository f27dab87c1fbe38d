/*
 * Straight boss missile that flies at constant speed toward an aim point. It ends on hitting the
 * player robot, a wall, the ground or an AI robot. It is also removed after timeAlive seconds or
 * once it is farther than distanceAlive from the boss control's position at launch.
 */
using UnityEngine;

public class NormalMissile : BossMissile {

    private TrailRenderer trailRenderer; //导弹的轨迹
    private Vector3 startPos;//开始位置
    private void Awake()
    {
        trailRenderer = gameObject.GetComponent<TrailRenderer>(); //得到轨迹
        trailRenderer.time = 0.2f; //设置轨迹消失的时间
    }
    /// <summary>
    /// 导弹运动
    /// </summary>
    void Update()
    {
        distanceFlag = Vector3.Distance(transform.position, startPos);
        timeFlag += Time.deltaTime;
        if (timeFlag > timeAlive || distanceFlag > distanceAlive)//当存活周期或者存活距离足够
        {
            trailRenderer.enabled = false;
            if (null != bossWeaponControl)//回收计算
            {
                bossWeaponControl.recycle(this);
            }
            else
                Destroy(gameObject);
        }

    }
    /// <summary>
    /// 射击
    /// </summary>
    /// <param name="attackPosition">Attack position.</param>
    public override void shoot(Vector3 attackPosition)
    {
        // The range is measured from the boss control, while the direction below starts from the
        // missile's own position.
        startPos = bossWeaponControl.transform.position;
        Vector3 direction = (attackPosition - transform.position).normalized;//计算方向
        rigidbody.velocity = direction * speed;
        timeFlag = 0f;
        trailRenderer.enabled = true;
    }
    /// <summary>
    /// 导弹主要的碰撞计算
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == GameController.instance.bossControl.gameObject)
            return;
        // Colliders on any other layer are passed through without ending the flight.
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") || other.gameObject.layer == LayerMask.NameToLayer("Wall") || other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.layer == LayerMask.NameToLayer("AIRobot"))
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot"))
            {
                RobotControl.instance.countDamage(weaponDamage, 1);//玩家自己造成伤害
                GameController.instance.cameraFollow.startShake();//相机的震动
            }
                
            trailRenderer.enabled = false;
            bossWeaponControl.recycle(this);
            SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position);
        }
    }
}
