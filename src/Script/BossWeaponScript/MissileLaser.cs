using UnityEngine;

/// <summary>
/// Boss missile that flies straight at an aimed position, driven only by its rigidbody velocity.
/// </summary>
public class MissileLaser : BossMissile
{
    private TrailRenderer trailRenderer;
    // Use this for initialization
    private void Awake()
    {
        trailRenderer = gameObject.GetComponent<TrailRenderer>();//the trail to give string effect
        trailRenderer.time = 1.0f;
        // On low quality the trail is widened to 2 at both ends.
        if (GlobalData.qualityLevel == Quality.Low)
        {
            trailRenderer.startWidth = 2.0f;
            trailRenderer.endWidth = 2.0f;
        }
        // Lifetime is fixed here at 5 seconds, overriding any value set on the prefab.
        timeAlive = 5.0f;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        timeFlag += Time.deltaTime;//count the time to dispear the trail when it has flown 
        if (timeFlag > timeAlive)
        {
            // The timer is reset here as well as in shoot, so a recycled missile does not expire
            // again at once.
            timeFlag = 0f;
            if (null != bossWeaponControl)/*if can recycle then recycle it,not then destory*/
            {
                trailRenderer.enabled = false;
                bossWeaponControl.recycle(this);
            }
            else
                Destroy(gameObject);
        }

    }
    /// <summary>
    /// shoot the laser
    /// </summary>
    /// <param name="attackPosition">Attack position.</param>
    public override void shoot(Vector3 attackPosition)
    {
        trailRenderer.enabled = true;
        // If the target equals the current position, the direction is zero and the missile stays
        // still.
        Vector3 direction = (attackPosition - transform.position).normalized; //calculate the direction 
        rigidbody.velocity = direction * speed;
        timeFlag = 0f;//set timeFlag zero
    }
    /// <summary>
    /// give the damage to player
    /// </summary>
    void countDamage()
    {
        Vector2 PlayerPosition = new Vector2(RobotControl.instance.damagePoint.transform.position.x, RobotControl.instance.damagePoint.transform.position.z);
        Vector2 missilePosition = new Vector2(transform.position.x, transform.position.z);
        float distance = Vector2.Distance(PlayerPosition, missilePosition);
        // This uses a fixed 4-unit radius, but the falloff divides by weaponDamageRadius. For
        // example, weaponDamageRadius 4 and distance 2 give ratio 0.25 and 0.75 × weaponDamage.
        if (distance < 4.0f)
        {
            float ratio = (4f - distance) / weaponDamageRadius * 0.5f; //calculate the damage
            RobotControl.instance.countDamage(ratio * weaponDamage + weaponDamage * 0.5f, 1);
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == GameController.instance.bossControl.gameObject)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") || other.gameObject.layer == LayerMask.NameToLayer("Wall") || other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.layer == LayerMask.NameToLayer("AIRobot"))//判断碰撞的规则
        {
            if (LayerMask.NameToLayer("PlayerRobot") == other.transform.gameObject.layer)
            {
                RobotControl.instance.countDamage(weaponDamage, 1);
            }
            // Stop the body before it is recycled or destroyed, so a reused missile does not keep
            // its old velocity until shoot sets a new one.
            rigidbody.velocity = Vector3.zero;
            trailRenderer.enabled = false;
            if (null != bossWeaponControl)
            {
                bossWeaponControl.recycle(this);
            }
            else 
                Destroy(gameObject);
            SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position);
        }
    }
}
