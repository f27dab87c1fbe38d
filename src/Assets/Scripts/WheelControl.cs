/*
 * Collects the child Wheel components on Awake and sets the shared turnSpeed that each wheel reads
 * every frame. Pausing and recovering switch each wheel's enabled flag.
 */
using UnityEngine;
using System.Collections.Generic;
public class WheelControl : MonoBehaviour {
	[HideInInspector]
	public float turnSpeed;		//机器人轮子转动速度
	[HideInInspector]
	public float originTurnSpeed;
	
	private List<Wheel> wheels=new List<Wheel>();
	void Awake () {
		Wheel[] _wheels=transform.GetComponentsInChildren<Wheel>();
		originTurnSpeed=300f;
		for(int i=0;i<_wheels.Length;i++)
		{
			wheels.Add(_wheels[i]);
		}			
	}
	//暂停轮子转动
	public void pauseTurn()
	{
		for(int i=0;i<wheels.Count;i++)
		{
			if(wheels[i].enabled)
			{
				wheels[i].enabled=false;
			}
		}
	}
	//恢复轮子转动
	public void recoverTurn()
	{
		for(int i=0;i<wheels.Count;i++)
		{
			if(!wheels[i].enabled)
			{
				wheels[i].enabled=true;
			}
		}
	}
	public void setTurnSpeed(float angle)
	{
		if(angle>180)
		{
			angle=180;	
		}
		if(angle<-180)
		{
			angle=-180;
		}
		// The clamped angle scales the speed linearly: -180 gives 0, 0 gives 300, 90 gives 450 and
		// 180 gives 600.
		turnSpeed=originTurnSpeed+originTurnSpeed*(angle/180f);
	}
	
}
