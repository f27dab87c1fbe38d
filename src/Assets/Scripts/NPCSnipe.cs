/*
 * An NPC that walks the waypoint path `SenceControl` selects in `init`, using a NavMeshAgent,
 * while a rigidbody force holds it at the height recorded on ground contact. Each frame it
 * regenerates shield, advances to the next waypoint once within 5 units horizontally, and updates
 * how much path it has covered. It crosses off-mesh links with an arc coroutine. Reaching the last
 * waypoint marks it as disappeared and runs the same death path as being killed. Damage comes from
 * triggers on the player bullet, laser and missile layers, and is split between shield and blood
 * as in `countDamage`.
 */
using UnityEngine;
using System.Collections;

public class NPCSnipe : NPCControl {
	[HideInInspector]
	public int m_aiID;
	private AIStruct m_aiSnipe;
	public Renderer body;
	public Transform center;
	public Transform damagePoint;
	[HideInInspector]
	public Vector3 originPosition;
	[HideInInspector]
	public Vector3 originEulerAngles;
	[HideInInspector]
	public float originHeight;


	private float walkSpeed;

	[HideInInspector]
	public float maxBloodNum;
	[HideInInspector]
	public float maxShieldNum;

	[HideInInspector]
	public float currentBloodNum;
	[HideInInspector]
	public float currentShieldNum;

	private float shieldBackSpeed;

	private float bloodBase;

	private NavMeshAgent agent;

	private Vector3 aimPosition;
	private Vector3 oldAimPosition;

	private Vector3 targetVelocity=Vector3.zero;
	private Vector3 deltaVelocity=Vector3.zero;
	
	private float robotMass=100f;
	private float robotJumpSpeed=10f;

	[HideInInspector]
	public float distanceToPlayer;

	private bool isOverReduceSpeed=true;
	private float reduceSpeedTime=2f;

	private int currentAimIndex;

	public bool hasDisappear;

	private Vector3 linkStart;
	private Vector3 linkEnd;
	private bool isOffMeshing;

	public Transform cameraPosition;

	[HideInInspector]
	public float snipePathLength;
	[HideInInspector]
	public float currentWalkPathLength;
	private float currentSnipePathLength;

	private float k;
	private float distance;
	private float halfHeight;
	private Vector2 viewSize;
	private float aspect=1f;

	void Awake()
	{
		agent=transform.GetComponent<NavMeshAgent>();

		// Exposes `damagePoint` through the inherited `npcDamagePoint` field.
		npcDamagePoint=damagePoint;

		float fovWHalf = Camera.mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad; 
		aspect=Camera.mainCamera.aspect;
		k = Mathf.Tan(fovWHalf);

		// `FixedUpdate` multiplies its corrective acceleration by this same `robotMass`.
		GetComponent<Rigidbody>().mass=robotMass;
	}

	public void init()
	{
		hasDeath=false;
		// Spawns at height 10. The first contact with the Ground layer then records the hover
		// height in `originHeight`.
		originPosition.y=10f;
		transform.position=originPosition;
		transform.eulerAngles=originEulerAngles;
		

		m_aiSnipe=AIData.getAIData(m_aiID);
		// Must run before the path is read, because it selects `currentSnipePathPoints`, and index
		// 0 is read at once.
		SenceControl.Instance.setCurrentSnipePath(m_aiSnipe.eludeRatio);

		walkSpeed=m_aiSnipe.walkSpeed;

		maxBloodNum=m_aiSnipe.bloodNum;
		maxShieldNum=m_aiSnipe.shieldNum;

		shieldBackSpeed=m_aiSnipe.shieldBackSpeed;

		bloodBase=m_aiSnipe.bloodBase;
		currentBloodNum=maxBloodNum;
		currentShieldNum=maxShieldNum;

		currentAimIndex=0;
		aimPosition=SenceControl.Instance.currentSnipePathPoints[currentAimIndex].transform.position;

		agent.enabled=true;
		agent.speed=walkSpeed;
		agent.acceleration=walkSpeed;

		// Total path length measured in the horizontal plane only. Example: points at xz (0,0),
		// (3,4), (3,10) give 5 + 6 = 11. The Vector2 points widen to Vector3 with z = 0, so the
		// distance stays two-dimensional.
		snipePathLength=0f;
		int pointCount=SenceControl.Instance.currentSnipePathPoints.Length;
		float lengthNum=0f;
		Vector2 fromPoint;
		Vector2 toPoint;
		Vector3 position=SenceControl.Instance.currentSnipePathPoints[0].transform.position;
		fromPoint=new Vector2(position.x,position.z);
		for(int i=1;i<pointCount;i++)
		{
			position=SenceControl.Instance.currentSnipePathPoints[i].transform.position;
			toPoint=new Vector2(position.x,position.z);
			lengthNum=Vector3.Distance(fromPoint,toPoint);
			snipePathLength+=lengthNum;
			fromPoint=toPoint;
		}


		// The walk animation speeds up with walk speed: speed 10 plays at 1.5×.
		animation["Zou"].speed=walkSpeed*0.05f+1f;
		animation.Play("Zou");

		// Low quality uses the agent's cheaper obstacle avoidance.
		if(GlobalData.qualityLevel==Quality.Low)
		{
			agent.obstacleAvoidanceType=ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		}
	}

