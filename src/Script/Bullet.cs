/// <summary>
/// 子弹的基本属性
/// </summary>
using UnityEngine;

/// <summary>
/// Pooled bullet fired by a BulletControl parent; it is recycled to that parent after timeAlive
/// seconds, after distanceAlive units, or on hitting a layer its owner does not ignore.
/// </summary>
public class Bullet : MonoBehaviour {

    /// <summary>
    /// 运动速度
    /// </summary>
    public float speed = 30f; 
    /// <summary>
    /// 自身的存活链接，小于此距离
    /// </summary>
    public float distanceAlive = 500f;
    /// <summary>
    /// 自身的存活时间 ，小于此时间
    /// </summary>
    public float timeAlive = 5f;

    /// <summary>
    /// 时间计数器
    /// </summary>
    private float timeFlag = 0f;
    /// <summary>
    /// 距离计数器
    /// </summary>
    private float distanceFlag = 0f;
    /// <summary>
    /// AI或对玩家
    /// </summary>
    [HideInInspector]
    public BulletControl thisControl; //记录是AI发出的子弹还是玩家的子弹

    private Transform thisTransform;
    private Vector3 originScale;
    [HideInInspector]
    public int weaponDamageType;
    [HideInInspector]
    public float weaponDamage;
    [HideInInspector]
    public int weaponModelID;
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Awake()
    {
        // The bullet must be created under a parent holding BulletControl; that owner is used both
        // for recycling and to tell AI bullets from player bullets.
        thisControl = transform.parent.GetComponent<BulletControl>();
        thisTransform = transform;
        originScale = transform.localScale;
    }
    /// <summary>
    /// 更新回收子弹
    /// </summary>
	void Update ()
    {
        timeFlag += Time.deltaTime;
        // Distance is estimated as speed times elapsed time, not measured; speed 30 for 2 seconds
        // counts as 60 units.
        distanceFlag = speed * timeFlag; //飞行距离的计算
        if (timeFlag > timeAlive || distanceFlag > distanceAlive)//飞行时间或距离大于设定值就回收
        {
            // Resetting here stops the limit from firing again on the next frames before the
            // bullet is reused.
            timeFlag = 0f;
            if (null != thisControl)//if can recycle ,recycle it ;not then destroy
                thisControl.recycle(this);
            else
                Destroy(gameObject);
        }
        if (null != thisControl && !thisControl.isAI && GlobalData.qualityLevel >= Quality.High)
        {
			// Lerp clamps its factor, so the scale stays at originScale until 50 units and reaches
			// double at 150; at 100 units it is 1.5 times.
			thisTransform.localScale = Vector3.Lerp(originScale,2*originScale,(distanceFlag - 50f)*0.01f);
        }
	}

    public void shoot(Vector3 direction)
    {
        // Counters and scale are reset so a reused bullet starts fresh; velocity magnitude is
        // speed times the length of direction.
        timeFlag = 0f;
        distanceFlag = 0f;
        thisTransform.localScale = originScale;
        rigidbody.velocity = direction * speed;
    }

    public void setLayerMask(NPCType npcType)
    {
        // The layer follows the owner type, which decides which layers this bullet collides with.
        if (npcType == NPCType.AINPC) // zhe shi敌人的npc
        {
            gameObject.layer = LayerMask.NameToLayer("AIBullet");
        }
        else // zhe shi wo de 子弹
        {
            gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
        }
    }
    //当有物体碰撞攻击
    void OnTriggerEnter(Collider other)
    {
        // Without a BulletControl owner the hit is ignored, since there is nowhere to recycle the
        // bullet.
        if (other.gameObject && null != thisControl)
        {
            if (thisControl.isAI)/*if other weapon model id exist then the strick effect is different from normal ones*/
            {
               
                // AI bullets pass through other AI bullets, AI missiles, the Default layer and the
                // AI that fired them.
                if (other.gameObject.layer == LayerMask.NameToLayer("AIBullet") ||
                    other.gameObject.layer == LayerMask.NameToLayer("AIMissile") ||
                    other.gameObject.layer == LayerMask.NameToLayer("Default") ||
                    other.gameObject == thisControl.thisEmit.thisAICtrl.gameObject)
                {
                }
                else
                {
                    // The impact effect is placed behind the bullet along its path: 12 units back
                    // for model IDs 3, 5 and 7, 5 units for all others.
                    if (this.weaponModelID == (int)WeaponModelID.ID3) //weapon model id = 3
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 12 );
                    }
                    else if (this.weaponModelID == (int)WeaponModelID.ID5) // weapon model id = 5
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 12 );
                    }
                    else if (this.weaponModelID == (int)WeaponModelID.ID7) // weapon model id = 7
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 12 );
                    }
                    else
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 5 );
                    }
                    thisControl.recycle(this);
                }
            }
            else
            {
                // Player bullets pass through player bullets, player missiles, the player robot
                // and the Default layer.
                if (other.gameObject.layer == LayerMask.NameToLayer("PlayerBullet") ||
                    other.gameObject.layer == LayerMask.NameToLayer("PlayerMissile") ||
                    other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") ||
                    other.gameObject.layer == LayerMask.NameToLayer("Default"))
                {
                }
                else
                {
                    if (this.weaponModelID == (int)WeaponModelID.ID3) 
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 12);
                    }
                    else if (this.weaponModelID == (int)WeaponModelID.ID5) 
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 12);
                    }
                    else if (this.weaponModelID == (int)WeaponModelID.ID7) 
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 12);
                    }
                    else
                    {
                        SingletonDontDestroy<SenceEffectControl>.Instance.bulletEffect.play(transform.position - transform.forward * 5);
                    }
                    thisControl.recycle(this);
                    // Hitting an AI robot sets the UI hit flag and restarts its hit timer.
                    if (other.gameObject.layer == LayerMask.NameToLayer("AIRobot"))
                    {
                        UIPlay.instance.isHitAim = true;
                        UIPlay.instance.setHasHitPassTimeZero();
                    }
                }
            }
        }
    }
}
