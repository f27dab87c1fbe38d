// moving on the ground to player and explode
using UnityEngine;

public class MissileAir : BossMissile
{
    bool isPlayerRobot = false;
    Vector3 originPosition = Vector3.zero;//the original position of moving
    Vector3 moveDirection = Vector3.zero;

    private void Awake()
    {
        speed = 100f;
        timeAlive = 2f;
        bossWeaponControl = transform.parent.GetComponent<BossMissileControl>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        timeFlag += Time.deltaTime;// calculate the life time to destory if timeFlag > timeAlive
        if (timeFlag > timeAlive)
        {
            if (null != bossWeaponControl)
                bossWeaponControl.recycle(this);
            else
                Destroy(gameObject);
        }
    }

    /// <summary>
    /// Shoot the specified pos.
    /// </summary>
    /// <param name="pos">Position.</param>
    public override void shoot(Vector3 pos)
    {
        originPosition = bossWeaponControl.transform.position;
        originPosition.y = 10f;
        transform.position = originPosition;
        moveDirection = (RobotControl.instance.thisPosition - bossWeaponControl.transform.position).normalized;/*calculate the moving diection to player*/
        moveDirection.y = 0;
        moveDirection.Normalize();
        timeFlag = 0f;
        transform.forward = moveDirection;/*the direction to correct with movedirection*/
        rigidbody.velocity = moveDirection * speed;
        isPlayerRobot = false;
    }

    /// <summary>
    /// damage and push back the player robot when hit
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        if (isPlayerRobot)
            return;
        if (LayerMask.NameToLayer("PlayerRobot") == other.gameObject.layer)
        {
            isPlayerRobot = true;
            SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.Pushway, transform.position, false);
            RobotControl.instance.countDamage(weaponDamage, 2);
            if (Vector3.Distance(RobotControl.instance.thisPosition, transform.position) < distanceAlive)
                RobotControl.instance.StartCoroutine(RobotControl.instance.MissileAirBack());
        }

    }
}
