/*
 * Boss mine that flies along an arc to a target point, drops when it touches anything but the
 * boss, and waits on the ground with its light ring shown. shoot starts the arc and Update moves
 * it. OnTriggerEnter ends the flight and pins the mine on ground contact. OnDestroyMine, called
 * from the ring, sets off the blast. The mine is recycled or destroyed after 30 seconds or once
 * the set is complete.
 */
using UnityEngine;

public class MineMissile : BossMissile
{
    public float attackDistance;
    public GameObject roundLight; //是导弹的光圈
    private Vector3 center;
    private Vector3 startPos;
    private Vector3 endPos;
    public Material materailColor;

    float t;
    bool isStartShoot;
    float lerpSpeed = 2f;//运动速度
    private void Awake()
    {
        roundLight.SetActiveRecursively(false);
        timeAlive = 30;
    }

    void Update()
    {
        timeFlag += Time.deltaTime;
        transform.rotation = Quaternion.identity;
        roundLight.transform.localPosition = new Vector3(0, 0.5f, 0);
        roundLight.transform.rotation = Quaternion.identity;

        if (timeFlag > timeAlive || GameController.instance.isSetComplete)
        {
            if(bossWeaponControl)
                bossWeaponControl.recycle(this);
            else
                Destroy(gameObject);
        }

        if (isStartShoot)
        {
            // The arc comes from slerping both points around a center 200 units below their
            // midpoint. For example, start (0,10,0) and end (100,0,0) give center (50,-195,0) and
            // an upward-bulging path. Slerp clamps t at 1, so with lerpSpeed 2 the mine reaches
            // endPos after half a second.
            center = (startPos + endPos) * 0.5f;
            center -= Vector3.up * 200f;
            Vector3 startRelCenter = startPos - center;
            Vector3 endRelCenter = endPos - center;
            transform.position = Vector3.Slerp(startRelCenter, endRelCenter, t);
            t += Time.deltaTime * lerpSpeed;
            transform.position += center;
            // Faces away from the launch point. The zero check keeps a zero vector out of forward
            // on the first frame.
            if ((transform.position - startPos).normalized != Vector3.zero)
                transform.forward = (transform.position - startPos).normalized;
        }


    }
    public override void shoot(Vector3 attackPosition)
    {
        timeFlag = 0f;
        t = 0;
        startPos = transform.position;
        endPos = attackPosition;
        isStartShoot = true;
        rigidbody.useGravity = false;
        roundLight.SetActiveRecursively(false);
    }

    /// <summary>
    /// 引爆地雷
    /// </summary>
    public void OnDestroyMine()
    {
        SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.MineBoom, gameObject.transform.position, false);
        SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position);
        RobotControl.instance.countDamage(weaponDamage, 1);
        if (bossWeaponControl)
            bossWeaponControl.recycle(this);
        else
            Destroy(gameObject);
    }
    /// <summary>
    /// 触发检测
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject == GameController.instance.bossControl.gameObject)
            return;
        isStartShoot = false;
        rigidbody.useGravity = true;

        if (LayerMask.NameToLayer("Ground") == other.transform.gameObject.layer)
        {
            // Showing the ring arms the MineRoundLight trigger. Zeroing velocity and gravity
            // leaves the mine resting where it landed.
            roundLight.SetActiveRecursively(true);
            rigidbody.velocity = Vector3.zero;
            rigidbody.useGravity = false;
        }

    }
}