	private void reset()
	{
		
	}

	/// <summary>
	/// A percent slow that does not stack: 30 turns speed 10 into 7. While a slow is active,
	/// further calls are ignored.
	/// </summary>
	public void setRecudeAISpeedFromLaser(float recudeAISpeedFromLaserRatioNum)
	{
		if(!isOverReduceSpeed)
		{
			return;
		}

		isOverReduceSpeed=false;
		walkSpeed=walkSpeed*(1f-recudeAISpeedFromLaserRatioNum*0.01f);
		agent.speed=walkSpeed;

		StartCoroutine(backOriginSpeed(reduceSpeedTime));
	}
	
	/// <summary>
	/// After the wait, restores the base speed from the AI data rather than undoing the percentage,
	/// then allows a new slow.
	/// </summary>
	private IEnumerator backOriginSpeed(float waitSeconds=0)
	{
		yield return new WaitForSeconds(waitSeconds);
		
		walkSpeed=m_aiSnipe.walkSpeed;
		agent.speed=walkSpeed;
		isOverReduceSpeed=true;
	}

	/// <summary>
	/// Disabling the component also stops regeneration and path following in `Update`.
	/// </summary>
	public void setPause(){
		agent.Stop();
		enabled=false;
	}
	
	public void setContinue(){
		agent.Resume();
	}
	
	/// <summary>
	/// Shield regenerates at `shieldBackSpeed` per second, capped at the maximum.
	/// </summary>
	private void setSnipeHealthy()
	{
		currentShieldNum+=shieldBackSpeed*Time.deltaTime;
		
		if(currentShieldNum>maxShieldNum)
		{
			currentShieldNum=maxShieldNum;
		}
	}

	void Update () {
		// Once the level is complete or the player robot is dead, the agent and this component
		// shut off for good.
		if(GameController.instance.isSetComplete ||(RobotControl.instance && RobotControl.instance.hasDeath))
		{
			agent.enabled=false;
			enabled=false;
			return;
		}

		// Order matters: the waypoint step may advance `currentAimIndex` before path length and
		// destination are computed.
		setSnipeHealthy();
		
		getDistanceToPlayer();

		moveToAimObject();

		getWalkPathLength();


		// `isOffMeshing` keeps a second jump coroutine from starting while one is crossing a link.
		if(!isOffMeshing && agent.isOnOffMeshLink)
		{
			UnityEngine.OffMeshLinkData data=agent.currentOffMeshLinkData;
			
			float distanceToStart=(transform.position-data.startPos).magnitude;
			float distanceToEnd=(transform.position-data.endPos).magnitude;
			
			// Whichever link end is nearer becomes the start, so the jump always leaves from the
			// side the NPC is on.
			if(distanceToStart<distanceToEnd)
			{
				linkStart=data.startPos;
				linkEnd=data.endPos;
			}
			else
			{
				linkStart=data.endPos;
				linkEnd=data.startPos;
			}
			
			Vector3 dir=linkEnd-linkStart;
			dir.y=0;
			dir.Normalize();
			
			StartCoroutine(robotJump());
		}
		else
		{
			// Re-paths only when the target waypoint changes. On the first frame, `oldAimPosition`
			// is zero, so any non-zero target sets the destination.
			if(oldAimPosition!=aimPosition)
			{
				oldAimPosition=aimPosition;
				agent.SetDestination(aimPosition);
			}
		}
	}
	
	void FixedUpdate() {
		// Target vertical velocity is proportional to the height error, pulling y toward
		// `originHeight`.
		targetVelocity=Vector3.up*(originHeight-transform.position.y);
		deltaVelocity =targetVelocity - GetComponent<Rigidbody>().velocity;
		// Acceleration mode ignores mass, so the factor of 100 is pure gain. Example: 1 unit below
		// the target at rest, one 0.02-second step adds 2 to vertical velocity.
		GetComponent<Rigidbody>().AddForce(deltaVelocity * robotMass,ForceMode.Acceleration);
	}

