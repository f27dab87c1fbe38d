/*
 * Evaluates a quadratic Bezier curve and builds its control point for missile arcs.
 */
using UnityEngine;

//二次贝塞尔曲线，导弹飞行的轨迹
public static class BezierCurve {

	//曲线上t(0到1)处的点，control为控制点
	public static Vector3 SecondCurve(float t, Vector3 start, Vector3 end, Vector3 control){
		// t 0 gives start, t 1 gives end, and t 0.5 gives 0.25·start + 0.5·control + 0.25·end.
		return (1f-t)*(1f-t)*start + 2f*t*(1f-t)*control + t*t*end;
	}

	//控制点：从起点向终点走distanceRatio倍的距离，再向上抬heightRatio倍的距离，并按偏斜角度偏向侧面
	public static Vector3 getSecondCurveMiddlePos(Vector3 end, Vector3 start, float distanceRatio, float heightRatio, float deviationAngle){
		float dis = Vector3.Distance(start,end);
		Vector3 forwardDir = (end - start).normalized;
		// This is forward turned 90° about the vertical axis. Its length is 1 only when forward
		// has no vertical part.
		Vector3 cross = new Vector3(forwardDir.z,0,-forwardDir.x);	//水平的侧面方向

		Vector3 middlePos = start + dis*distanceRatio*forwardDir;
		// Angle 0 lifts straight up; 45° tilts the lift direction halfway toward the side.
		middlePos = middlePos + dis*heightRatio*(Vector3.up+Mathf.Tan(deviationAngle*Mathf.Deg2Rad)*cross).normalized;
		return middlePos;
	}
}
