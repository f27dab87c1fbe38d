/*
 * Flies a missile at a locked transform in two phases once shoot arms Update: first an arc around
 * a point dropped below the midpoint to the target, then a BezierCurve path from the arc's end to
 * a point 5 units above the target. If the target goes inactive, the missile keeps its last target
 * position. The missile faces its motion since the previous frame.
 */
using UnityEngine;

public class MissileShunt : MonoBehaviour {
	Transform thisControl;
	float speed = 500;	//无人机速度  500
	Transform lockedGameObject;
	float centerHeight = 1;	//中间位置距离地面高度
	float t;
	float tShunt;
	float lerpSpeed =2;	//位移速度
	float deViationAngle;
	bool isStartShoot = false;
	Vector3 aimPos;
	Vector3 startPos;
	Vector3 frontPosition;	//偏移计算用的暂存坐标
	float TanDeviationAngle;	//偏移量
	float distanceToAim;	//每份距离
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isStartShoot) {
			// Arc phase: each frame Slerp covers a deltaTime*lerpSpeed share of the angle between
			// the two offsets from the center, and t counts those shares.
			if (t <= 0.4f) {	//先向上生成
				if (lockedGameObject != null && lockedGameObject.gameObject.active) {
					aimPos = lockedGameObject.position;
				}
				//计算朝向
				Vector3 newCenterPos = (aimPos + transform.position) * 0.5f;
				newCenterPos -= new Vector3 (0, 1, 0) * centerHeight;
				Vector3 from = transform.position - newCenterPos;
				Vector3 to = aimPos - newCenterPos;
				transform.position = Vector3.Slerp(from, to, Time.deltaTime * lerpSpeed);
				t += Time.deltaTime * lerpSpeed;
				transform.position += newCenterPos;
				// From t 0.35 until the phase ends past 0.4, startPos keeps following the missile,
				// and lerpSpeed is reset so the curve phase takes distance/speed seconds.
				if (t >= 0.35f) {
					startPos = transform.position;
					tShunt = 0;
					float dist = Vector3.Distance (aimPos, transform.position);
					float traveltime = dist / speed;
					lerpSpeed = 1/ traveltime;
				}
			}else{
				if (lockedGameObject == null || !lockedGameObject.gameObject.active) {
				}else{
					aimPos = lockedGameObject.position;
					aimPos.y += 5;
				}

				Vector3 midPos =	BezierCurve.getSecondCurveMiddlePos(aimPos , startPos,0.5f,1 , deViationAngle);
				
				tShunt += Time.deltaTime * lerpSpeed;
				transform.position = BezierCurve.SecondCurve(tShunt,startPos,aimPos , midPos);
			}
			//检测是否子弹朝向错误，以修正方向
			if((transform.position-frontPosition).normalized != Vector3.zero){
				transform.forward = (transform.position-frontPosition).normalized;
			}
			frontPosition = transform.position;
		}
	}
	public void shoot(Transform _lockedGameObject , float _deviationAngle){
		t = 0;
		isStartShoot = true;
		lockedGameObject = _lockedGameObject;
		aimPos = _lockedGameObject.position;
		deViationAngle = _deviationAngle;
		TanDeviationAngle = Mathf.Tan(_deviationAngle * Mathf.Deg2Rad);

		// For 250 units at speed 500: travel time 0.5 s, lerpSpeed 2, and the arc center is
		// lowered by 150.
		float dist = Vector3.Distance (_lockedGameObject.position, transform.position);
		float traveltime = dist / speed;
		lerpSpeed = 1/ traveltime;
		centerHeight = dist * 0.6f;
	}

	void countDamage(){
	}
	
	void OnTriggerEnter(Collider other) {
	}
}
