/*
 * On Start, starts music, activates and initialises the GUI camera, resets the follow camera and
 * scene materials, and refreshes date and task state. It then builds the panel that
 * GameData.gameUIName names.
 */
using UnityEngine;

public class UIMainControl : MonoBehaviour {

	// Use this for initialization

	void Start () {
		SingletonDontDestroy<PlayMusicControl>.Instance.PlayMusic ();
		
		SingletonDontDestroy<OnGUICameraControl>.Instance.gameObject.SetActiveRecursively (true);
		SingletonDontDestroy<OnGUICameraControl>.Instance.init ();
		
		SmoothFollowPlayer._instance.setBackMain ();
		SingletonDontDestroy<SenceEffectControl>.Instance.setMatUnlit();
		DateTimeControl.init ();
		TaskControl.lookOverTaskState ();
		
		UISalesPromotion.Init ();
		UIHintPanel.setDestroy ();
		
		// Removes any leftover main panel before a new panel is created below.
		if(UIMain.instance)
		{
			Destroy(UIMain.instance.gameObject);
		}
		
		switch(GameData.gameUIName)
		{
		case UIName.Main:
			UIControlLevel.instance.createMain();
			break;
		case UIName.Levels:
			UIControlLevel.instance.createChangeLevel();
			break;
		case UIName.Robots:
			UIControlLevel.instance.createRobotHouse();
			break;
		// Loading builds no panel.
		case UIName.Loading:
			break;
		case UIName.Play:
			UIControlLevel.instance.createPlay();
			break;
		case UIName.FlashSale:
			// The flag is set before createMain so the new main panel can see it.
			UIMain.isOpenFlashSale = true;
			UIControlLevel.instance.createMain();
			break;
		default:
			UIControlLevel.instance.createMain();
			break;
		}
	}
	
}
