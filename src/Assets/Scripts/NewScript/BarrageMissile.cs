/*
 * Flies a boss missile along an arc from its launch point to a target and deals damage when it
 * touches the player, walls, ground or AI robots. shoot sets the arc and its timing. Update moves
 * the missile each frame and retires it when too old or too far from its start. Hits hand it back
 * to the owning pool.
 */
using UnityEngine;

public class BarrageMissile : BossMissile
{
	float upHeight=20;
	float orginHeight;
	Vector3 center;
	Vector3 startPos;
	Vector3 endPos;
	Vector3 frontPosition;
	float lerpSpeed=2;
	float centerHeight=10;
	float t=0;
	bool isStartShoot;
	TrailRenderer trailRenderer;
	void Awake()
	{
		trailRenderer=transform.GetComponent<TrailRenderer>();
	}
	
	void Update () 
	{
		timeFlag+=Time.deltaTime;
		distanceFlag=Vector3.Distance(startPos,transform.position);
		if(timeFlag>timeAlive || distanceFlag>distanceAlive)
		{	
			if(bossWeaponControl) {
				trailRenderer.enabled=false;
				bossWeaponControl.recycle(this);
			} else {
				Destroy(gameObject);
			}
		}
		
		if(isStartShoot)
		{
			// The arc slerps start and end relative to a point centerHeight below their midpoint,
			// so the path bulges upward; Slerp clamps t at 1, holding the missile at endPos once
			// reached.
			center=(startPos+endPos)*0.5f;	
			
			center-=Vector3.up*centerHeight;
			
			Vector3 startRelCenter=startPos-center;
			Vector3 endRelCenter=endPos-center;
			transform.position=Vector3.Slerp(startRelCenter,endRelCenter,t);
			t+=Time.deltaTime*lerpSpeed;
			
			transform.position+=center;
			// Faces the direction moved since the previous frame, skipped when it did not move.
			if((transform.position-frontPosition).normalized!=Vector3.zero)
			{
				transform.forward=(transform.position-frontPosition).normalized;
			}
			
			frontPosition=transform.position;
		}
	}
	
	public override void shoot(Vector3 attackPosition)
	{
		t=0;
		startPos=transform.position;
		endPos=attackPosition;
		isStartShoot=true;
		transform.parent=null;
		timeFlag=0;
		trailRenderer.enabled=true;
		//消耗速度时间=距离
		//消耗时间=距离/速度
		float attackDistance=Vector3.Distance(attackPosition,transform.position);
		// lerpSpeed = speed / distance makes the arc last about distance / speed seconds; e.g. 40
		// units at speed 20 gives lerpSpeed 0.5, 2 seconds, and a center 32 below the midpoint.
		float time=attackDistance/speed;
		lerpSpeed=1f/time;
		centerHeight=attackDistance*0.8f;
	}
	
	void countDamage()
	{
		Vector2 playerPos=new Vector2(RobotControl.instance.damagePoint.transform.position.x,RobotControl.instance.damagePoint.transform.position.z);		//player位置
		Vector2 missilePos=new Vector2(transform.position.x,transform.position.z);
		
		float distance=Vector2.Distance(playerPos,missilePos);
		
		// Splash uses horizontal distance only and falls from full damage at the center to half at
		// the edge; e.g. radius 10 at distance 4 gives 0.3 + 0.5 = 0.8 × weaponDamage.
		if(distance<weaponDamageRadius)
		{
			float ratio=(weaponDamageRadius-distance)/weaponDamageRadius*0.5f;
			RobotControl.instance.countDamage(ratio*weaponDamage+weaponDamage*0.5f,1);
			
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// The boss's own collider never counts as a hit.
		if(other.gameObject == GameController.instance.bossControl.gameObject) {
			return;
		}

		if(other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot") || 
				other.gameObject.layer == LayerMask.NameToLayer("Wall") || 
				other.gameObject.layer == LayerMask.NameToLayer("Ground") || 
				other.gameObject.layer == LayerMask.NameToLayer("AIRobot"))
		{
			isStartShoot=false;
			
			// A direct hit on the player deals full damage and shakes the camera; other surfaces
			// deal splash damage around the impact point.
			if(other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot"))
			{
				RobotControl.instance.countDamage(weaponDamage,1);
				GameController.instance.cameraFollow.startShake();
			}
			else
			{
				countDamage();
			}
			
			bossWeaponControl.recycle(this);
			trailRenderer.enabled=false;
			
			SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position);
		}
	}
}
