/*
 * Creates the tutorial hint panel on demand. Instance loads the UIHintPanel prefab under
 * UIControlLevel when no panel exists, setHintInfo shows the text for a hint type, and setDestroy
 * removes the panel. The static instance is shared by the getter, Awake, OnDestroy and setDestroy.
 */
using UnityEngine;

//新手引导的文字提示面板
public class UIHintPanel : MonoBehaviour {
	
	/// <summary>
	/// Member order indexes hintInfos, so adding or moving a member needs its string at the same
	/// position.
	/// </summary>
	public enum PlayHintType
	{
		RobotWalk,
		RobotRotate,
		FireControl,
		GunFire,
		MissileFire,
		LaserFire,
		DefenseLevel,
		BossLevel,
		SnipeLevel,
		ClickNewWeapon,
		ChooseLaser,
		ChooseThisLaser,
		EquipWeapon,
		TryNewWeapon,
		LetTryUpgradeWeapon,
		TryUpgradeWeapon,
		ClickRobot,
		LetTryUpgradeRobot,
	}
	
	//与PlayHintType一一对应
	private static string[] hintInfos = {
		"Move the joystick to walk your robot.",
		"Slide the screen to turn your robot.",
		"Hold the fire button to attack.",
		"Tap the gun button to fire the gun.",
		"Tap the missile button to launch missiles.",
		"Tap the laser button to fire the laser.",
		"Protect our core robot from the enemies!",
		"A huge boss is coming. Destroy it!",
		"Destroy the target robot before it escapes!",
		"A new weapon is ready. Tap the weapon slot.",
		"Tap the laser tab.",
		"Choose this laser.",
		"Tap EQUIP to arm the new weapon.",
		"Go and try your new weapon!",
		"Upgrade your weapon to make it stronger.",
		"Tap UPGRADE to upgrade the weapon.",
		"Tap here to see the robots.",
		"Upgrade your robot to make it stronger.",
	};
	
	public UILabel hintInfo;
	
	private static UIHintPanel instance;
	
	public static UIHintPanel Instance
	{
		get
		{
			if(null == instance)
			{
				// Needs UIControlLevel.instance to parent the new panel.
				GameObject obj = Instantiate(Resources.Load("Prefabs/UI/UIHintPanel")) as GameObject;
				obj.transform.parent = UIControlLevel.instance.transform;
				obj.transform.localScale = Vector3.one;
				instance = obj.GetComponent<UIHintPanel>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		// Awake runs inside Instantiate, so instance is already set before the getter assigns the
		// same component.
		instance = this;
	}
	
	void OnDestroy()
	{
		// The check leaves a newer panel registered if an older one is destroyed later.
		if(instance == this)
		{
			instance = null;
		}
	}
	
	public static void setDestroy()
	{
		if(null != instance)
		{
			// Destroy takes effect later in the frame, so instance is cleared now; a following
			// Instance call then builds a new panel instead of returning the dying one.
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	public void setHintInfo(PlayHintType playHintType)
	{
		hintInfo.text = hintInfos[(int)playHintType];
	}
}
