/*
 * A stationary defended unit whose `Update` only refreshes its distance to the player robot. It
 * also reports its viewport position and on-screen pixel size from `center`, `body` and `leg`, and
 * takes hits through triggers on the AI bullet, laser and missile layers. Set `originPosition`,
 * `originEulerAngles` and `m_aiID` before calling `init`, which loads its stats from `AIData`.
 * Every hit goes through `countDamage`, which drains the shield before blood. At zero blood,
 * `setDeath` deactivates the object two seconds later and asks `GameController` to evaluate the
 * outcome.
 */
using UnityEngine;
using System.Collections;

public class NPCDefense : MonoBehaviour {
	public AIStruct m_aiDefense;
	public int m_aiID;

    [HideInInspector]
	public Vector3 originPosition;
	[HideInInspector]
	public Vector3 originEulerAngles;

	private Camera mainCamera;
	[HideInInspector]
	public Transform thisTransform;

	public Renderer body;
	public Renderer leg;
	public Transform center;
	public Transform damagePoint;


	public Transform cameraPosition;

	[HideInInspector]
	public bool hasDeath;
	
	[HideInInspector]
	public bool isVisible;
	
	[HideInInspector]
	public float distanceToPlayer;
	/// <summary>
	/// Tangent of half the vertical field of view, cached in `Awake` for the size calculation in
	/// `getThisAiWidthAndHeight`.
	/// </summary>
	private float k;
	private float distance;
	private float halfHeight;
	private Vector2 viewSize;
	private float m_guardBooldNum;

	[HideInInspector]
	public float maxBloodNum=500f;
	/// <summary>
	/// Percent cut applied to all blood damage. At 20, with `m_guardBooldNum` at its default 0,
	/// blood takes 80% of the base amount.
	/// </summary>
	private float bloodBase=20f;

	[HideInInspector]
	public float maxShieldNum=300f;
	private float shieldBackSpeed=5f;
	[HideInInspector]
	public float currentBloodNum=500f;
	[HideInInspector]
	public float currentShieldNum=300f;
	private float aspect=1f;
	/// <summary>
	/// Caches the main camera's FOV and aspect once, so later camera changes do not reach the size
	/// calculation.
	/// </summary>
	void Awake () {
		thisTransform=transform;
		mainCamera=Camera.main;
		float fovWHalf = mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad; 
		aspect=mainCamera.aspect;
		k = Mathf.Tan(fovWHalf);
		
		hasDeath=false;
	}

	/// <summary>
	/// Re-reads max blood and shield for `m_aiID` and refills both.
	/// </summary>
	public void init()
	{
		transform.position=originPosition;
		transform.eulerAngles=originEulerAngles;

		m_aiDefense=AIData.getAIData(m_aiID);
		maxBloodNum=m_aiDefense.bloodNum;
		maxShieldNum=m_aiDefense.shieldNum;
		currentBloodNum=maxBloodNum;
		currentShieldNum=maxShieldNum;
	}

	public void setPause(){
		enabled=false;
	}
	
	public void setContinue(){
		
	}
	

	/// <summary>
	/// Refills to the current maxima without re-reading `AIData`, so any increase from
	/// `setAddNPCDefenseBlood` is kept.
	/// </summary>
	public void reset()
	{
		transform.position=originPosition;
		hasDeath=false;
		
		currentBloodNum=maxBloodNum;
		currentShieldNum=maxShieldNum;
		
		
	}

	public void setAddNPCDefenseBlood(float addBloodRatioNum)
	{
		// Percent increase that compounds on repeated calls: 500 with 20 gives 600, and a second
		// call gives 720.
		maxBloodNum=maxBloodNum*(1f+addBloodRatioNum*0.01f);
		currentBloodNum=maxBloodNum;
	}
	
	void Update()
	{
		getDistanceToPlayer();
	}

	public void getDistanceToPlayer()
	{
		distanceToPlayer=Vector3.Distance(RobotControl.instance.transform.position,transform.position);
	}
	
	public Vector2 getThisAiScreenViewPos()
	{
		Vector3 tempPos=Camera.mainCamera.WorldToViewportPoint(center.position);	
		return new Vector2(tempPos.x,tempPos.y);
	}

	/// <summary>
	/// Viewport coordinates mirror when the point is behind the camera (z &lt; 0). Flipping x and y
	/// undoes that, and y is then forced to be non-positive. Example: behind at (0.3, 0.6) becomes
	/// (0.7, -0.4).
	/// </summary>
	public Vector2 getThisAiScreenPos()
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
	
