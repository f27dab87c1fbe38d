/*
 * Pools a boss weapon's missiles. Awake clones a template child into needMissileCount instances,
 * and init copies the weapon stats into the idle ones. Each shoot overload takes the first idle
 * missile, activates it, reparents it under the shared WeaponRecycleAll transform and launches it.
 * recycle and recycleAll reparent missiles back here, deactivate them and return them to the idle
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossMissileControl : MonoBehaviour
{
	[HideInInspector()]
	public List<BossMissile> usingList=new List<BossMissile>();
	[HideInInspector()]
	public List<BossMissile> useableList=new List<BossMissile>();
	
	
	public int weaponDamageType=1;												//伤害类型
	
	public int needMissileCount=1;
	public float attackDistance;
	public float weaponDamage;
	public float weaponDamageRadius;
	[HideInInspector()]
	public BossAttackType bossAttackType;
	public float speed;
	[HideInInspector()]
	public BossWeaponEmitter thisEmitter;
	
	void Awake()
	{
		// The first BossMissile found is the template; e.g. needMissileCount 5 keeps it plus 4
		// clones, while 1 or less keeps only it. With no missile child the pool stays empty and
		// every shoot returns at once.
		BossMissile missile=transform.GetComponentInChildren<BossMissile>();
		if(missile!=null)
		{
			useableList.Add(missile);
			missile.gameObject.SetActiveRecursively(false);
			for(int i=1;i<needMissileCount;i++)
			{
				GameObject newMissile=Instantiate(missile.gameObject) as GameObject;
				newMissile.transform.parent=transform;
				newMissile.transform.localPosition=Vector3.zero;
				newMissile.SetActiveRecursively(false);
				BossMissile newBossMissile=newMissile.transform.GetComponent<BossMissile>();
				useableList.Add(newBossMissile);
			}
		}
	}
	
	
	public void init()
	{
		// Only idle missiles receive the stats; missiles in flight at that moment keep their old
		// values.
		for(int i=0;i<useableList.Count;i++)
		{
			useableList[i].bossAttackType=bossAttackType;
			useableList[i].distanceAlive=attackDistance;
			useableList[i].weaponDamage=weaponDamage;
			useableList[i].weaponDamageType=weaponDamageType;
			useableList[i].weaponDamageRadius=weaponDamageRadius;
			useableList[i].speed=speed;
		}
	}
	
	public void reset()
	{
		recycleAll();
	}
	
	public void recycle(BossMissile missile)
	{
		missile.transform.parent=transform;
		missile.transform.gameObject.SetActiveRecursively(false);
		useableList.Add(missile);
		usingList.Remove(missile);
	}
	
	public void recycleAll()
	{
		for(int i=0;i<usingList.Count;i++)
		{
			usingList[i].transform.parent=transform;
			usingList[i].gameObject.SetActiveRecursively(false);
			useableList.Add(usingList[i]);
		}
		usingList.Clear();
	}
	
	public void shoot(int aiID)
	{
		if(useableList.Count<1) {
			return;
		}

		useableList[0].gameObject.SetActiveRecursively(true);
		// Reparenting moves the missile out from under this object so it no longer follows the
		// emitter's movement.
		useableList[0].transform.parent=SingletonDontDestroy<WeaponRecycleAll>.Instance.thisTransform;
		
		useableList[0].shoot(aiID);
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}
	
	public void shoot(Transform aimObjectTrans)
	{
		if(useableList.Count<1) {
			return;
		}

		// Resets to this object's origin while still parented here, then aims at the target.
		useableList[0].transform.localPosition=Vector3.zero;
		useableList[0].transform.LookAt(aimObjectTrans);
		useableList[0].gameObject.SetActiveRecursively(true);
		useableList[0].transform.parent=SingletonDontDestroy<WeaponRecycleAll>.Instance.thisTransform;
		
		useableList[0].shoot(aimObjectTrans);
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}
		
	public void shoot(Vector3 emitPos,Vector3 aimPosition)
	{
		if(useableList.Count<1) {
			return;
		}

		useableList[0].transform.localPosition=Vector3.zero;
		Vector3 difference=(aimPosition-emitPos).normalized;
		// Starts a random 0 to 2 units from emitPos along the aim direction, which spreads
		// consecutive launches apart.
		useableList[0].transform.position=emitPos+difference*UnityEngine.Random.Range(0F,2F);
		useableList[0].transform.LookAt(aimPosition);
		useableList[0].gameObject.SetActiveRecursively(true);
		useableList[0].transform.parent=SingletonDontDestroy<WeaponRecycleAll>.Instance.thisTransform;
		
		useableList[0].shoot(aimPosition);
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}
}
