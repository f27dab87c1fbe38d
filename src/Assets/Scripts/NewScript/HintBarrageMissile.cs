/*
 * Ground marker for a barrage attack: play moves it to the attack point and drops it onto the
 * surface below, then Update hands it back to the parent AttackHintControl and hides it after
 * timeAlive seconds.
 */
using UnityEngine;

public class HintBarrageMissile : AttackHint
{
	public AttackHintControl thisHintControl;
	public float timeAlive=6;
	private float timeFlag;
	private Ray ray;
	private RaycastHit hitInfo;
	public LayerMask delectLayer;
	void Awake()
	{
		thisHintControl = transform.parent.GetComponent<AttackHintControl>();
	}

	void Update () 
	{
		timeFlag+=Time.deltaTime;
		if(timeFlag>timeAlive)
		{
			thisHintControl.recycle(this);
			gameObject.SetActiveRecursively(false);
		}	
		
	}
	
	public override void play(Vector3 attackPos)
	{
		timeFlag=0;
		transform.position=attackPos;
		
		ray.direction=-Vector3.up;
		
		ray.origin=transform.position;

		// Adding 10 lets the ray reach below zero height: from y = 5 it tests 15 units, down to y
		// = -10.
		float rayLength=transform.position.y+10;
		
		if(Physics.Raycast(ray,out hitInfo,rayLength,delectLayer))
		{
			Vector3 resultPos=hitInfo.point;
			// The 0.3 lift keeps the marker just above the hit surface.
			resultPos.y+=0.3f;
			transform.position=resultPos;
		}
	}

	/// <summary>
	/// 回收自己
	/// </summary>
	void disableThis()
	{
		thisHintControl.recycle(this);
		gameObject.SetActiveRecursively(false);
	}
}
