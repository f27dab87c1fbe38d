/*
 * Each frame while UIPlay is enabled, fills the sprite by fly reload progress and enables the
 * button only after timeFlyReload passes flyCDTime.
 */
using UnityEngine;

public class FlyReloadControl : MonoBehaviour {
	public UISprite spriteReloadTime;
	public UIButton thisButton;
	
	void Update () 
	{
		if(!UIPlay.instance.enabled)
		{
			return;
		}
		
		if(RobotControl.instance.timeFlyReload > RobotControl.instance.flyCDTime)
		{
			spriteReloadTime.fillAmount = 1;
			if(!thisButton.isEnabled)
			{
				thisButton.isEnabled = true;
			}
		}
		else
		{
			// For example, 1.5 of a 3 cooldown gives a fill of 0.5.
			spriteReloadTime.fillAmount = (RobotControl.instance.timeFlyReload)/(RobotControl.instance.flyCDTime);
			if(thisButton.isEnabled)
			{
				thisButton.isEnabled = false;
			}
		}
	}
}
