/*
 * Loads prefabs by path from Resources and returns a new instance of each. The prefabs cover main
 * and in-game UI panels, weapon buttons, player and display robots, AI and NPC models, weapon
 * models and emitters. The class keeps no reference to what it creates, so the caller places and
 * destroys each object. Only the full-screen ad backdrop is parented and positioned here.
 */
using UnityEngine;

/// <summary>
/// Instantiate here is the UnityEngine.Object method inherited through the MonoBehaviour base.
/// </summary>
public class NewGameObject : SingletonDontDestroy<NewGameObject> {

	//界面
	public GameObject createUIMain()
	{
		// Resources paths are relative to a Resources folder and omit the file extension. If no
		// asset is found, Load returns null and Instantiate throws.
		return Instantiate(Resources.Load("Prefabs/UI/UIMain")) as GameObject;
	}

	public GameObject createUIChangeLevel()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIChangeLevel")) as GameObject;
	}

	public GameObject createUIRobotHouse()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIRobotHouse")) as GameObject;
	}

	public GameObject createUIRobotShow()
	{
		// The method name lacks the s that the loaded prefab name UIRobotsShow has.
		return Instantiate(Resources.Load("Prefabs/UI/UIRobotsShow")) as GameObject;
	}

	public GameObject createUIWeaponsShow()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIWeaponsShow")) as GameObject;
	}

	public GameObject createUISpecialEquipsShow()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UISpecialEquipsShow")) as GameObject;
	}

	public GameObject createUISpecialEquipUpgrade()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UISpecialEquipUpgrade")) as GameObject;
	}

	public GameObject createUIWeaponUpgrade()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIWeaponUpgrade")) as GameObject;
	}

	public GameObject createUILevelStart()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UILevelStart")) as GameObject;
	}

	public GameObject createUILevelChapter()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UILevelChapter")) as GameObject;
	}

	public GameObject createUIShop()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIShop")) as GameObject;
	}

	public GameObject createUIPurchaseGold()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPurchaseGold")) as GameObject;
	}

	public GameObject createUISetting()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UISetting")) as GameObject;
	}

	public GameObject createUIChapterReward()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIChapterReward")) as GameObject;
	}

	public GameObject createUIEveryDayTask()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIEveryDayTask")) as GameObject;
	}

	public GameObject createUISevenDayLoad()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UISevenDayLoad")) as GameObject;
	}

	public GameObject createUISalesPromotion()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UISalesPromotion")) as GameObject;
	}

	public GameObject createUIRobotUpgrade()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIRobotUpgrade")) as GameObject;
	}

	public GameObject createUILoading()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UILoading")) as GameObject;
	}

	public GameObject createUIPromptInfo()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPromptInfo")) as GameObject;
	}

	public GameObject createUIExit()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIExit")) as GameObject;
	}

	public GameObject createUIRate()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIRate")) as GameObject;
	}

	public GameObject createUICredits()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UICredits")) as GameObject;
	}

	public GameObject createUISalePush()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UISalePush")) as GameObject;
	}

	public GameObject createUIPlayerInfo()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPlayerInfo")) as GameObject;
	}

	public GameObject createUIHandHint()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIHandHint")) as GameObject;
	}

	//插屏广告的半透明背景,直接挂在UI根节点下
	public GameObject createUIShowFullScreenSmall()
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/UI/UIShowFullScreenSmall")) as GameObject;
		// Assigning parent this way keeps the world position and scale, so the local values are
		// reset afterwards. That puts the backdrop at the UI root's origin at unit scale.
		obj.transform.parent = UIControlLevel.instance.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	//游戏中的界面
	public GameObject createUIPlay()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPlay")) as GameObject;
	}

	public GameObject createUIPlayPause()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPlayPause")) as GameObject;
	}

	public GameObject createUIPlayFail()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPlayFail")) as GameObject;
	}

	public GameObject createUIPlaySuccess()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIPlaySuccess")) as GameObject;
	}

	public GameObject createUIBtnWeaponBullet()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIBtnWeaponBullet")) as GameObject;
	}

	public GameObject createUIBtnWeaponLaser()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIBtnWeaponLaser")) as GameObject;
	}

	public GameObject createUIBtnWeaponMissile()
	{
		return Instantiate(Resources.Load("Prefabs/UI/UIBtnWeaponMissile")) as GameObject;
	}

	//机器人
	public GameObject createPlayerRobot(int groupID)
	{
		// groupID is appended to the prefab name: groupID 2 loads Prefabs/Robot/PlayerRobot2.
		return Instantiate(Resources.Load("Prefabs/Robot/PlayerRobot" + groupID)) as GameObject;
	}

	public GameObject createPlayerShowRobot(int groupID)
	{
		// groupID isn't used; every call loads the same ShowRobot prefab.
		return Instantiate(Resources.Load("Prefabs/Robot/ShowRobot")) as GameObject;
	}

	//AI和NPC,编号为AIData中的模型路径
	public GameObject createAIRobots(int index)
	{
		// The index is appended to the name: index 3 loads AIRobot3. The NPC methods below follow
		// the same scheme.
		return Instantiate(Resources.Load("Prefabs/AI/AIRobot" + index)) as GameObject;
	}

	public GameObject createFlyNPC(int index)
	{
		return Instantiate(Resources.Load("Prefabs/AI/FlyNPC" + index)) as GameObject;
	}

	public GameObject createNPCDefense(int index)
	{
		return Instantiate(Resources.Load("Prefabs/AI/NPCDefense" + index)) as GameObject;
	}

	public GameObject createNPCBoss(int index)
	{
		return Instantiate(Resources.Load("Prefabs/AI/NPCBoss" + index)) as GameObject;
	}

	public GameObject createNpcSnipe(int index)
	{
		return Instantiate(Resources.Load("Prefabs/AI/NPCSnipe" + index)) as GameObject;
	}

	//武器装备模型,每两个武器共用一个模型(同WeaponEquipmentID)
	public GameObject createWeaponEquipmentGun(int weaponEquipmentID)
	{
		// Integer division pairs the IDs: 1 and 2 load Gun1, 3 and 4 load Gun2, and ID 0 gives
		// (0+1)/2 = 0, which loads Gun0.
		return Instantiate(Resources.Load("Prefabs/WeaponEquipment/Gun" + (weaponEquipmentID + 1) / 2)) as GameObject;
	}

	public GameObject createWeaponEquipmentLaser(int weaponEquipmentID)
	{
		// Uses the same two-IDs-per-model pairing as the gun model.
		return Instantiate(Resources.Load("Prefabs/WeaponEquipment/Laser" + (weaponEquipmentID + 1) / 2)) as GameObject;
	}

	public GameObject createWeaponEquipmentMissile(int weaponEquipmentID)
	{
		// Uses the same two-IDs-per-model pairing as the gun model.
		return Instantiate(Resources.Load("Prefabs/WeaponEquipment/Missile" + (weaponEquipmentID + 1) / 2)) as GameObject;
	}

	//武器发射器
	public GameObject createWeaponEmitterGun(int index)
	{
		// Only the gun emitter is chosen by index; the laser and missile emitters each have a
		// single prefab.
		return Instantiate(Resources.Load("Prefabs/WeaponEmitter/GunEmitter" + index)) as GameObject;
	}

	public GameObject createWeaponEmitterLaser()
	{
		return Instantiate(Resources.Load("Prefabs/WeaponEmitter/LaserEmitter")) as GameObject;
	}

	public GameObject createWeaponEmitterMissile()
	{
		return Instantiate(Resources.Load("Prefabs/WeaponEmitter/MissileEmitter")) as GameObject;
	}
}
