/*
 * Shows a prompt panel whose text comes from the static strInfo, so strInfo must be set before the
 * panel's Awake runs. Awake opens the small upbox overlay through OnGUICameraControl. When the
 * text equals UIControlLevel.strGradeInfo, the shop button is hidden and the panel closes itself
 * after 1.5 seconds. The Exit and Shop buttons both destroy the panel, and Shop then opens the
 * shop for GameData.shopMoneyType.
 */
using UnityEngine;

public class UIPromptInfo : MonoBehaviour {
	
	public UIButton btnExit = null;
	public UIButton btnShop = null;
	public UILabel	promptInfo = null;
	
	[HideInInspector]
	public static string strInfo;
	
	public static UIPromptInfo instance;
	
	void Awake()
	{
		instance = this;
		
		UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
		UIEventListener.Get(btnShop.gameObject).onClick += OnClickShop;

		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnShop.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

		
		SingletonDontDestroy<OnGUICameraControl>.Instance.OpenHideUpboxSmall();
		promptInfo.text = strInfo;

		if(strInfo.Equals(UIControlLevel.strGradeInfo))
		{
			btnShop.gameObject.SetActiveRecursively(false);
			// Invoke looks up the method by its name string, so renaming DestroySelf would
			// silently stop the timed close.
			Invoke("DestroySelf",1.5f);
		}
	}
	
	void DestroySelf()
	{
		if(instance != null)
		{
			// The overlay stays up while any of the three upgrade panels is open, because they
			// share it.
			if(null == UISpecialEquipUpgrade.instance && null == UIWeaponUpgrade.instance 
			   		&& null == UIRobotUpgrade.instance)
			{
				SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
			}
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void OnClickExit( GameObject button )
	{
		if(null == UIWeaponUpgrade.instance)
		{
			SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
		}
		// The static is cleared before Destroy because Unity removes the object only at the end of
		// the frame.
		instance = null;
		Destroy(gameObject);
		// The level UI is re-enabled only when no shop is open; otherwise it stays disabled under
		// the shop.
		if(UIShop.instance == null)
		{
			UIControlLevel.instance.enableUI();//幻影签到等面板跳过去的再回过来就没有enableUI
		}
	}
	
	void OnClickShop( GameObject button )
	{
		if(null == UIWeaponUpgrade.instance)
		{
			SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
		}
		instance = null;
		Destroy(gameObject);
		UIShop.currentType = GameData.shopMoneyType;
		UIControlLevel.instance.createShop();
	}
}
