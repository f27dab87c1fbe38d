/*
 * Drives the on-screen laser button. Holding it fires the assigned emitter through RobotControl
 * and releasing it stops firing. Each frame the fill sprite tracks the magazine ratio, and the
 * button is disabled while the emitter reloads and re-enabled otherwise. On first play a one-time
 * hint with a hand pointer appears; it is cleared 15 seconds later and recorded in GameData.
 */
using UnityEngine;

public class WeaponBtnLaser : WeaponSprite
{
	private bool isButtonDown;
	private GameObject handHint;
	private bool isNewPlayerLead;
	private float onPressTime = 100000000f;
	// Use this for initialization
	void Awake ()
	{
		// Assigned with "=" rather than "+=", so this replaces any press handler already set on
		// the button instead of adding to it.
		UIEventListener.Get (thisButton.gameObject).onPress = emitLaser;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reads weaponEmitter without a check, so setWeaponEmitter must have been called before
		// the first frame.
		LoadTimeSprite.fillAmount = weaponEmitter.getCurrentMagazineCountRatio ();
		if (weaponEmitter.currentState == WeaponState.RELOAD) {
			if (thisButton.isEnabled)
				thisButton.isEnabled = false;
		} else {
			if (!thisButton.isEnabled)
				thisButton.isEnabled = true;
		}

//	进入游戏时，进行激光炮的新手引导
		if (GameData.isOverNewPlayerLeadLaser == 0 && !isNewPlayerLead) {
			newPlayerLeadLaser ();
		}
	}

	void emitLaser (GameObject button, bool press)
	{
		if (press) {
			RobotControl.instance.emitWeapon (weaponEmitter);
		} else {
			RobotControl.instance.stopEmitWeapon (weaponEmitter);
		}
	}

	public override void setBackground (string spriteName)
	{
		transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = spriteName;
	}

	public void newPlayerLeadLaser ()
	{
		isNewPlayerLead = true;
		UIHintPanel.Instance.setHintInfo (UIHintPanel.PlayHintType.LaserFire);
		GameObject handHintObj = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint ();
		handHintObj.transform.parent = transform;
		handHintObj.transform.localScale = Vector3.one;
		handHintObj.transform.localPosition = new Vector3 (0, 50, 0);
		handHintObj.transform.localEulerAngles = new Vector3 (0, 0, 130);
		handHint = handHintObj;
		// Invoke finds the method by name, so renaming OverNewPlayerLeadLaser would leave the hint
		// on screen.
		Invoke ("OverNewPlayerLeadLaser", 15f);
	}

	public void OverNewPlayerLeadLaser ()
	{ 
		// If the flag is already 1, the hint panel and the hand pointer are left untouched.
		if (GameData.isOverNewPlayerLeadLaser == 1)
			return;
		UIHintPanel.setDestroy ();
		Destroy (handHint);
		GameData.setOverNewPlayerLeadLaser ();
	}
}