	public Vector2 getThisAiWidthAndHeight()
	{
		distance=200f;
		distance=Mathf.Abs(Camera.main.transform.InverseTransformPoint(transform.position).z);
		// The visible height at this depth is 2·tan(fov/2)·depth. Example: fov 60° and depth 10
		// give about 11.5 units, so a 720-pixel-high screen maps about 62 pixels to each unit.
		halfHeight=k * distance;
		viewSize=new Vector2(halfHeight* 2 * aspect, halfHeight * 2);

		float width=body.bounds.size.x;
		float height=body.bounds.size.y;
		if(leg)
		{
			height+=leg.bounds.size.y;
		}

		// Converts the world-space bounds (an axis-aligned box) to pixels using pixels per visible
		// unit.
		float widthShow=Screen.width/viewSize.x*width;
		float heightShow=Screen.height/viewSize.y*height;

		return new Vector2(widthShow,heightShow);
	}

	/// <summary>
	/// The `hasDeath` guard keeps later hits from starting a second coroutine. `countDamage` itself
	/// still runs on those hits.
	/// </summary>
	private void setDeath()
	{
		if(hasDeath)
		{
			return;
		}

		hasDeath=true;
		StartCoroutine(disableThisComponent());
	}

	/// <summary>
	/// Deactivation waits two seconds after death, then `GameController` is notified.
	/// </summary>
	private IEnumerator disableThisComponent()
	{
		yield return new WaitForSeconds(2f);

		gameObject.SetActiveRecursively(false);

		GameController.instance.SuccessOrLose();
	}

	public void enterGroundLava()
	{
		
	}
	
	public void exitGroundLava()
	{
		
	}
	
	
	/// <summary>
	/// Only types 1 and 2 do anything. Type 1 hits shield at 80%; type 2 hits blood at an extra
	/// 80%. Example, type 1 with 100 damage and a 20% cut: shield takes 80, or blood takes 80 once
	/// the shield is at zero.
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
			bloodDamage=weaponDamage*(1f-(bloodBase+m_guardBooldNum)*0.01f);
		}
		else
		{
			shieldDamage=weaponDamage;
			bloodDamage=weaponDamage*(1f-(bloodBase+m_guardBooldNum)*0.01f)*0.8f;
		}
		
		// A full shield absorbs the whole hit, and blood is untouched.
		if(currentShieldNum>=shieldDamage)
		{
			currentShieldNum-=shieldDamage;
		}
		else if(currentShieldNum<shieldDamage && currentShieldNum>0)
		{
			
			// Only the overflow past the shield reaches blood, scaled back to raw damage first.
			// Example, type 1 with 100 damage and 30 shield: 80 − 30 = 50, times 1.25 is 62.5, and
			// with a 20% cut blood loses 50.
			if(weaponDamageType==1)
			{
				bloodDamage=(shieldDamage-currentShieldNum)*1.25f*(1f-(bloodBase+m_guardBooldNum)*0.01f);
			}
			else
			{
				bloodDamage=(shieldDamage-currentShieldNum)*(1f-(bloodBase+m_guardBooldNum)*0.01f)*0.8f;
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
			// The shield is already empty, so the full blood damage applies.
			currentBloodNum-=bloodDamage;
		}
		else
		{
			currentBloodNum=0;
			
			setDeath();
		}
	}


	/// <summary>
	/// Each trigger entry applies one hit, based on the other collider's layer. The matching weapon
	/// component is assumed to be on it.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==LayerMask.NameToLayer("AIBullet"))
		{
			Bullet thisBullet = other.transform.GetComponent<Bullet>();
			
			countDamage(thisBullet.weaponDamage,thisBullet.weaponDamageType);
		}
		else if(other.gameObject.layer==LayerMask.NameToLayer("AILaser"))
		{
			Laser thisLaser = other.transform.GetComponent<Laser>();
			
			// Laser hits count 5% of their damage, so 200 laser damage becomes 10.
			countDamage(thisLaser.weaponDamage*0.05f,thisLaser.weaponDamageType);
		}
		else if(other.gameObject.layer==LayerMask.NameToLayer("AIMissile"))
		{
			Missile thisMissile = other.transform.GetComponent<Missile>();
			
			countDamage(thisMissile.weaponDamage,thisMissile.weaponDamageType);
		}
	}
}