	private void moveToAimObject()
	{
		Vector2 aimPoint=new Vector2(SenceControl.Instance.currentSnipePathPoints[currentAimIndex].transform.position.x,SenceControl.Instance.currentSnipePathPoints[currentAimIndex].transform.position.z);
		Vector2 thisPoint=new Vector2(transform.position.x,transform.position.z);
		float distance=Vector2.Distance(aimPoint,thisPoint);
		// Arrival means being within 5 units horizontally; height is ignored.
		if(distance<5f)
		{
			// Reaching the first point resets completed length. Each later point adds the straight
			// xz length of the segment just finished.
			if(currentAimIndex==0)
			{
				currentSnipePathLength=0f;
			}
			else
			{
				
				float lengthNum=0f;
				Vector2 fromPoint;
				Vector2 toPoint;
				Vector3 position=SenceControl.Instance.currentSnipePathPoints[currentAimIndex-1].transform.position;
				fromPoint=new Vector2(position.x,position.z);
				position=SenceControl.Instance.currentSnipePathPoints[currentAimIndex].transform.position;
				toPoint=new Vector2(position.x,position.z);
				lengthNum=Vector3.Distance(fromPoint,toPoint);
				currentSnipePathLength+=lengthNum;
			}

			// Clears rigidbody drift at each waypoint so leftover velocity does not carry into the
			// next leg.
			GetComponent<Rigidbody>().velocity=Vector3.zero;
			currentAimIndex++;
			// Passing the last point ends the run through `setDisappear`.
			if(currentAimIndex>=SenceControl.Instance.currentSnipePathPoints.Length)
			{
				setDisappear();
			}
			else
			{
				aimPosition=SenceControl.Instance.currentSnipePathPoints[currentAimIndex].transform.position;
			}
		}
	}

	
	private void getDistanceToPlayer()
	{
		distanceToPlayer=Vector3.Distance(transform.position,RobotControl.instance.transform.position);
	}

	private void setDeath()
	{
		if(hasDeath)
		{
			return;
		}

		hasDeath=true;

		agent.enabled=false;
		enabled=false;

		// Unlike `NPCDefense`, deactivation is immediate, and `GameController` is told right
		// after.
		gameObject.SetActiveRecursively(false);

		GameController.instance.SuccessOrLose();
	}

	/// <summary>
	/// Moves the transform along an upward arc, bypassing the agent, then hands the link back to
	/// the agent.
	/// </summary>
	private IEnumerator robotJump()
	{
		agent.Stop();
		float timeJump=0f;
		isOffMeshing=true;
		
		float distance=Vector3.Distance(linkStart,linkEnd);
		// Duration is link length over jump speed: 20 units at speed 10 takes 2 seconds, advancing
		// t by 0.5 per second.
		float liveTime=distance/robotJumpSpeed;
		float lerpSpeed=1f/liveTime;
		
		do
		{
			// Slerping offsets from a point 50 units below the midpoint sweeps their direction and
			// length. Adding that point back traces a raised curve from start to end.
			Vector3 center=(linkStart+linkEnd)*0.5f;
			center -=Vector3.up*50f;
			
			Vector3 start = linkStart -center;
			Vector3 end = linkEnd -center;
			
			transform.position=Vector3.Slerp(start,end,timeJump);
			transform.position +=center;
			
			timeJump +=Time.deltaTime*lerpSpeed;
			
			yield return new WaitForSeconds(0);
		}while(timeJump<=1f);
		// The agent may have been disabled during the jump by death or game end. Only an enabled
		// agent finishes the link and resumes toward the current waypoint.
		if(agent.enabled)
		{
			agent.CompleteOffMeshLink();
			agent.Resume();
			agent.SetDestination(aimPosition);
		}
		isOffMeshing=false;
		
		yield return null;
	}

	private void setDisappear()
	{
		hasDisappear=true;

		setDeath();

	}

	public override Vector2 getThisAiScreenViewPos()
	{
		Vector3 tempPos=Camera.mainCamera.WorldToViewportPoint(center.position);	
		return new Vector2(tempPos.x,tempPos.y);
	}

	public override Vector2 getThisAiScreenPos()
	{
		Vector3 tempPos=Camera.mainCamera.WorldToViewportPoint(center.position);

		if(tempPos.z<0f)
		{
			tempPos.x=1f-tempPos.x;
			tempPos.y=1f-tempPos.y;
			if(tempPos.y>0f)
			{
				tempPos.y=-tempPos.y;
			}
		}
		
		return new Vector2(tempPos.x,tempPos.y);
	}

