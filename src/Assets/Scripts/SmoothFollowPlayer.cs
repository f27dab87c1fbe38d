/*
 * Drives the main camera. Awake stores the static instance and the hangar pose. Once the follow
 * points are assigned, init or the InitCameraPosition coroutine snaps the camera to the normal
 * follow point. Each LateUpdate eases position and rotation toward the current point and target,
 * then adds a random shake or a fading downward offset while those timers run. setBackMain stops
 * following and restores the hangar pose.
 */
using UnityEngine;
using System.Collections;

// 主相机：关卡里平滑跟随玩家机器人头部的相机点，主界面回到机库的位置
public class SmoothFollowPlayer : MonoBehaviour
{
	public static SmoothFollowPlayer _instance;

	[HideInInspector]
	public Transform cameraNormalPos;						// 正常跟随位置
	[HideInInspector]
	public Transform cameraFlyPos;							// 飞行跟随位置
	[HideInInspector]
	public Transform cameraDir;								// 正常时看向的点
	[HideInInspector]
	public Transform cameraDirToPlayer;						// 飞行时看向的点

	public float standPositionSpeed = 5f;					// 站立时位置跟随速度
	public float walkPositionSpeed = 10f;					// 行走时位置跟随速度
	public float rotationSpeed = 10f;						// 转向跟随速度
	public float shakeTime = 0.3f;							// 震动时间
	public float shakeRange = 0.3f;							// 震动幅度
	public float downShakeTime = 0.3f;						// 落地下沉时间
	public float downShakeRange = 0.5f;						// 落地下沉幅度

	private Transform thisTransform;
	private Transform currentPos;
	private Transform currentDir;
	private float currentPositionSpeed;
	private float shakeTimeFlag = 0;
	private float downShakeTimeFlag = 0;

	// 主界面机库的相机位置
	private Vector3 mainPosition;
	private Quaternion mainRotation;

	void Awake()
	{
		_instance = this;
		thisTransform = transform;
		mainPosition = thisTransform.position;
		mainRotation = thisTransform.rotation;
	}

	// 相机点设置好后调用
	public void init()
	{
		setNormalFollow();
		setCameraPosition();
	}

	// 开始游戏或重来：机器人就位后相机直接放到它身后
	public IEnumerator InitCameraPosition()
	{
		// Defers the snap to the end of the current frame.
		yield return new WaitForEndOfFrame();
		setNormalFollow();
		setCameraPosition();
	}

	void setCameraPosition()
	{
		currentPositionSpeed = standPositionSpeed;
		shakeTimeFlag = 0;
		downShakeTimeFlag = 0;
		// Placing and aiming directly skips the eased approach from wherever the camera was.
		thisTransform.position = currentPos.position;
		thisTransform.LookAt(currentDir.position);
	}

	void LateUpdate()
	{
		// The factor is speed*deltaTime: at speed 5 and 60 fps, each frame closes about 8% of the
		// gap. A factor above 1 is clamped, so the camera snaps.
		thisTransform.position = Vector3.Lerp(thisTransform.position, currentPos.position, currentPositionSpeed * Time.deltaTime);
		Quaternion wantedRotation = Quaternion.LookRotation(currentDir.position - thisTransform.position);
		thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, wantedRotation, rotationSpeed * Time.deltaTime);

		if (shakeTimeFlag > 0)
		{
			shakeTimeFlag -= Time.deltaTime;
			thisTransform.position += Random.insideUnitSphere * shakeRange;
		}

		if (downShakeTimeFlag > 0)
		{
			downShakeTimeFlag -= Time.deltaTime;
			// The offset shrinks linearly with time left: with half of a 0.3 s timer remaining and
			// range 0.5, the camera drops 0.25.
			thisTransform.position += Vector3.down * downShakeRange * (downShakeTimeFlag / downShakeTime);
		}
	}

	public void setNormalFollow()
	{
		currentPos = cameraNormalPos;
		currentDir = cameraDir;
	}

	public void setFlyFollow()
	{
		currentPos = cameraFlyPos;
		currentDir = cameraDirToPlayer;
	}

	public void setStandToWalk()
	{
		currentPositionSpeed = walkPositionSpeed;
	}

	public void setWalkToStand()
	{
		currentPositionSpeed = standPositionSpeed;
	}

	// 被导弹击中
	public void startShake()
	{
		shakeTimeFlag = shakeTime;
	}

	// 落地
	public void startDownShake()
	{
		downShakeTimeFlag = downShakeTime;
	}

	// 回到主界面：不再跟随，相机放回机库
	public void setBackMain()
	{
		// Disabling the component stops LateUpdate, so nothing pulls the camera back toward the
		// robot.
		enabled = false;
		thisTransform.position = mainPosition;
		thisTransform.rotation = mainRotation;
	}
}
