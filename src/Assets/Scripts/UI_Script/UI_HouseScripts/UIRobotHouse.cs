/*
 * Runs the robot hangar screen. Awake wires every button to its handler and a click sound,
 * registers the static instance, and builds 3D previews of the left, right and, for robots with
 * more than two weapons, top weapons. Start spawns the display robot and the player-info panel,
 * shows the special-equip chip and grade, and starts at most one tutorial step chosen from
 * GameData flags. Every navigation handler destroys the robot, this screen and the previews before
 * asking UIControlLevel for the next screen. disableUI and enableUI lock and unlock all controls
 * together for settings and tutorial steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRobotHouse : MonoBehaviour
{
	public UIButton btnBack;
	public UIButton btnSetting;
	public UIButton btnChangeLevel;
	public UIButton btnSpecialEquip;

	public UIButton btnWeaponLeft;
	public UIButton btnWeaponRight;
	public UIButton btnWeaponTop;
	public UIButton btnChange;

	public UISprite leftGradePicture;
	public UISprite rightGradePicture;
	public UISprite topGradePicture;
	public UISprite leftWeaponPicture;
	public UISprite rightWeaponPicture;
	public UISprite topWeaponPicture;

	private GameObject robot;
	/// <summary>
	/// Filled by setWeaponNature. The previews are parented under camera-control anchors, not this
	/// object, so each exit handler destroys them one by one. Holds null for a slot whose preview
	/// failed to load.
	/// </summary>
	private List<GameObject> weaponPictures=new List<GameObject>();

	/// <summary>
	/// Indexed by the special equipment's groupID minus one, so groupIDs must run from 1 to 8; any
	/// other value throws IndexOutOfRangeException in Start.
	/// </summary>
	public static string[] chipSpriteNames={"JiShaHuiFu","ZiDongHuiXue","ShouHuXueLiang","DaoDanShangHai","TiShengJingYan","jiangLi","JiGuangJianSu","JiPao2XShangHai"};
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code sees null once the hangar is gone.
	/// </summary>
	public static UIRobotHouse instance;
	/// <summary>
	/// Assigned in Start; disableUI and enableUI call through it, so they depend on Start having
	/// run.
	/// </summary>
	public static UIPlayerInfo uiPlayerInfo;
	/// <summary>
	/// Overwritten by the weapon and robot tutorial steps. handHintEulerAngles is never assigned in
	/// this class, so its value comes from the serialized field.
	/// </summary>
	public Vector3 handHintPosition;
	public Vector3 handHintEulerAngles;
	private GameObject handHint;

	void Awake()
	{
		// Each button gets its action here and the shared click sound below, both added with "+=".
		// The action is added first, so it runs before the sound. All three weapon buttons share
		// OnClickWeapon, which tells them apart by GameObject name.
		UIEventListener.Get (btnBack.gameObject).onClick += OnClickBack; 
		UIEventListener.Get (btnSetting.gameObject).onClick += OnClickSet; 
		UIEventListener.Get (btnChangeLevel.gameObject).onClick += OnClickChangeLevel;
		UIEventListener.Get (btnWeaponLeft.gameObject).onClick += OnClickWeapon; 
		UIEventListener.Get (btnWeaponRight.gameObject).onClick += OnClickWeapon; 
		UIEventListener.Get (btnWeaponTop.gameObject).onClick += OnClickWeapon; 
		UIEventListener.Get (btnChange.gameObject).onClick += OnClickChange; 
		UIEventListener.Get (btnSpecialEquip.gameObject).onClick += OnClickSpecialEquip; 

		UIEventListener.Get (btnBack.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		UIEventListener.Get (btnSetting.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		UIEventListener.Get (btnChangeLevel.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get (btnWeaponLeft.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		UIEventListener.Get (btnWeaponRight.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		UIEventListener.Get (btnWeaponTop.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		UIEventListener.Get (btnChange.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		UIEventListener.Get (btnSpecialEquip.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound; 
		instance=this;

		// Runs in Awake, before Start, so the previews exist before Start sets up the camera and
		// tutorial.
		setWeaponNature ();
	}

	void OnDestroy(){

		instance = null;
	}

	void Start ()
	{
		// The display robot is created outside this screen's hierarchy at a fixed world position,
		// so every exit path has to destroy it separately.
		robot = SingletonDontDestroy<NewGameObject>.Instance.createPlayerShowRobot (GameData.currentPlayerRobot.groupID);
		robot.GetComponent<RobotLoadWeaponEquipment>().initWeaponEquipment ();
		robot.transform.position = new Vector3 (0, 0.8f, 2);
		robot.transform.eulerAngles = Vector3.zero;

		GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayerInfo ();
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		uiPlayerInfo = obj.transform.GetComponent<UIPlayerInfo> ();
		
//		chip to show
		UISprite chip=btnSpecialEquip.transform.FindChild("chip").GetComponent<UISprite>();
		// Example: groupID 1 shows the first name in chipSpriteNames and groupID 8 the last.
		chip.spriteName=chipSpriteNames[GameData.currentPlayerSpecialEquip.groupID-1];
		
//		grade pic to show
		UISprite grade=btnSpecialEquip.transform.FindChild("gradePicture").GetComponent<UISprite>();
		// The grade ID is cast to WeaponGrade and the enum member's name becomes the sprite name,
		// so the atlas needs a sprite named after each member.
		grade.spriteName=((WeaponGrade)(GameData.currentPlayerSpecialEquip.gradeID)).ToString();

		/*	特效光圈等显示	*/
		btnChangeLevel.transform.FindChild ("aperture").gameObject.SetActiveRecursively (false);
		btnChange.transform.FindChild ("aperture").gameObject.SetActiveRecursively (false);
		/*	右上角光圈显示结束	*/

		if(GameData.isOverNewPlayerLeadEnterGame == 0) {
			// The else-if chain acts only on the first tutorial flag still at 0. If that step's
			// level is still locked, nothing is shown and later steps wait.
			newPlayerLeadEnterGame ();
		}
		else if (GameData.isOverNewPlayerLeadWeaponBuy == 0) {
			PlayerLevelStruct levelTwoData = PlayerLevelData.getPlayerLevelData (2);
			if(levelTwoData.isUnlock==1) {
				newPlayerLeadWeaponBuy ();
			}
		}
		else if (GameData.isOverNewPlayerLeadEnterLevelTwo == 0) {
			// Entering level two reuses the enter-game hint; the flag is not set here.
			newPlayerLeadEnterGame ();
		}
		else if (GameData.isOverNewPlayerLeadRobotBuy == 0) {
			PlayerLevelStruct levelThreeData = PlayerLevelData.getPlayerLevelData (3);
			if(levelThreeData.isUnlock==1) {
				// The robot step waits until level three is unlocked.
				newPlayerLeadRobotChange ();
			}
		}
		else if (GameData.isOverNewPlayerLeadEnterLevelThree == 0) {
			PlayerLevelStruct playerLeveldata = PlayerLevelData.getPlayerLevelData (3);
			if(playerLeveldata.isUnlock==1) {
				// Unlike the other steps, this one marks itself finished as soon as the hint
				// appears, so it shows on one visit only.
				GameData.setOverNewPlayerLeadEnterLevelThree ();
				newPlayerLeadEnterGame ();
			}
		}

		// Runs on every path, whichever tutorial step was chosen.
		SingletonDontDestroy<OnGUICameraControl>.Instance.setRobotHouseWeapon ();
		Singleton<HouseSenceControl>.Instance.setBackOriginPosition ();
	}

	
	void Update ()
	{
		// On Android the back key arrives as Escape and acts like Back. Because disableUI sets
		// enabled to false, Update stops and the key is ignored while the screen is locked.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
			OnClickBack(null);
		}
	}

	/// <summary>
	/// Builds one preview per weapon slot using the same placement rules. Example: missile ID 1
	/// sits at (0.5,0,0) with rotation reset to (90,-90,0); laser ID 2 sits at (1.6,0,0); any gun
	/// sits at (1,0,0). The top slot is built only when weaponNum exceeds 2.
	/// </summary>
	private void setWeaponNature ()
	{
		PlayerWeapon playerWeaponData;
		GameObject weaponObject = null;
		// With no weapon record the slot is skipped: its grade sprite keeps its old value and
		// nothing is added to weaponPictures.
		playerWeaponData = PlayerWeaponData.getPlayerWeaponData (GameData.leftWeaponNatureID);
		if (playerWeaponData != null) {
			leftGradePicture.spriteName = playerWeaponData.weaponGrade.ToString ();
			weaponObject = createWeaponPicture (playerWeaponData.weaponEmitterType, playerWeaponData.weaponEquipmentID);
			if (null != weaponObject) {
				// The root and then every child get the GUI layer; GetComponentsInChildren also
				// returns the root itself, so the whole model moves to that layer.
				weaponObject.gameObject.layer = LayerMask.NameToLayer ("GUI");
				Transform[] subObject = weaponObject.GetComponentsInChildren<Transform> ();
				for (int i = 0; i < subObject.Length; i++) {
					subObject [i].gameObject.layer = LayerMask.NameToLayer ("GUI");
				}
				// Only logs. The assignment below still runs, and a null parent leaves the preview
				// at the scene root.
				if (null == SingletonDontDestroy<OnGUICameraControl>.Instance.leftPosition) {
					Debug.Log ("null == OnGUICameraControl.Instance.leftPosition");
				}
				weaponObject.transform.parent = SingletonDontDestroy<OnGUICameraControl>.Instance.leftPosition;
				// This is the default rotation for every type; only missile IDs 1 and 2 override
				// it below.
				weaponObject.transform.localEulerAngles = new Vector3 (7.4f, -110, 0);
				if (playerWeaponData.weaponEmitterType == WeaponEmitterType.MissileEmitter) {//导弹发射
					weaponObject.transform.localPosition = new Vector3 (0.5f, 0, 0);
					if (playerWeaponData.weaponEquipmentID == 1 || playerWeaponData.weaponEquipmentID == 2) {		//导弹武器1,2
						weaponObject.transform.localEulerAngles = new Vector3 (90, -90, 0);			//绘制在探出箱上的武器旋转复位
					}
				} else if (playerWeaponData.weaponEmitterType == WeaponEmitterType.GunEmitter) {			   	//机枪发射
					weaponObject.transform.localPosition = new Vector3 (1, 0, 0);
				} else if (playerWeaponData.weaponEquipmentID == 1 || playerWeaponData.weaponEquipmentID == 2) {		//武器1,2枪械位置不同需要特殊对待
					weaponObject.transform.localPosition = new Vector3 (1.6f, 0, 0);
				} else {
					weaponObject.transform.localPosition = new Vector3 (1, 0, 0);
				}
			} else {
				Debug.LogWarning ("加载武器出错了  机甲仓库");
			}
			// Added even when weaponObject is null.
			weaponPictures.Add (weaponObject);
		}

		playerWeaponData=PlayerWeaponData.getPlayerWeaponData(GameData.rightWeaponNatureID);
		if(playerWeaponData!=null)
		{
			rightGradePicture.spriteName=playerWeaponData.weaponGrade.ToString();
			weaponObject = createWeaponPicture(playerWeaponData.weaponEmitterType,playerWeaponData.weaponEquipmentID);
			if (null != weaponObject) {
				weaponObject.gameObject.layer = LayerMask.NameToLayer ("GUI");
				Transform[] subObject = weaponObject.GetComponentsInChildren<Transform> ();
				for (int i = 0; i < subObject.Length; i++) {
					subObject [i].gameObject.layer = LayerMask.NameToLayer ("GUI");
				}
				// Same rules as the left slot, anchored at the camera control's right position.
				weaponObject.transform.parent = SingletonDontDestroy<OnGUICameraControl>.Instance.rightPosition;
				weaponObject.transform.localEulerAngles = new Vector3 (7.4f, -110, 0);
				if (playerWeaponData.weaponEmitterType == WeaponEmitterType.MissileEmitter) {//导弹发射
					weaponObject.transform.localPosition = new Vector3 (0.5f, 0, 0);
					if (playerWeaponData.weaponEquipmentID == 1 || playerWeaponData.weaponEquipmentID == 2) {		//导弹武器1,2
						weaponObject.transform.localEulerAngles = new Vector3 (90, -90, 0);			//绘制在探出箱上的武器旋转复位
					}
				} else if (playerWeaponData.weaponEmitterType == WeaponEmitterType.GunEmitter) {			   	//机枪发射
					weaponObject.transform.localPosition = new Vector3 (1, 0, 0);
				} else if (playerWeaponData.weaponEquipmentID == 1 || playerWeaponData.weaponEquipmentID == 2) {		//武器1,2枪械位置不同需要特殊对待
					weaponObject.transform.localPosition = new Vector3 (1.6f, 0, 0);
				} else {
					weaponObject.transform.localPosition = new Vector3 (1, 0, 0);
				}
			} else {
				Debug.LogWarning ("加载武器出错了  机甲仓库");
			}
			weaponPictures.Add (weaponObject);
		}
		
		// For robots with two or fewer weapons, the top button is hidden instead of showing a
		// preview.
		if (GameData.currentPlayerRobot.weaponNum > 2) {
			playerWeaponData = PlayerWeaponData.getPlayerWeaponData (GameData.topWeaponNatureID);
			if (playerWeaponData != null) {
				topGradePicture.spriteName = playerWeaponData.weaponGrade.ToString ();
				weaponObject=createWeaponPicture(playerWeaponData.weaponEmitterType,playerWeaponData.weaponEquipmentID);
				if (null != weaponObject) {
					weaponObject.gameObject.layer = LayerMask.NameToLayer ("GUI");
					Transform[] subObject = weaponObject.GetComponentsInChildren<Transform> ();
					for (int i = 0; i < subObject.Length; i++) {
						subObject [i].gameObject.layer = LayerMask.NameToLayer ("GUI");
					}
					weaponObject.transform.parent = SingletonDontDestroy<OnGUICameraControl>.Instance.topPosition;
					weaponObject.transform.localEulerAngles = new Vector3 (7.4f, -110, 0);
					if (playerWeaponData.weaponEmitterType == WeaponEmitterType.MissileEmitter) {//导弹发射
						weaponObject.transform.localPosition = new Vector3 (0.5f, 0, 0);
						if (playerWeaponData.weaponEquipmentID == 1 || playerWeaponData.weaponEquipmentID == 2) {		//导弹武器1,2
							weaponObject.transform.localEulerAngles = new Vector3 (90, -90, 0);			//绘制在探出箱上的武器旋转复位
						}
					} else if (playerWeaponData.weaponEmitterType == WeaponEmitterType.GunEmitter) {			   	//机枪发射
						weaponObject.transform.localPosition = new Vector3 (1, 0, 0);
					} else if (playerWeaponData.weaponEquipmentID == 1 || playerWeaponData.weaponEquipmentID == 2) {		//武器1,2枪械位置不同需要特殊对待
						weaponObject.transform.localPosition = new Vector3 (1.6f, 0, 0);
					} else {
						weaponObject.transform.localPosition = new Vector3 (1, 0, 0);
					}
				} else {
					Debug.LogWarning ("加载武器出错了  机甲仓库");
				}
				weaponPictures.Add (weaponObject);
			}
		} else {
			btnWeaponTop.gameObject.SetActiveRecursively (false);
		}
	}

	/// <summary>
	/// Maps each emitter type to its factory method. Any other type returns null, which
	/// setWeaponNature logs as a load warning.
	/// </summary>
	GameObject createWeaponPicture (WeaponEmitterType weaponEmitterType, int weaponEquipmentID)
	{
		switch (weaponEmitterType) {
		case WeaponEmitterType.GunEmitter:
			return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentGun (weaponEquipmentID);
		case WeaponEmitterType.LaserEmitter:
			return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentLaser (weaponEquipmentID);
		case WeaponEmitterType.MissileEmitter:
			return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentMissile (weaponEquipmentID);
		default:
			return null;
		}
	}

	/// <summary>
	/// Does nothing unless UIControlLevel.instance exists. Destroy takes effect at the end of the
	/// frame, so createMain still runs after this object is marked for destruction.
	/// </summary>
	void  OnClickBack (GameObject button)
	{
		if (UIControlLevel.instance) {
			GameObject.Destroy (robot.gameObject);
			GameObject.Destroy (this.gameObject);
			for(int i=0;i<weaponPictures.Count;i++)
			{
				GameObject.Destroy(weaponPictures[i]);
			}
			weaponPictures.Clear();
			UIControlLevel.instance.createMain ();
		}
	}

	void OnClickSet (GameObject button)
	{
		if (UIControlLevel.instance) {
			UIControlLevel.instance.createSetting ();
			// Settings open on top of the hangar instead of replacing it, so the hangar is locked
			// and needs enableUI to come back.
			disableUI();
		}
	}

	void OnClickChange (GameObject button)
	{
		// Teardown here does not depend on UIControlLevel.instance; only creating the robot list
		// does.
		GameObject.Destroy (robot.gameObject);
		GameObject.Destroy (this.gameObject);
		for(int i=0;i<weaponPictures.Count;i++)
		{
			GameObject.Destroy(weaponPictures[i]);
		}
		weaponPictures.Clear();
		if (UIControlLevel.instance) {
			UIControlLevel.instance.createRobotsShow ();
		}
	}

	void OnClickChangeLevel (GameObject button)
	{
		if (UIControlLevel.instance) {
			GameObject.Destroy (robot.gameObject);
			GameObject.Destroy (this.gameObject);
			for(int i=0;i<weaponPictures.Count;i++)
			{
				GameObject.Destroy(weaponPictures[i]);
			}
			weaponPictures.Clear();
			UIControlLevel.instance.createChangeLevel ();
		}
	}

	void OnClickSpecialEquip (GameObject button)
	{
		if(UIControlLevel.instance)
		{
			// Destroys robot directly rather than robot.gameObject; for a GameObject both refer to
			// the same object.
			GameObject.Destroy(robot);
			GameObject.Destroy(this.gameObject);
			for(int i=0;i<weaponPictures.Count;i++)
			{
				GameObject.Destroy(weaponPictures[i]);
			}
			weaponPictures.Clear();
			UIControlLevel.instance.createSpecialEquipsShow();
		}
	}

	void OnClickWeapon (GameObject obj)
	{
		// Buttons are matched by GameObject name. A renamed button falls through to the empty
		// else, so no slot is stored and the weapon screen still opens.
		if(obj.gameObject.name=="btnWeaponLeft")
		{
			GameData.setCurrentEmitterPosition(EmitterPosition.Left);
			// Stores the clicked slot and its weapon record in GameData before the screen is torn
			// down.
			GameData.setCurrentWeaponNature(PlayerWeaponData.getPlayerWeaponData(GameData.leftWeaponNatureID));
		}
		else if(obj.gameObject.name=="btnWeaponRight")
		{
			GameData.setCurrentEmitterPosition(EmitterPosition.Right);
			GameData.setCurrentWeaponNature(PlayerWeaponData.getPlayerWeaponData(GameData.rightWeaponNatureID));
		}
		else if(obj.gameObject.name=="btnWeaponTop")
		{
			GameData.setCurrentEmitterPosition (EmitterPosition.Top);
			GameData.setCurrentWeaponNature(PlayerWeaponData.getPlayerWeaponData(GameData.topWeaponNatureID));
		}
		else {

		}
		GameObject.Destroy (robot.gameObject);
		GameObject.Destroy (this.gameObject);
		for(int i=0;i<weaponPictures.Count;i++)
		{
			GameObject.Destroy(weaponPictures[i]);
		}
		weaponPictures.Clear();
		UIControlLevel.instance.createWeaponsShow ();
	}

	/// <summary>
	/// Locks every hangar button and the player-info panel. It also clears enabled, which stops
	/// Update and with it the Android back key.
	/// </summary>
	public void disableUI ()
	{
		btnBack.isEnabled = false;
		btnSetting.isEnabled = false;
		btnChangeLevel.isEnabled = false;
		btnSpecialEquip.isEnabled = false;
		
		btnWeaponLeft.isEnabled = false;
		btnWeaponRight.isEnabled = false;
		btnWeaponTop.isEnabled = false;

		// Relies on uiPlayerInfo having been assigned in Start.
		uiPlayerInfo.disableUI ();
		
		btnChange.isEnabled = false;
		enabled = false;
	}

	/// <summary>
	/// Reverses disableUI, re-initialises the player-info panel and hides both upbox views on the
	/// camera control.
	/// </summary>
	public void enableUI ()
	{
		btnBack.isEnabled = true;
		btnSetting.isEnabled = true;
		btnChangeLevel.isEnabled = true;
		btnSpecialEquip.isEnabled = true;
		
		btnWeaponLeft.isEnabled = true;
		btnWeaponRight.isEnabled = true;
		btnWeaponTop.isEnabled = true;

		btnChange.isEnabled = true;

		uiPlayerInfo.enableUI ();
		uiPlayerInfo.init ();

		SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall ();
		SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxBig ();
		enabled = true;
	}
	
	/// <summary>
	/// Each tutorial step locks the screen, re-enables only its target button, shows a hint and
	/// places a hand at the button's local position plus an offset. Example: a button at
	/// (-200,100,0) puts the hand at (-110,46,0).
	/// </summary>
	public void newPlayerLeadWeaponBuy ()
	{
		disableUI ();
		btnWeaponLeft.isEnabled = true;
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.ClickNewWeapon);
		handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint ();
		handHint.transform.parent = transform;
		handHint.transform.localScale = Vector3.one;
		handHintPosition = btnWeaponLeft.transform.localPosition + new Vector3 (90,-54,0);
		handHint.transform.localPosition = handHintPosition;
		handHint.transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Same pattern as the buy step, but it points at the right weapon button; it has no caller
	/// within this class.
	/// </summary>
	public void newPlayerLeadWeaponUpgrade ()
	{
		disableUI ();
		btnWeaponRight.isEnabled = true;
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.LetTryUpgradeWeapon);
		handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint ();
		handHint.transform.parent = transform;
		handHint.transform.localScale = Vector3.one;
		handHintPosition = btnWeaponRight.transform.localPosition + new Vector3 (90,-54,0);
		handHint.transform.localPosition = handHintPosition;
		handHint.transform.localEulerAngles = Vector3.zero;
	}

	public void newPlayerLeadRobotChange ()
	{
		disableUI ();
		btnChange.isEnabled = true;
		// One step serves both buying and upgrading a robot; the hint depends on whether the
		// robot-buy flag is already 1. Called from Start, the flag is always 0.
		if (GameData.isOverNewPlayerLeadRobotBuy == 1) {
			UIHintPanel.Instance.setHintInfo (UIHintPanel.PlayHintType.LetTryUpgradeRobot);
		} else {
			UIHintPanel.Instance.setHintInfo (UIHintPanel.PlayHintType.ClickRobot);
		}
		handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint ();
		handHint.transform.parent = transform;
		handHint.transform.localScale = Vector3.one;
		handHintPosition = btnChange.transform.localPosition + new Vector3 (34,-24,0);
		handHint.transform.localPosition = handHintPosition;
		handHint.transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Unlike the other steps, it sets no hint text, uses handHintEulerAngles instead of zero
	/// rotation, and offsets the hand down-left of the level button.
	/// </summary>
	public void newPlayerLeadEnterGame ()
	{
		handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint ();
		handHint.transform.parent = transform;
		handHint.transform.localScale = Vector3.one;

		handHint.transform.localPosition = btnChangeLevel.transform.localPosition + new Vector3 (-34,-24,0);
		handHint.transform.localEulerAngles = handHintEulerAngles;

		// Locking after placing the hand leaves the level-change button as the only active
		// control.
		disableUI ();
		btnChangeLevel.isEnabled = true;
	}
}
