/*
 * A pooled homing missile. Once shoot is called, it moves every frame along a path chosen by
 * missileEmitType toward a target Transform, refreshing the aim point while the target stays
 * active. It goes back to its MissileControl after timeAlive seconds or when its trigger touches a
 * layer it may hit, which also plays an explosion. t and tSecond run the first and second legs of
 * each path, and lerpSpeed is reset at each leg so a leg lasts about its length divided by speed.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	[HideInInspector]
	public int weaponDamageType;	//定义的武器的伤害的类型

	[HideInInspector]
	public float weaponDamage;	//定义的武器的伤害

	[HideInInspector]
	public int[] emitterPos;	//生成的位置
	
	private float timeFlag = 0;		//历史花的时间
	MissileControl thisControl;		//弹药的生成于回收的控制管理的脚本
	TrailRenderer trailRenderer;	//游动的光圈
	public Material materialTrailRed;	//红色的光圈
	public Material materialTrailBlue;	//蓝色的光圈
	public Material materialTrailYellow;	//黄色的光圈
	
	Transform lockedGameObject;	//锁定的游戏物体的位置
	Vector3 aimPos;		//进攻的位置

	public float shotStraightTime = 0.2f;	//在贝塞尔曲线开始之前以及直射的时间

	public float speed = 100;	//速度
	public float lerpSpeed = 0.5f;	//插值的速率

	public float normalLerpSpeed = 0.5f;	//平常的插值速率

	Vector3 posA0,frontPosition;	//A0的；前面的位置

	Vector3 startPos;	//开始的位置	

	bool isStartShoot = false;	//是否开始shoot

	float t;	//插值计时变量

	float tSecond;	//第二插值时间变量
	float timeflag = 0;

	public float timeAlive = 5;		//存活的时间
	public float shortDis = 50;		//比较短的距离
	[HideInInspector]
	public MissileEmitType missileEmitType = MissileEmitType.DoubleCurveEmit;	//生成的类型

	private float doubleCurveMiddleHeight = 5;	//双曲线中间位置
	private float doubleCurveMiddleDistanceRatio = 0.3f;	//双曲线之间的距离率
	private float middleDistanceRatio = 0.4f;	//平均的距离率
	private float middleMaxHeightRatio = 0.25f;	//平均的高度的距离率

	private float deviationAngle;	//偏斜的角度
	private float TanDeViationAngle;	//偏斜角度的切
	private float damageDistance = 5;	//造成伤害的距离
	
	private Vector3 centerPos = Vector3.zero;	//中心点的位置
	Vector3 center;		//中心
	Vector3 start,end;	//开始的位置和结束的位置
	Vector3 middlePos;	//中间的位置

	Vector3 oldPos;		//上一个位置
	Vector3 deltaPos;	//当前增量的变化的位置
	float centerHeight;	//中间的高度	

	Transform thisTransform;

	AIControl thisAI;	//AI的行为脚本
	Vector3 originScale;	//原始大小


	void Awake () {
		// The pool is read from the parent here, before MissileControl.shoot reparents the
		// missile, so thisControl keeps pointing at the owning pool while in flight.
		thisControl = transform.parent.GetComponent<MissileControl>();
		thisTransform = transform;
		originScale = transform.localScale;
		trailRenderer = transform.GetComponent<TrailRenderer>();
		trailRenderer.time = 0.5f;
		trailRenderer.enabled = false;
	}

	//设置层级
	public void setLayerMask(NPCType npcType){
		if(npcType == NPCType.AINPC){
			this.gameObject.layer = LayerMask.NameToLayer("AIMissile");
		}else{
			//设置为玩家导弹的层级
			this.gameObject.layer = LayerMask.NameToLayer("PlayerMissile");
		}
	}

	void Update () {
		timeFlag += Time.deltaTime;
		// On expiry the missile returns to its pool, or is destroyed if it has none. The rest of
		// this frame's Update still runs.
		if(timeFlag > timeAlive){
			timeFlag = 0;
			if(null != thisControl){
				trailRenderer.enabled = false;
				thisControl.recycle(this);
				
			}else{
				GameObject.Destroy(this.gameObject);
			}
		}
		
		//子弹前进
		switch(missileEmitType){
		case MissileEmitType.AllEmit:
		case MissileEmitType.IntervalEmit:
		case MissileEmitType.DoubleAllEmit:
			setOtherEmit();
			break;
		case MissileEmitType.ShuntEmit:
			setShuntEmit();
			break;
		case MissileEmitType.StraightEmit:
			setStraightEmit();
			break;
		case MissileEmitType.DoubleCurveEmit:
			setDoubleCurveEmit();
			break;
		}
		
		//设置前面的位置
		if(Time.frameCount%10==0){
			if((this.transform.position - frontPosition).normalized!=Vector3.zero){
				this.transform.forward = (this.transform.position - frontPosition).normalized;
			}
			frontPosition = this.transform.position;
		}
	}
	
	void setOtherEmit(){
		if(isStartShoot){
			if(lockedGameObject != null && lockedGameObject.gameObject.active){
				aimPos = lockedGameObject.position;
			}
			// t reaches 1 after about distance/speed seconds. For example, 200 units at speed 100
			// takes 2 seconds on a quadratic Bezier from startPos to aimPos, bent by posA0.
			t += Time.deltaTime*lerpSpeed;
			this.transform.position = BezierCurve.SecondCurve(t,startPos,aimPos,posA0);
			
			if((this.transform.position - frontPosition).normalized!=Vector3.zero){
				this.transform.forward = (this.transform.position - frontPosition).normalized;
			}
			frontPosition = this.transform.position;
		}
	}

	void setShuntEmit(){
		if(isStartShoot){
			// The first phase is an arc around a centre sunk centerHeight below the midpoint. Each
			// frame it moves the fraction deltaTime*lerpSpeed of the remaining arc toward the
			// target.
			if(t<=0.4f){
				if(lockedGameObject != null && lockedGameObject.gameObject.active){
					aimPos = lockedGameObject.position;
				}
				Vector3 center = (aimPos+thisTransform.position)*0.5f;
	            center -= new Vector3(0.0f, 1.0f, 0.0f) * centerHeight;
	
	            Vector3 start = thisTransform.position - center;
	            Vector3 end   = aimPos - center;
	
	            this.transform.position = Vector3.Slerp(start, end, Time.deltaTime * lerpSpeed);	//插值运动
	            t += Time.deltaTime*lerpSpeed;
	            this.transform.position += center;

				// Near the end of the arc, the current point becomes the start of the second leg
				// and lerpSpeed is recomputed from the distance left.
				if(t>=0.35f){
					startPos = this.transform.position;
					tSecond = 0;
					
					float dis = Vector3.Distance(aimPos,this.transform.position);
					float dur = dis/speed;
					lerpSpeed = 1f/dur;
				}
			}else{
				if(lockedGameObject != null && lockedGameObject.gameObject.active){
					aimPos = lockedGameObject.position;
					// A live target's aim point is raised 5 units, and the Bezier control point is
					// rebuilt every frame from it.
					aimPos.y += 5;
				}
				
				Vector3 posA0 = BezierCurve.getSecondCurveMiddlePos(aimPos,startPos,0.5f,1f,deviationAngle);
				
				tSecond += Time.deltaTime*lerpSpeed;
				this.transform.position = BezierCurve.SecondCurve(tSecond,startPos,aimPos,posA0);
			}
			
			if((this.transform.position - frontPosition).normalized!=Vector3.zero){
				this.transform.forward = (this.transform.position - frontPosition).normalized;
			}
			frontPosition = this.transform.position;
		}
	}

	void setStraightEmit(){
		if(isStartShoot){
			if(t<=1f){
				this.transform.position = Vector3.Lerp(startPos,middlePos,t);
				t += Time.deltaTime*lerpSpeed;
				// From t 0.95, startPos equals middlePos, so the lerp holds the missile at
				// middlePos until t passes 1. The Bezier leg to the target then starts there.
				if(t>=0.95f){
					startPos = middlePos;
					
					float dis = Vector3.Distance(aimPos,this.transform.position);
					float dur = dis/speed;
					lerpSpeed = 1f/dur;
				}
			}else{
				if(lockedGameObject != null && lockedGameObject.gameObject.active){
					aimPos = lockedGameObject.position;
					aimPos.y += 5;
				}

				Vector3 posA0 = BezierCurve.getSecondCurveMiddlePos(aimPos,middlePos,0.1f,1f,deviationAngle);

				tSecond += Time.deltaTime*lerpSpeed;
				this.transform.position = BezierCurve.SecondCurve(tSecond,startPos,aimPos,posA0);
			}

			if((this.transform.position - frontPosition).normalized!=Vector3.zero){
				this.transform.forward = (this.transform.position - frontPosition).normalized;
			}
			frontPosition = this.transform.position;
		}
	}

	void setDoubleCurveEmit(){
		if(isStartShoot){
			if(t<=1f){
				t += Time.deltaTime*lerpSpeed;
				this.transform.position = BezierCurve.SecondCurve(t,startPos,middlePos,posA0);
				// Near the climb's end, the second leg is set up from middlePos: a new lerpSpeed
				// from its length and a new control point toward aimPos.
				if(t>=0.95f){
					startPos = middlePos;

					float dis1 = Vector3.Distance(aimPos,middlePos);
					float dur1 = dis1/speed;
					lerpSpeed = 1f/dur1;

					posA0 = BezierCurve.getSecondCurveMiddlePos(aimPos,middlePos,0.3f,0.8f,deviationAngle);
				}
			}else{
				if(lockedGameObject != null && lockedGameObject.gameObject.active){
					aimPos = lockedGameObject.position;
				}

				tSecond += Time.deltaTime*lerpSpeed;
				this.transform.position = BezierCurve.SecondCurve(tSecond,middlePos,aimPos,posA0);
			}
			
			if((this.transform.position - frontPosition).normalized!=Vector3.zero){
				this.transform.forward = (this.transform.position - frontPosition).normalized;
			}
			frontPosition = this.transform.position;
		}
	}

	//射击
	public void shoot (Transform _lockedGameObject, float _deViationAngle){
		
		// The target must be non-null, since its position is read at once; MissileControl.shoot
		// checks this. startPos is the current transform position, so the caller places the
		// missile first.
		lockedGameObject = _lockedGameObject;
		deviationAngle = _deViationAngle;
		isStartShoot = true;
		startPos = transform.position;
		aimPos = lockedGameObject.position;

		t = 0;
		tSecond = 0;
		timeflag = 0;
		timeFlag = 0;
		float dis = Vector3.Distance(_lockedGameObject.position,transform.position);
		
		Vector3 forwardDir = (aimPos - startPos).normalized;

		switch(missileEmitType){
		case MissileEmitType.AllEmit:
		case MissileEmitType.ShuntEmit:
		case MissileEmitType.IntervalEmit:
		case MissileEmitType.DoubleAllEmit:
			posA0 = BezierCurve.getSecondCurveMiddlePos(aimPos,startPos,0.3f,0.8f,deviationAngle);
			break;
		case MissileEmitType.StraightEmit:
			// cross is the horizontal direction perpendicular to the flight line. The peak is
			// lifted along up, tilted sideways by tan(deviationAngle). For example, a 100-unit
			// shot puts middlePos 40 units ahead and 25 units up at angle 0, or 25 units at 45
			// degrees to the side at angle 45.
			Vector3 cross = new Vector3(forwardDir.z,0,-forwardDir.x);
			middlePos = startPos + dis*middleDistanceRatio*forwardDir;
			middlePos = middlePos + dis*middleMaxHeightRatio*(Vector3.up+Mathf.Tan(deviationAngle*Mathf.Deg2Rad)*cross).normalized;

			dis = Vector3.Distance(middlePos,transform.position);
			break;
		case MissileEmitType.DoubleCurveEmit:

			// The double curve peaks 30% of the way along, at a fixed 5 units from the line, and
			// its first leg's timing uses only the distance to that peak.
			cross = new Vector3(forwardDir.z,0,-forwardDir.x);
			middlePos = startPos + dis*doubleCurveMiddleDistanceRatio* forwardDir;
			middlePos = middlePos + doubleCurveMiddleHeight*(Vector3.up+Mathf.Tan(deviationAngle*Mathf.Deg2Rad)*cross).normalized;
			
			posA0 = BezierCurve.getSecondCurveMiddlePos(middlePos, startPos,0.3f,0.8f,deviationAngle);
			dis = Vector3.Distance(middlePos,startPos);

			break;
		}
		
		float dur = dis/speed;
		lerpSpeed = 1f/dur;

		// centerHeight is used by the shunt arc. For example, a leg of 100 sinks its centre 60
		// units.
		centerHeight = dis*0.6f;

		if(GlobalData.qualityLevel>=Quality.High){
			trailRenderer.enabled = true;
		}

		// Only the player's missiles shake the camera when fired.
		if(!thisControl.isAI){
			GameController.instance.cameraFollow.startShake();
		}

		frontPosition = this.transform.position;
		// recycle disables this script, so it is turned back on here for Update to move the
		// missile.
		this.enabled = true;
	}

	void OnTriggerEnter(Collider other){
		// The Default layer never triggers a hit.
		if(LayerMask.NameToLayer("Default") == other.transform.gameObject.layer){	//碰撞的游戏物体层级为默认
			return;
		}

		if(null != thisControl){
			// AI missiles pass through AI robots, every bullet layer and other AI missiles.
			// Anything else explodes 5 units ahead, returns the missile to the pool, and shakes
			// the camera when it is the player robot.
			if(thisControl.isAI){
				if( other.gameObject.layer != LayerMask.NameToLayer("AIRobot") &&	//碰撞的游戏物体的层级为AI机器人
				   other.gameObject.layer != LayerMask.NameToLayer("AIBullet") &&	//Ai子弹
				   other.gameObject.layer != LayerMask.NameToLayer("PlayerBullet") && //玩家子弹
				   other.gameObject.layer != LayerMask.NameToLayer("AIMissile")){	//AI导弹

					//播放渲染的效果
					isStartShoot = false;
					SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position+transform.forward*5);
					timeFlag = 0;
					thisControl.recycle(this);	//游戏物体回收
					trailRenderer.enabled = false;

					//碰撞的游戏物体的层级为玩家机器人
					if(other.gameObject.layer == LayerMask.NameToLayer("PlayerRobot")){
						GameController.instance.cameraFollow.startShake();
					}
			}
		}else{
			// Player missiles pass through the player robot, bullets and player missiles. Touching
			// an AI robot also sets the UI hit marker.
			if(other.gameObject.layer != LayerMask.NameToLayer("PlayerRobot") &&	//碰撞的游戏物体的层级为玩家的机器人
			   other.gameObject.layer != LayerMask.NameToLayer("PlayerBullet") && //玩家子弹
			   other.gameObject.layer != LayerMask.NameToLayer("AIBullet") &&	//AI子弹
			   other.gameObject.layer != LayerMask.NameToLayer("PlayerMissile")){	//玩家导弹
				
				SingletonDontDestroy<SenceEffectControl>.Instance.missileEffect.play(transform.position+transform.forward*5);
				timeFlag = 0;
				trailRenderer.enabled = false;
				thisControl.recycle(this);

				if(other.gameObject.layer == LayerMask.NameToLayer("AIRobot")){
					UIPlay.instance.isHitAim = true;
					UIPlay.instance.setHasHitPassTimeZero();
				}
			}
		}
		}else{
			GameObject.Destroy(this.gameObject);
		}
	}
}
