/*
 * Drives the missile button. A press fires once through RobotControl, but only after the walk and
 * rotate tutorials are finished; releases do nothing. The fill sprite follows the reload ratio.
 * Update only disables the button during reload, while isEnableMissileEmitter turns it on or off
 * except mid-reload. The missile hint starts once the gun tutorial is done and ends when the
 * tutorial enemy in GameController.aiMissileLead has died.
 */
using UnityEngine;

public class WeaponBtnMissile : WeaponSprite
{
	private GameObject handHint;
	private bool isNewPlayerLead;
	// Use this for initialization
	void Awake ()
	{
		UIEventListener.Get (thisButton.gameObject).onPress = OnPressMissile;
	}
	// Update is called once per frame
	void Update ()
	{
		LoadTimeSprite.fillAmount = weaponEmitter.getCurrentReloadRatio ();
		// Update never re-enables the button; that happens only through isEnableMissileEmitter.
		if (weaponEmitter.currentState == WeaponState.RELOAD)
			if (thisButton.isEnabled)
				thisButton.isEnabled = false;

		//	进入游戏时，进行导弹的新手引导
		if (GameData.isOverNewPlayerLeadMissile == 0 && !isNewPlayerLead && GameData.isOverNewPlayerLeadGun == 1) {
			newPlayerLeadMissile ();
		}

		if (GameData.isOverNewPlayerLeadMissile == 0 && isNewPlayerLead) {
			// The first test covers both an unassigned and a destroyed enemy object, so the hint
			// stays until an assigned enemy reports hasDeath.
			if (GameController.instance.aiMissileLead && GameController.instance.aiMissileLead.hasDeath) {
				OverNewPlayerLeadMissile ();
			}
		}
	}
	public override void isEnableMissileEmitter (bool flag = false)
	{
		// During reload the call is ignored whatever flag is passed, so no caller can enable the
		// button mid-reload.
		if (weaponEmitter.currentState != WeaponState.RELOAD)
			thisButton.isEnabled = flag;
	}
	private void OnPressMissile (GameObject button, bool press)
	{
		// Until both earlier tutorial flags are 1, presses are swallowed without firing.
		if (GameData.isOverNewPlayerLeadWalk == 0 || GameData.isOverNewPlayerLeadRotate == 0)
			return;
		if (press) {
			RobotControl.instance.emitWeapon (weaponEmitter);
		}
	}
	public override void setBackground (string spriteName)
	{
		transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = spriteName;
	}

	public void newPlayerLeadMissile ()
	{
		isNewPlayerLead = true;
		UIHintPanel.Instance.setHintInfo (UIHintPanel.PlayHintType.MissileFire);
		GameObject handHintObj = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint ();
		handHintObj.transform.parent = transform;
		handHintObj.transform.localScale = Vector3.one;
		handHintObj.transform.localPosition = new Vector3 (0, 50, 0);
		handHintObj.transform.localEulerAngles = new Vector3 (0, 0, 130);
		handHint = handHintObj;
	}
	
	public void OverNewPlayerLeadMissile ()
	{ 
		if (GameData.isOverNewPlayerLeadMissile == 1)
			return;
		UIHintPanel.setDestroy ();
		Destroy (handHint);
		GameData.setOverNewPlayerLeadMissile ();
	}
}
