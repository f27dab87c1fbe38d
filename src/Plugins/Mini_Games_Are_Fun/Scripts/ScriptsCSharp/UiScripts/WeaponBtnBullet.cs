/*
 * Turns a weapon button into a hold-to-fire control: pressing starts the emitter through
 * RobotControl and releasing stops it. Update fills LoadTimeSprite with reload progress while
 * reloading and with the magazine ratio otherwise. It also drives the gun lead. Once the walk and
 * rotate leads are done, it shows a fire hint and a hand. When aiGunLead has died, it removes them
 * and marks the lead done.
 */
using UnityEngine;

public class WeaponBtnBullet : WeaponSprite 
{
	private void Awake()
	{
		// Assigning with = replaces any earlier onPress handler on this button.
		UIEventListener.Get(thisButton.gameObject).onPress=emitBullet;
	}
	
	private void Update()
	{
		if(weaponEmitter.currentState==WeaponState.RELOAD)
		{
			LoadTimeSprite.fillAmount=weaponEmitter.getCurrentReloadRatio();
		}
		else
		{
			LoadTimeSprite.fillAmount=weaponEmitter.getCurrentMagazineCountRatio();
		}
		
		//第一次打枪，输出文字，告诉玩家可以打枪了。
		if(0==GameData.isOverNewPlayerLeadGun && !isNewPlayerLeadGun
			&& 1==GameData.isOverNewPlayerLeadRotate && 1==GameData.isOverNewPlayerLeadWalk)
		{
			newPlayerLeadGun();
		}
		//第一次打枪，检索到玩家至少有一次攻击敌人小飞机。
		if(0==GameData.isOverNewPlayerLeadGun && isNewPlayerLeadGun
			&& null!=GameController.instance.aiGunLead && GameController.instance.aiGunLead.hasDeath)
		{
			OverNewPlayerLeadGun();
		}
	}
	
	private void emitBullet(GameObject button, bool press)
	{
		//如果第一次玩家未移动或未旋转，不允许打枪
		if(0==GameData.isOverNewPlayerLeadWalk || 0==GameData.isOverNewPlayerLeadRotate)
		{
			return;
		}
		
		if(press)
		{
			RobotControl.instance.emitWeapon(weaponEmitter);
		}
		else
		{
			RobotControl.instance.stopEmitWeapon(weaponEmitter);
		}
	}
	
	public override void setBackground(string spriteName)
	{
		transform.FindChild("Background").GetComponent<UISprite>().spriteName=spriteName;
	}
	
	#region 新手引导游戏天数
	
	private GameObject handHint;
	private bool isNewPlayerLeadGun;
	//第一次玩家移动或旋转，提示玩家开火
	public void newPlayerLeadGun()
	{
		// Set first so that Update calls this only once.
		isNewPlayerLeadGun=true;
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.GunFire);
		
		GameObject handHintObj=SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
		handHintObj.transform.parent=this.transform;
		handHintObj.transform.localScale=Vector3.one;
		handHintObj.transform.localPosition=new Vector3(0, 50, 0);
		handHintObj.transform.localEulerAngles=new Vector3(0, 0, 130);
		handHint=handHintObj;
	}
	
	//隐藏点击提示
	public void OverNewPlayerLeadGun()
	{
		// The guard makes repeated calls do nothing.
		if(1==GameData.isOverNewPlayerLeadGun)
		{
			return;
		}
	
		UIHintPanel.setDestroy();
		Destroy(handHint);
		GameData.setOverNewPlayerLeadGun();
	}
	
	#endregion
}
