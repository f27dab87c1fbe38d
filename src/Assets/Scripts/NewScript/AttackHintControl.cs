/*
 * Keeps a pool of hint objects found under this object, handing out the first idle one on play and
 * taking hints back on recycle or recycleAll.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackHintControl : MonoBehaviour {
	public enum AttackHintType
	{
		BarrageMissile=1
			
	}
	private List<AttackHint> useableList=new List<AttackHint>();
	private List<AttackHint> usingList=new List<AttackHint>();
	public AttackHintType attackHintType=AttackHintType.BarrageMissile;
	void Awake()
	{
		switch(attackHintType)
		{
		case AttackHintType.BarrageMissile:
			// Only the barrage type fills the pool; GetComponentsInChildren without
			// includeInactive finds active children only, and each one is deactivated until
			// played.
			HintBarrageMissile[] hintBarrageMissiles=transform.GetComponentsInChildren<HintBarrageMissile>();
			for(int i=0;i<hintBarrageMissiles.Length;i++)
			{
				useableList.Add(hintBarrageMissiles[i]);
				hintBarrageMissiles[i].gameObject.SetActiveRecursively(false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Moves the hint back to the idle list without deactivating it; only recycleAll deactivates.
	/// </summary>
	public void recycle(AttackHint attackHint)
	{
		
		useableList.Add(attackHint);
		usingList.Remove(attackHint);
	}
	public void recycleAll()
	{
		int count=usingList.Count;
		for(int i=0;i<count;i++)
		{
			usingList[i].gameObject.SetActiveRecursively(false);
			useableList.Add(usingList[i]);
		}
		usingList.Clear();
	}
	
	public void play(Vector3 attackPos)
	{
		// On low quality nothing plays and the pool is unchanged; with no idle hint the request is
		// dropped.
		if(GlobalData.qualityLevel== Quality.Low)
			return;
		if(useableList.Count<=0)
		{
			return;
		}
		useableList[0].enabled=true;
		useableList[0].transform.position=attackPos;
		useableList[0].gameObject.SetActiveRecursively(true);		
		
		useableList[0].play(attackPos);
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}
}
