/*
 * Base component for boss missiles: it holds shared tuning and timing fields and offers three
 * empty virtual shoot overloads, taking a point, a transform or an integer id, for subclasses to
 * fill in.
 */
using UnityEngine;

public class BossMissile : MonoBehaviour
{
	public float distanceAlive;
	public float weaponDamage;
	public int weaponDamageType;
	public float weaponDamageRadius;
	public float speed;
	public BossAttackType bossAttackType;
	public BossMissileControl bossWeaponControl;
	public float distanceFlag;
	public float timeAlive=5;
	public float timeFlag;
	
	public virtual void shoot(Vector3 aimPosition)
	{}
	public virtual void shoot(Transform aimObjectTrans)
	{}

	public virtual void shoot(int aiID)
	{}
}
