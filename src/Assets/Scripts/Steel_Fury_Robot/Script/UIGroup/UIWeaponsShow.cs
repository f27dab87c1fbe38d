/*
 * Runs the weapon selection screen. Three tab buttons choose guns, lasers or missiles, and each
 * tab shows a grid of slot buttons. One state button buys the selected weapon, equips it, or opens
 * the upgrade panel. Awake wires every click and sound handler. Start loads the three weapon
 * lists, and one frame later init redraws every slot and the state button from those lists.
 * setBtnWeaponState works out the equipment state that OnClickBtnWeaponState acts on. disableUI
 * and enableUI lock and unlock the screen around child panels and the first-purchase tutorial,
 * which steps through the laser tab, first laser slot, buy, equip and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIWeaponsShow : MonoBehaviour
{
	public UIButton btnGun;
	public UIButton btnLaser;
	public UIButton btnMissle;
	public UIButton btnFront;
	public UIButton btnNext;
	public UIButton btnBack;
	public UIButton btnSetting;
	public UIButton btnWeaponState;
	
	//weaponNature---assemble
	private PlayerWeapon currentWeaponNature;

	/// <summary>
	/// Only one of the three grids is active at a time; ClickEmitter switches them to match the
	/// current tab.
	/// </summary>
	public Transform gridGun;
	public Transform gridLaser;
	public Transform gridMissile;
	/// <summary>
	/// Slot buttons pair by index with the matching weapon list, so button i draws list entry i.
	/// </summary>
	public UIButton[] btnGunWeapons;
	public UIButton[] btnLaserWeapons;
	public UIButton[] btnMissileWeapons;
	
	//选中button
	private UIButton oldBtnWeapon;

	//显示武器属性
	public UILabel lableWeaponInfo;

	//武器当前状态.
	private EquipmentState currentEquipmentState = EquipmentState.Assembling;
	//当前界面显示的武器类型.
	private WeaponEmitterType currentWeaponEmitterType = WeaponEmitterType.NULLEmitter;
	//记录当前点击的按钮武器
	private int currentCheckedBtnWeapon = -1;

	//武器仓库.
	[HideInInspector]
	public List<PlayerWeapon> listGuns;
	/// <summary>
	/// The three lists are filled in Start, and initUIInfo indexes them by slot button position, so
	/// each list needs at least as many entries as its button array.
	/// </summary>
	[HideInInspector]
	public List<PlayerWeapon> listLasers;
	[HideInInspector]
	public List<PlayerWeapon> listMissiles;

	//只显示3个按键,镜头移动.
	private float scrollViewCellWidth = 250;
    public Transform plane;
	/// <summary>
	/// Pointing hand for the tutorials, parented under plane; it stays null until a tutorial method
	/// creates it.
	/// </summary>
	GameObject handHint;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so static access ends when the screen is destroyed.
	/// </summary>
	public static UIWeaponsShow instance;
	//显示武器属性
	public WeaponDataShow weaponDataShow;
	public UIScrollView scrollView;
	/// <summary>
	/// Scroll extent of the active tab: cell width times its slot count, set in ClickEmitter and
	/// used only by the next-page clamps.
	/// </summary>
	private float scrollViewLength;
	[HideInInspector]
	public UIPlayerInfo uiPlayerInfo;
	public Transform weaponCenter; //显示镜头中心.

	/// <summary>
	/// True while the first-purchase tutorial runs; tab, slot and state handlers then lock the UI
	/// and move handHint.
	/// </summary>
	private bool isStartNewPlayerLeadWeaponBuy;

	void Awake()
	{
		instance = this;

		// All three tabs share one handler, which tells them apart by the clicked object.
		UIEventListener.Get(btnGun.gameObject).onClick += OnClickEmitter;
		UIEventListener.Get(btnLaser.gameObject).onClick += OnClickEmitter;
		UIEventListener.Get(btnMissle.gameObject).onClick += OnClickEmitter;

		UIEventListener.Get(btnBack.gameObject).onClick += OnClickBack;
		UIEventListener.Get(btnSetting.gameObject).onClick += OnClickSetting;

		UIEventListener.Get(btnFront.gameObject).onClick += OnClickFront;
		UIEventListener.Get(btnNext.gameObject).onClick += OnClickNext;
		UIEventListener.Get(btnWeaponState.gameObject).onClick += OnClickBtnWeaponState;

		// Sound handlers are added after the logic handlers, so the logic runs first on each
		// click. The state button gets no sound here, because OnClickBtnWeaponState picks one per
		// state.
		UIEventListener.Get(btnGun.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		UIEventListener.Get(btnLaser.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		UIEventListener.Get(btnMissle.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		UIEventListener.Get(btnBack.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnSetting.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnFront.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnNext.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

		// Every slot on every tab shares OnClickWeapon, which finds the slot index from the
		// button's name.
		for (int i = 0;i < btnGunWeapons.Length;i++)
		{
			UIEventListener.Get(btnGunWeapons[i].gameObject).onClick += OnClickWeapon;
			UIEventListener.Get(btnGunWeapons[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		}

		for (int i = 0;i < btnLaserWeapons.Length;i++)
		{
			UIEventListener.Get(btnLaserWeapons[i].gameObject).onClick += OnClickWeapon;
			UIEventListener.Get(btnLaserWeapons[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		}

		for (int i = 0;i < btnMissileWeapons.Length;i++)
		{
			UIEventListener.Get(btnMissileWeapons[i].gameObject).onClick += OnClickWeapon;
			UIEventListener.Get(btnMissileWeapons[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		}

        // The selection starts as the equipped weapon, and that weapon's emitter type decides
        // which tab opens first.
        currentWeaponNature = GameData.currentWeaponNature;
		currentWeaponEmitterType = GameData.currentWeaponNature.weaponEmitterType;
		// The player info bar is created as a child of this screen; disableUI, enableUI and
		// OnClickBtnWeaponState drive it through uiPlayerInfo.
		GameObject go = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayerInfo();
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		uiPlayerInfo = go.transform.GetComponent<UIPlayerInfo>();

		// Replaces the default of 250 with the cell width of the first UIGrid found under the
		// scroll view; every tab's clamps use this one width.
		scrollViewCellWidth = scrollView.GetComponentInChildren<UIGrid>().cellWidth;

		UIControlLevel.instance.closeHouseSence();
		SingletonDontDestroy<OnGUICameraControl>.Instance.OpenHideWeaponArrow();
    }

	void Start()
	{
		SingletonDontDestroy<OnGUICameraControl>.Instance.isStartUpdate = false;

		// The coroutine yields before doing any work, so the three lists below are assigned before
		// init reads them.
		StartCoroutine(initGridWeaponPicture());

		listGuns = PlayerWeaponData.getPlayerGunData();
		listLasers = PlayerWeaponData.getPlayerLaserData();
		listMissiles = PlayerWeaponData.getPlayerMissileData();
	}

	void Update()
	{
		// Update runs only while the component is enabled, so after disableUI the Android back key
		// is ignored until enableUI.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))  
		{
			OnClickBack(null);
		}
	}

	IEnumerator initGridWeaponPicture()
	{
		// Waits for the end of the frame before the camera controller sets up its grid and the
		// screen draws itself.
		yield return new WaitForEndOfFrame();
		SingletonDontDestroy<OnGUICameraControl>.Instance.initGridWeapon();
		init();
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Draws the screen first, then starts the first-purchase tutorial only if it is unfinished and
	/// level-data entry 2 has isUnlock equal to 1.
	/// </summary>
	public void init()
	{
		initUIInfo();
		//---新手.
		if (GameData.isOverNewPlayerLeadWeaponBuy == 0)
		{
			PlayerLevelStruct playerlevel = PlayerLevelData.getPlayerLevelData(2);
			if (playerlevel.isUnlock == 1)
			{
				newPlayerLeadWeaponBuy();
			}			
		}
	}

	/// <summary>
	/// Time of the last scheduled snap-back. Front and next share it, so a click on either within
	/// intervalTime of the last scheduled one queues no new correction.
	/// </summary>
	float oldOnClickTime;
	float intervalTime = 0.2f;
	/// <summary>
	/// Redraws every slot on all three tabs, then the tab buttons, camera grid, state button and
	/// info panel for currentWeaponNature. Called again after each purchase, equip and unlock.
	/// </summary>
	public void initUIInfo()
	{
		for (int i = 0;i < btnGunWeapons.Length;i++)
		{
			setWeaponState(listGuns[i],btnGunWeapons[i]);
		}
		for (int i = 0;i < btnLaserWeapons.Length;i++)
		{
			setWeaponState(listLasers[i],btnLaserWeapons[i]);
		}
		for (int i = 0;i < btnMissileWeapons.Length;i++)
		{
			setWeaponState(listMissiles[i],btnMissileWeapons[i]);
		}
		ClickEmitter();
		SingletonDontDestroy<OnGUICameraControl>.Instance.setCurrentGridPosition(currentWeaponEmitterType);
		setBtnWeaponState(currentWeaponNature);
		weaponDataShow.setWeaponShow(currentWeaponNature);
    }

	void OnClickBack(GameObject button)
	{
		if (UIControlLevel.instance)
		{
			// Destroy only takes effect at the end of the frame, so the calls below still run.
			Destroy(this.gameObject);
			
			SingletonDontDestroy<OnGUICameraControl>.Instance.setCurrentGridPosition(WeaponEmitterType.NULLEmitter);
			SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideWeaponArrow();

            UIControlLevel.instance.createRobotHouse();
        }
	}

	void OnClickSetting(GameObject button)
	{
		if (UIControlLevel.instance)
		{
			// The settings panel opens over this screen, which stays locked until enableUI is
			// called.
			UIControlLevel.instance.createSetting();
			disableUI();
		}
	}

	//===========向前,向后，一页
	void OnClickFront(GameObject button)
	{
		// Springs one fixed 250-unit step toward positive x, and any target above one cell width
		// becomes minus one cell width. Example with cell width 250: from -250 the target is 0.
		// That is not above 250, so it stands, and the delayed scrollViewFront pulls 0 back to
		// -250.
		UIPanel uiPanel = scrollView.transform.GetComponent<UIPanel>();
		Vector3 offset = Vector3.zero;
		offset.x = 250f;
		offset.y = 0;
		
		Vector3 gridPosition = scrollView.transform.localPosition + offset;
		gridPosition.x = Mathf.Round(gridPosition.x);
		gridPosition.y = Mathf.Round(gridPosition.y);
		gridPosition.x = gridPosition.x > scrollViewCellWidth ? -scrollViewCellWidth : gridPosition.x;
		SpringPanel.Begin(uiPanel.gameObject, gridPosition, 13f);

		// Throttle: a snap-back is scheduled only if more than 0.2 seconds have passed since the
		// last one was scheduled.
		if (Time.realtimeSinceStartup - oldOnClickTime > intervalTime)
		{
			Invoke("scrollViewFront",0.2f);
			oldOnClickTime = Time.realtimeSinceStartup;
		}
	}

	void scrollViewFront()
	{
		UIPanel uiPanel = scrollView.transform.GetComponent<UIPanel>();
		
		Vector3 gridPosition = scrollView.transform.localPosition;
		gridPosition.x = Mathf.Round(gridPosition.x);
		gridPosition.y = Mathf.Round(gridPosition.y);
		// Caps x at minus one cell width, which is the resting limit on the front side.
		gridPosition.x = gridPosition.x > -scrollViewCellWidth ? -scrollViewCellWidth : gridPosition.x;
		SpringPanel.Begin(uiPanel.gameObject, gridPosition, 13f);
	}

	void OnClickNext(GameObject button)
	{
		// Example on the gun tab with cell width 250: scrollViewLength is 2000. From -1500 the
		// target is -1750, which is not below -2000, so it stands. scrollViewNext then pulls it
		// back to -1500. Only targets below -2000 are clamped here.
		UIPanel uiPanel = scrollView.transform.GetComponent<UIPanel>();
		Vector3 offset = Vector3.zero;
		offset.x = -250f;
		offset.y = 0;
		
		Vector3 gridPosition = scrollView.transform.localPosition + offset;
		gridPosition.x = Mathf.Round(gridPosition.x);
		gridPosition.y = Mathf.Round(gridPosition.y);
		gridPosition.x = gridPosition.x < -scrollViewLength ? -scrollViewLength + 2f * scrollViewCellWidth : gridPosition.x;
		SpringPanel.Begin(uiPanel.gameObject, gridPosition, 13f);
		if (Time.realtimeSinceStartup - oldOnClickTime > intervalTime)
		{
			Invoke("scrollViewNext",0.2f);
			oldOnClickTime = Time.realtimeSinceStartup;
		}
	}

	void scrollViewNext()
	{
		UIPanel uiPanel = scrollView.transform.GetComponent<UIPanel>();
		
		Vector3 gridPosition = scrollView.transform.localPosition;
		gridPosition.x = Mathf.Round(gridPosition.x);
		gridPosition.y = Mathf.Round(gridPosition.y);
		// Keeps x at or above -scrollViewLength plus two cell widths; for eight cells of 250 that
		// is -1500.
		gridPosition.x = gridPosition.x < -scrollViewLength + 2f * scrollViewCellWidth ? -scrollViewLength + 2f * scrollViewCellWidth : gridPosition.x;
		SpringPanel.Begin(uiPanel.gameObject, gridPosition, 13f);
	}

	void OnClickEmitter(GameObject button)
	{
		// Resets the 1-based slot index for the new tab; OnClickWeapon replaces it when a slot
		// name matches.
		currentCheckedBtnWeapon = 1;

		if (button.gameObject == btnGun.gameObject)
		{
			currentWeaponEmitterType = WeaponEmitterType.GunEmitter;
		}
		if (button.gameObject == btnLaser.gameObject)
		{
			currentWeaponEmitterType = WeaponEmitterType.LaserEmitter;
		}
		if (button.gameObject == btnMissle.gameObject)
		{
			currentWeaponEmitterType = WeaponEmitterType.MissileEmitter;
		}
        
        SingletonDontDestroy<OnGUICameraControl>.Instance.setCurrentGridPosition(currentWeaponEmitterType);
        
        ClickEmitter();

		UIPanel uiPanel = scrollView.transform.GetComponent<UIPanel>();
		Vector3 offset = Vector3.zero;
		offset.x = -250f;
		offset.y = 0;
		
		Vector3 gridPosition = scrollView.transform.localPosition + offset;
		// The target x is set to -250 whatever the current offset, so every tab switch returns the
		// list to the same place; only y keeps its current value.
		Vector3 newGridPosition = gridPosition;
		newGridPosition.x = offset.x;
		newGridPosition.x = Mathf.Round(newGridPosition.x);
		newGridPosition.y = Mathf.Round(newGridPosition.y);
	
		SpringPanel.Begin(uiPanel.gameObject, newGridPosition, 13f);
		scrollView.Drag();

		// During the tutorial only the first laser slot stays clickable, and the hand moves next
		// to it.
		if (isStartNewPlayerLeadWeaponBuy)
		{
			disableUI();
			btnLaserWeapons[0].isEnabled = true;
			handHint.transform.localPosition = new Vector3(-150,0,0);
			handHint.transform.localEulerAngles = Vector3.zero;

			UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.ChooseThisLaser);
		}
	}

	void OnClickWeapon(GameObject button)
	{
		// Slot names btnWeapon_01 to btnWeapon_08 give indexes 1 to 8. Any other name leaves the
		// previous index unchanged.
		for (int i = 1;i <= 8;i++)
		{
			if (button.name == "btnWeapon_0" + i.ToString())
			{
				currentCheckedBtnWeapon = i;
			}
		}
		//获取当前枪口类型，显示对应的武器
		if (currentWeaponEmitterType == WeaponEmitterType.GunEmitter)
		{
			// The index is 1-based, so btnWeapon_01 reads list entry 0.
			currentWeaponNature = listGuns[currentCheckedBtnWeapon - 1];
		}
		if (currentWeaponEmitterType == WeaponEmitterType.LaserEmitter)
		{
			currentWeaponNature = listLasers[currentCheckedBtnWeapon - 1];
		}
		if (currentWeaponEmitterType == WeaponEmitterType.MissileEmitter)
		{
			currentWeaponNature = listMissiles[currentCheckedBtnWeapon - 1];
		}
	
		//选中的按钮.
		UIButton btnWeapon = button.transform.GetComponent<UIButton>();

		// The lockPicture child carries the selection highlight. This sets it on the new slot, and
		// the block below clears it on the slot recorded in oldBtnWeapon.
		UISprite uiLockState = btnWeapon.transform.FindChild("lockPicture").GetComponent<UISprite>();
		uiLockState.spriteName = "ZhuangBeiCao_WQ_XuanZhong";

		if (oldBtnWeapon != btnWeapon && oldBtnWeapon != null)
		{//上一个设为原来的样子.
			UISprite uiLockState1 = oldBtnWeapon.transform.FindChild("lockPicture").GetComponent<UISprite>();
			uiLockState1.spriteName = "NULL";
		}

		oldBtnWeapon = btnWeapon;

		// Refreshes the panel for the new weapon; setBtnWeaponState also recomputes
		// currentEquipmentState, which the next state-button click reads.
		weaponDataShow.setWeaponShow(currentWeaponNature);
		setBtnWeaponState(currentWeaponNature);
		//==新手引导.
		if (isStartNewPlayerLeadWeaponBuy)
		{
			// Tutorial: once the slot is picked, the state button is enabled and the hand moves
			// beside it.
			btnWeaponState.isEnabled = true;
			handHint.transform.localPosition = btnWeaponState.transform.localPosition +  new Vector3(80,-24,0);
			handHint.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	void OnClickBtnWeaponState(GameObject button)
	{
		// Acts on currentEquipmentState from the last setBtnWeaponState call. Lock and Highest do
		// nothing here, but the refresh below still runs.
		WeaponStruct weapon = WeaponData.getWeaponData(currentWeaponNature.weaponID);
		switch (currentEquipmentState)
		{
		case EquipmentState.Lock:
			break;
		case EquipmentState.NoPurchase:
			SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound(null);
			// A buyMoneyType of 1 pays in gold; any other value pays in diamonds.
			if (weapon.buyMoneyType == 1)//--1.金币购买
			{
				if (GameData.goldNum >= weapon.price)
				{
					// Any successful purchase marks the first-purchase tutorial as finished if it
					// was still open.
					if (GameData.isOverNewPlayerLeadWeaponBuy == 0)
					{
						GameData.setOverNewPlayerLeadWeaponBuy();
					}
					PlayerWeaponData.setBuyWeapon(currentWeaponNature);
					GameData.ReduceGold(weapon.price);

					switch ((WeaponEmitterType)weapon.weaponType)
					{
					case WeaponEmitterType.GunEmitter:
						// Store analytics use category 1, 2 or 3 for gun, laser or missile, plus
						// the weapon's groupID.
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store,1,weapon.groupID);
						break;
					case WeaponEmitterType.LaserEmitter:
						Debug.Log(weapon.groupID);
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store,2,weapon.groupID);
						break;
					case WeaponEmitterType.MissileEmitter:
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store,3,weapon.groupID);
						break;
					}				
				}
				else
				{
					// Too little gold: the prompt is told the text and currency before it is
					// created, and this screen locks behind it.
					UIPromptInfo.strInfo = UIControlLevel.strGoldInfo;
					GameData.shopMoneyType = MoneyType.Gold;
					UIControlLevel.instance.createPromptInfo();
					disableUI();
				}
			}
			else
			{
				if (GameData.diamondNum >= weapon.price)
				{
					if (GameData.isOverNewPlayerLeadWeaponBuy == 0)
					{
						GameData.setOverNewPlayerLeadWeaponBuy();
					}
					PlayerWeaponData.setBuyWeapon(currentWeaponNature);
					GameData.ReduceDiamond(weapon.price);
					
					switch ((WeaponEmitterType)weapon.weaponType)
					{
					case WeaponEmitterType.GunEmitter:
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store,1,weapon.groupID);
						break;
					case WeaponEmitterType.LaserEmitter:
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store,2,weapon.groupID);
						break;
					case WeaponEmitterType.MissileEmitter:
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store,3,weapon.groupID);
						break;
					}				
				}
				else
				{				
					UIPromptInfo.strInfo = UIControlLevel.strDiamond;
					GameData.shopMoneyType = MoneyType.Diamond;
					UIControlLevel.instance.createPromptInfo();
					disableUI();
				}
			}
			
			break;
		case EquipmentState.NoAssembling:
			SingletonDontDestroy<PlaySoundControl>.Instance.OnUIChangePlaySound(null);
			// Makes this weapon GameData's current one, so the refresh below draws it as equipped
			// and the state becomes Assembling or Highest.
			GameData.setCurrentWeaponNature(currentWeaponNature);
			break;
		case EquipmentState.Assembling:
			SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound(null);
			// Opens the upgrade panel, removes any tutorial hand and locks this screen until
			// enableUI.
			UIControlLevel.instance.createWeaponUpgrade();
			if (handHint)
			{
				Destroy(handHint.gameObject);
			}
			disableUI();
		break;
		case EquipmentState.Highest:
			break;
		default:
			Debug.LogWarning("what");
			break;
		}
		// Runs after every branch, including a failed purchase. In the tutorial, ClickEmitter
		// locks everything again, and setBtnWeaponState re-enables the state button for the
		// NoPurchase and NoAssembling states.
		initUIInfo();
		uiPlayerInfo.init();

		setBtnWeaponState(currentWeaponNature);		
    }

	void ClickEmitter()
	{
		// If no tab is chosen yet, guns are shown.
		if (currentWeaponEmitterType == WeaponEmitterType.NULLEmitter)
		{
			currentWeaponEmitterType = WeaponEmitterType.GunEmitter;
		}

		UISprite sp1 = btnGun.transform.Find("Background").transform.GetComponent<UISprite>();
		UISprite sp2 = btnLaser.transform.Find("Background").transform.GetComponent<UISprite>();
		UISprite sp3 = btnMissle.transform.Find("Background").transform.GetComponent<UISprite>();

		if (currentWeaponEmitterType == WeaponEmitterType.GunEmitter)
		{
			// The active tab's button is disabled so it cannot be clicked again, and it gets the
			// highlighted background.
			btnGun.isEnabled = false;
			btnLaser.isEnabled = true;
			btnMissle.isEnabled = true;
			sp1.spriteName = "FengLei_DiBan_XuanZhong";
			sp2.spriteName = "FengLei_DiBan";
			sp3.spriteName = "FengLei_DiBan";

			// The gun tab spans eight cells, while the laser and missile tabs span six each; this
			// sets the next-page limit.
			scrollViewLength = scrollView.GetComponentInChildren<UIGrid>().cellWidth * 8f;
			this.gridGun.gameObject.SetActiveRecursively(true);
			this.gridLaser.gameObject.SetActiveRecursively(false);
			this.gridMissile.gameObject.SetActiveRecursively(false);
		}
		else if (currentWeaponEmitterType == WeaponEmitterType.LaserEmitter)
		{
			btnGun.isEnabled = true;
			btnLaser.isEnabled = false;
			btnMissle.isEnabled = true;
			sp1.spriteName = "FengLei_DiBan";
			sp2.spriteName = "FengLei_DiBan_XuanZhong";
			sp3.spriteName = "FengLei_DiBan";
			
			scrollViewLength = scrollView.GetComponentInChildren<UIGrid>().cellWidth * 6f;
			this.gridGun.gameObject.SetActiveRecursively(false);
			this.gridLaser.gameObject.SetActiveRecursively(true);
			this.gridMissile.gameObject.SetActiveRecursively(false);
		}
		else if (currentWeaponEmitterType == WeaponEmitterType.MissileEmitter)
		{
			btnGun.isEnabled = true;
			btnLaser.isEnabled = true;
			btnMissle.isEnabled = false;
			sp1.spriteName = "FengLei_DiBan";
			sp2.spriteName = "FengLei_DiBan";
			sp3.spriteName = "FengLei_DiBan_XuanZhong";

			scrollViewLength = scrollView.GetComponentInChildren<UIGrid>().cellWidth * 6f;
			this.gridGun.gameObject.SetActiveRecursively(false);
			this.gridLaser.gameObject.SetActiveRecursively(false);
			this.gridMissile.gameObject.SetActiveRecursively(true);
		}

		// The tutorial keeps everything locked after a tab change, and its callers re-enable the
		// one control they need.
		if (isStartNewPlayerLeadWeaponBuy)
		{
			disableUI();
		}
    }

	/// <summary>
	/// Draws one slot: selection highlight, grade sprite named after the grade enum value, and the
	/// bought or equipped marker.
	/// </summary>
	void setWeaponState(PlayerWeapon weaponNature,UIButton btnWeapon)
	{
		UISprite assemblePicture = btnWeapon.transform.FindChild("assemblePicture").GetComponent<UISprite>();
		UISprite spriteType = btnWeapon.transform.FindChild("gradePicture").GetComponent<UISprite>();		
		UISprite uiLockState = btnWeapon.transform.FindChild("lockPicture").GetComponent<UISprite>();

		//第一次进来记录.
		if (null == oldBtnWeapon && weaponNature == GameData.currentWeaponNature)
		{//装备.
			// Only the first refresh seeds the highlight, and it matches the weapon object by
			// reference against GameData's current weapon; after that, OnClickWeapon moves
			// oldBtnWeapon.
			oldBtnWeapon = btnWeapon;
		}
		if (btnWeapon != oldBtnWeapon)
		{//上一个设为原来的样子.
			uiLockState.spriteName = "NULL";
		}
		else
		{						
			uiLockState.spriteName = "ZhuangBeiCao_WQ_XuanZhong";
		}

		spriteType.spriteName = weaponNature.weaponGrade.ToString();
		
		// An unbought weapon is gray with marker 03. A bought one is white, with marker 01 if
		// equipped (matched by weaponNatureID) or 02 if not.
		if (weaponNature.weaponBuyState == WeaponBuyState.NoBuy) //-0 未购买        1/已经购买
		{
			btnWeapon.defaultColor = Color.gray;
			assemblePicture.spriteName = "wuQiCao_ZhuangTai_03";
		}
		else
		{//购买
			btnWeapon.defaultColor = Color.white;
			if (weaponNature.weaponNatureID == GameData.currentWeaponNature.weaponNatureID)//装备
			{
				assemblePicture.spriteName = "wuQiCao_ZhuangTai_01";
			}
			else
			{//未装备
				assemblePicture.spriteName = "wuQiCao_ZhuangTai_02";
			}
		}

		// Applies the new defaultColor straight away, not on the next hover or press.
		btnWeapon.UpdateColor(true,true);
	}
	
	/// <summary>
	/// Example: an unequipped, unbought weapon with unlockGrade 5 gives Lock and the label "Lv 5"
	/// while gradeNum is 3, but NoPurchase with its price once gradeNum reaches 5. An equipped
	/// weapon of grade S or above gives Highest; a lower equipped grade gives Assembling.
	/// </summary>
	void setBtnWeaponState(PlayerWeapon weaponNature)
	{
		WeaponStruct weapon = WeaponData.getWeaponData(weaponNature.weaponID);

		if (weaponNature.weaponNatureID == GameData.currentWeaponNature.weaponNatureID)//已经装备.
		{
			if (weaponNature.weaponGrade >= WeaponGrade.S)
			{
				currentEquipmentState = EquipmentState.Highest;
			}
			else
			{
                currentEquipmentState = EquipmentState.Assembling;
			}
		}
		else//没有装备.
		{//未购买.
			if (weaponNature.weaponBuyState == WeaponBuyState.NoBuy)
			{
				if (weapon.unlockGrade > GameData.gradeNum)//1.没解锁
				{
					currentEquipmentState = EquipmentState.Lock;
				}
				else
				{
					currentEquipmentState = EquipmentState.NoPurchase;
				}
			}
			else
			{
				currentEquipmentState = EquipmentState.NoAssembling;
			}
		}

		// The description goes through PublicTools.completionString with 60 before it is shown;
		// the label is left unchanged if no weapon data is found.
		string info = string.Empty; 
		if (weapon != null)
		{
			info = weapon.weaponDescription;
			info = PublicTools.completionString(info,60);
			lableWeaponInfo.text = info;
		}

		UISprite coin = btnWeaponState.transform.FindChild("LabelType").GetComponent<UISprite>();
		UISprite bg = btnWeaponState.transform.FindChild("Background").GetComponent<UISprite>();
		UILabel labelInfo = btnWeaponState.gameObject.GetComponentInChildren<UILabel>();
		// Each state sets the background, label and coin icon. Lock and Highest disable the
		// button, NoPurchase and NoAssembling enable it, and Assembling leaves it as it is.
		switch (currentEquipmentState)
		{
		case EquipmentState.Lock:
				if (btnWeaponState.isEnabled)
					btnWeaponState.isEnabled = false;
				bg.spriteName = "TongYongAnNiu_Lvc";
				info = "Lv " + weapon.unlockGrade;
				labelInfo.text = info;
				coin.gameObject.SetActiveRecursively(false);
		break;
		case EquipmentState.NoPurchase:
				if (!btnWeaponState.isEnabled)
					btnWeaponState.isEnabled = true;
				bg.spriteName = "TongYongAnNiu_Lvc";
				info = "  " + weapon.price;
				labelInfo.text = info;
				coin.gameObject.SetActiveRecursively(true);
			if (weapon.buyMoneyType == 1)
			{
				coin.spriteName = "gold_Xiao";
			}
			else
			{
				coin.spriteName = "zuanShi_Xiao";
			}
		break;
		case EquipmentState.NoAssembling:
				if (!btnWeaponState.isEnabled)
					btnWeaponState.isEnabled = true;
				bg.spriteName = "TongYongAnNiu_Lan";
				info = "EQUIP";
				labelInfo.text = info;
				coin.gameObject.SetActiveRecursively(false);
			// Tutorial: the weapon is bought but not yet equipped, so the hint asks the player to
			// equip it.
			if (isStartNewPlayerLeadWeaponBuy)
			{
				UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.EquipWeapon);
			}
		break;
		case EquipmentState.Assembling:
			// Reaching Assembling during the tutorial means the bought weapon is now equipped,
			// which ends the tutorial.
			if (isStartNewPlayerLeadWeaponBuy)
			{
				overNewPlayerLeadWeaponBuy();
			}
				bg.spriteName = "TongYongAnNiu_JinSe";
				labelInfo.text = "UPGRADE";
				coin.gameObject.SetActiveRecursively(false);
		break;
		case EquipmentState.Highest:
			if (isStartNewPlayerLeadWeaponBuy)
			{
				overNewPlayerLeadWeaponBuy();
			}
			if (btnWeaponState.isEnabled)
				btnWeaponState.isEnabled = false;
				bg.spriteName = "TongYongAnNiu_JinSe";
				labelInfo.text = "HIGHEST";
				coin.gameObject.SetActiveRecursively(false);
		break;
		default:
		break;
		}
	}

	/// <summary>
	/// Locks the tab, navigation and state buttons, the player info bar, and the current tab's
	/// slots; the other tabs' grids are inactive. Disabling the component also stops Update.
	/// </summary>
	public void disableUI()
	{
		btnGun.isEnabled = false;
		btnLaser.isEnabled = false;
		btnMissle.isEnabled = false;
		btnFront.isEnabled = false;
		btnNext.isEnabled = false;
		btnBack.isEnabled = false;
		btnSetting.isEnabled = false;
		btnWeaponState.isEnabled = false;

		uiPlayerInfo.disableUI();

		switch(currentWeaponEmitterType)
		{
		case WeaponEmitterType.GunEmitter:
			for (int i = 0;i < btnGunWeapons.Length;i++)
			{
				btnGunWeapons[i].isEnabled = false;
			}
			break;
		case WeaponEmitterType.LaserEmitter:
			for (int i = 0;i < btnLaserWeapons.Length;i++)
			{
				btnLaserWeapons[i].isEnabled = false;
			}
			break;
		case WeaponEmitterType.MissileEmitter:
			for (int i = 0;i < btnMissileWeapons.Length;i++)
			{
				btnMissileWeapons[i].isEnabled = false;
			}
			break;
		}
		this.enabled = false;
	}

	/// <summary>
	/// Unlocks everything, then disables the current tab button again and enables its slots to
	/// match ClickEmitter. It then redraws the screen, hides both upboxes and re-enables Update.
	/// </summary>
	public void enableUI()
	{
		btnGun.isEnabled = true;
		btnLaser.isEnabled = true;
		btnMissle.isEnabled = true;
		btnFront.isEnabled = true;
		btnNext.isEnabled = true;
		btnWeaponState.isEnabled = true;
		btnBack.isEnabled = true;
		btnSetting.isEnabled = true;
		btnWeaponState.isEnabled = true;

		uiPlayerInfo.enableUI();
		
		switch(currentWeaponEmitterType)
		{
		case WeaponEmitterType.GunEmitter:
			btnGun.isEnabled = false;
			for (int i = 0;i < btnGunWeapons.Length;i++)
			{
				btnGunWeapons[i].isEnabled = true;
			}
			break;
		case WeaponEmitterType.LaserEmitter:
			btnLaser.isEnabled = false;
			for (int i = 0;i < btnLaserWeapons.Length;i++)
			{
				btnLaserWeapons[i].isEnabled = true;
			}
			break;
		case WeaponEmitterType.MissileEmitter:
			btnMissle.isEnabled = false;
			for (int i = 0;i < btnMissileWeapons.Length;i++)
			{
				btnMissileWeapons[i].isEnabled = true;
			}
			break;
		}

		uiPlayerInfo.init();
		initUIInfo();

		SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxBig();
		SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
		this.enabled = true;
	}

	/// <summary>
	/// Starts the buy tutorial: locks everything, sets the flag, leaves only the laser tab open and
	/// places the hand beside it. OnClickEmitter, OnClickWeapon and setBtnWeaponState continue the
	/// flow.
	/// </summary>
	public void newPlayerLeadWeaponBuy()
	{
		disableUI();
		isStartNewPlayerLeadWeaponBuy = true;

		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.ChooseLaser);
		btnLaser.isEnabled = true;

		GameObject handState = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
		handState.transform.parent = plane;
		handState.transform.localScale = Vector3.one;
		handState.transform.localPosition = btnLaser.transform.localPosition + new Vector3(60,-24,0);
		handState.transform.localEulerAngles = Vector3.zero;
		handHint = handState;
	}

	/// <summary>
	/// Ends the buy tutorial: marks it finished and locks everything but back. The hand points at
	/// back, and an existing hand is reused.
	/// </summary>
	public void overNewPlayerLeadWeaponBuy()
	{
        isStartNewPlayerLeadWeaponBuy = false;
		GameData.setOverNewPlayerLeadWeaponBuy();
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.TryNewWeapon);
		disableUI();
		btnBack.isEnabled = true;

		//当前界面没有消失麻烦也提示.
		if (null == handHint)
		{
			GameObject handState = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
			handState.transform.parent = plane;
			handState.transform.localScale = Vector3.one;
			handState.transform.localPosition = btnBack.transform.localPosition + new Vector3(60,-10,0);
			handState.transform.localEulerAngles = Vector3.zero;
			handHint = handState;
		}
		else
		{
			handHint.transform.localScale = Vector3.one;
			handHint.transform.localPosition = btnBack.transform.localPosition + new Vector3(60,-10,0);
			handHint.transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Leaves only the state button enabled and creates a new hand beside it. It does not set
	/// isStartNewPlayerLeadWeaponBuy, so the buy-tutorial branches stay off.
	/// </summary>
	public void newPlayerLeadWeaponUpgrade()
	{
		disableUI();
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.TryUpgradeWeapon);
		btnWeaponState.isEnabled = true;
		GameObject handState = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
		handState.transform.parent = plane;
		handState.transform.localScale = Vector3.one;
		handState.transform.localPosition = btnWeaponState.transform.localPosition + new Vector3(60,-24,0);
		handState.transform.localEulerAngles = Vector3.zero;
		handHint = handState;
	}

	/// <summary>
	/// Marks the upgrade tutorial finished and leaves only back enabled. A hand is created only if
	/// none exists; an existing hand is not moved.
	/// </summary>
	public void overPlayerLeadWeaponUpgrade()
	{
		GameData.setOverNewPlayerLeadWeaponUpgrade();
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.TryNewWeapon);
		disableUI();
		btnBack.isEnabled = true;
		if (null == handHint)
		{
			GameObject handState = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
			handState.transform.parent = plane;
			handState.transform.localScale = Vector3.one;
			handState.transform.localPosition = btnBack.transform.localPosition + new Vector3(60,-10,0);
			handState.transform.localEulerAngles = Vector3.zero;
			handHint = handState;
		}
	}
}