	/// <summary>
	/// Progress is completed segment length plus the straight xz distance from the last reached
	/// point. Example: 11 completed and 2 past the point gives 13, comparable with
	/// `snipePathLength`.
	/// </summary>
	public void getWalkPathLength()
	{
		if(currentAimIndex==0)
		{
			currentWalkPathLength=0f;
		}
		else
		{
			
			float lengthNum=0f;
			Vector2 fromPoint;
			Vector2 toPoint;
			Vector3 position=SenceControl.Instance.currentSnipePathPoints[currentAimIndex-1].transform.position;
			fromPoint=new Vector2(position.x,position.z);
			position=transform.position;
			toPoint=new Vector2(position.x,position.z);
			lengthNum=Vector2.Distance(fromPoint,toPoint);

			currentWalkPathLength=currentSnipePathLength+lengthNum;
		}
	}

	/// <summary>
	/// Same projection as `NPCDefense`, using `body` bounds only.
	/// </summary>
	public override Vector2 getThisAiWidthAndHeight()
	{
		distance=200f;
		distance=Mathf.Abs(Camera.main.transform.InverseTransformPoint(transform.position).z);
		halfHeight=k * distance;
		viewSize=new Vector2(halfHeight* 2 * aspect, halfHeight * 2);

		float width=body.bounds.size.x;
		float height=body.bounds.size.y;

		float widthShow=Screen.width/viewSize.x*width;
		float heightShow=Screen.height/viewSize.y*height;

		return new Vector2(widthShow,heightShow);
	}

	public void enterGroundLava()
	{
		
	}
	
	public void exitGroundLava()
	{
		
	}
	
	
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer==LayerMask.NameToLayer("Ground"))
		{
			// Each ground contact resets the hover height `FixedUpdate` holds.
			originHeight=transform.position.y;
		}
		
		if(LayerMask.NameToLayer("PlayerRobot")==collision.gameObject.layer)
		{
			
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.layer==LayerMask.NameToLayer("Ground"))
		{
			
		}
		
		if(collision.gameObject.layer==LayerMask.NameToLayer("Wall"))
		{
			
		}
	}
	
	/// <summary>
	/// Same shield-then-blood split as `NPCDefense`, except the blood cut comes from the AI data's
	/// `bloodBase`.
	/// </summary>
	public void countDamage(float weaponDamage,int weaponDamageType)
	{
		if(weaponDamageType!=1 && weaponDamageType!=2)
		{
			return;
		}
		
		float shieldDamage;
		float bloodDamage;
	
		if(weaponDamageType==1)
		{
			shieldDamage=weaponDamage*0.8f;
			bloodDamage=weaponDamage*(1f-bloodBase*0.01f);
		}
		else
		{
			shieldDamage=weaponDamage;
			bloodDamage=weaponDamage*(1f-bloodBase*0.01f)*0.8f;
		}
		
		if(currentShieldNum>=shieldDamage)
		{
			currentShieldNum-=shieldDamage;
		}
		else if(currentShieldNum<shieldDamage && currentShieldNum>0)
		{
			
			if(weaponDamageType==1)
			{
				bloodDamage=(shieldDamage-currentShieldNum)*1.25f*(1f-bloodBase*0.01f);
			}
			else
			{	
				bloodDamage=(shieldDamage-currentShieldNum)*(1f-bloodBase*0.01f)*0.8f;
			}

			if(currentBloodNum>=bloodDamage)
			{
				currentBloodNum-=bloodDamage;
			}
			else
			{
				currentBloodNum=0;
				
				setDeath();
			}
			currentShieldNum=0;
		}
		else if(currentBloodNum>=bloodDamage)
		{
			currentBloodNum-=bloodDamage;
		}
		else
		{
			currentBloodNum=0;
			
			setDeath();
		}
	}

	void OnTriggerEnter(Collider other) {
		if(LayerMask.NameToLayer("PlayerBullet")==other.gameObject.layer)
		{
			Bullet thisBullet = other.transform.GetComponent<Bullet>();
			
			countDamage(thisBullet.weaponDamage,thisBullet.weaponDamageType);
		}
		else if(LayerMask.NameToLayer("PlayerLaser")==other.gameObject.layer)
		{
			Laser thisLaser = other.transform.GetComponent<Laser>();
			
			// Laser hits count 5% of their damage.
			countDamage(thisLaser.weaponDamage*0.05f,thisLaser.weaponDamageType);
		}
		else if(LayerMask.NameToLayer("PlayerMissile")==other.gameObject.layer)
		{
			Missile thisMissile = other.transform.GetComponent<Missile>();
			
			countDamage(thisMissile.weaponDamage,thisMissile.weaponDamageType);
		}
	}
}
