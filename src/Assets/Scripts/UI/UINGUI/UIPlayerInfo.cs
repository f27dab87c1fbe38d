/*
 * Shows the player's grade, experience bar, gold and diamonds, and opens the shop from the two
 * money buttons. Awake registers the static instance, wires each button to both its shop handler
 * and the shared button sound, and then calls init to fill the labels from GameData. Other code
 * can call init again to refresh the values, and can call disableUI/enableUI to lock or unlock the
 * shop buttons while another panel is open.
 */
using UnityEngine;

public class UIPlayerInfo : MonoBehaviour {
	
	public static UIPlayerInfo instance = null;
	
	public UILabel labelGrade = null;
	public UILabel labelExperience = null;
	public UILabel labelGold = null;
	public UILabel labelDiamond = null;
	
	public UIButton	btnShop = null;
	public UIButton btnShopGold = null;
	
	public UISprite experienceSprite;
	
	/// <summary>
	/// 等级以及经验条的属性
	/// experienceBaseWidth基础的一些像素，使得经验条在初始没有经验的时候能有一个较好的显示
	/// experienceMaxWidth最大宽度，再加上基础的一些像素就是整个经验条的总宽度
	/// </summary>
	private int baseExperienceWidth = 30;
	/// <summary>
	/// The bar's total width is maxExperienceWidth plus baseExperienceWidth, so it runs from 30
	/// pixels with no experience to 200 pixels when full.
	/// </summary>
	private int maxExperienceWidth = 170;
	
	
	void Awake()
	{
		instance = this;
		
		UIEventListener.Get(btnShop.gameObject).onClick += OnClickShop;
		UIEventListener.Get(btnShopGold.gameObject).onClick += OnClickShopGold;
		
		UIEventListener.Get(btnShopGold.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnShop.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

		
		init();
	}
	
	void OnDestroy()
	{
		// The static is cleared only while it still points to this object, so a newer instance
		// that replaced it in its own Awake stays registered.
		if(this == instance)
		{
			instance = null;
		}
	}
	
	public void init()
	{
		// Reads the entry for the next grade (gradeNum + 1), whose experienceNum is the total
		// needed to reach it and is used as the denominator below.
		LevelExperienceStruct levelExperienceStruct = LevelExperience.getLevelExperienceData(GameData.gradeNum + 1);
		
		string info = "Lv" + GameData.gradeNum;
		info = PublicTools.completionStringCenter(info, 4);
		labelGrade.text = info;
		
		info = GameData.experienceNum + "/" + levelExperienceStruct.experienceNum;
		labelExperience.text = info;

		//设置经验条的大小
		float percent = (float)GameData.experienceNum / levelExperienceStruct.experienceNum;
		// For example, 50 of 200 experience gives 0.25; 170 * 0.25 = 42.5, which truncates to 42,
		// plus 30 gives 72 pixels.
		experienceSprite.width = (int)(maxExperienceWidth * percent) + baseExperienceWidth;

		
		info = string.Empty + GameData.goldNum;
		labelGold.text = info;
		
		info = string.Empty + GameData.diamondNum;
		labelDiamond.text = info;
	}
	
	/// <summary>
	/// 钻石以及前往钻石相关页面部分
	/// </summary>
	void OnClickShop( GameObject button )
	{
		// The money type travels to the shop only through the static UIShop.currentType, which is
		// set before createShop is called.
		UIShop.currentType = MoneyType.Diamond;
		
		UIControlLevel.instance.createShop();
		
		// Only the first open panel found in this order is disabled. UIChangeLevel uses its own
		// method and receives true.
		if(UIRobotHouse.instance)
		{
			UIRobotHouse.instance.disableUI();
		}
		else if(UIRobotsShow.instance)
		{
			UIRobotsShow.instance.disableUI();
		}
		else if(UIWeaponsShow.instance)
		{
			UIWeaponsShow.instance.disableUI();
		}
		else if(UIChangeLevel.instance)
		{
			UIChangeLevel.instance.disableUIChangeLevel(true);
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// 金币以及相关页面部分
	/// </summary>
	void OnClickShopGold( GameObject button )
	{
		UIShop.currentType = MoneyType.Gold;
		
		UIControlLevel.instance.createShop();
		
		if(UIRobotHouse.instance)
		{
			UIRobotHouse.instance.disableUI();
		}
		else if(UIRobotsShow.instance)
		{
			UIRobotsShow.instance.disableUI();
		}
		else if(UIWeaponsShow.instance)
		{
			UIWeaponsShow.instance.disableUI();
		}
		else if(UIChangeLevel.instance)
		{
			UIChangeLevel.instance.disableUIChangeLevel(true);
		}		
		else
		{
			
		}
	}
	

	public void disableUI()
	{
		// Only the two shop buttons are toggled; the labels are left as they are.
		btnShop.isEnabled = false;
		btnShopGold.isEnabled = false;
	}
	
	public void enableUI()
	{
		btnShop.isEnabled = true;
		btnShopGold.isEnabled = true;
	}
}
